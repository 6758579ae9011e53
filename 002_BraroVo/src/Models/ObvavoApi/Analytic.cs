/*
 * Carries one analytics event: an action type id, free-text detail and vehicle identifiers, of
 * which the two numeric references may be null.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class Analytic
    {
        public int ActionTypeId { get; set; }
        public string Detail { get; set; }
        public string Maker { get; set; }
        public string Model { get; set; }
        public string VehicleReference { get; set; }
        public int? FipeReference { get; set; }
        public int? ObvavoReference { get; set; }        
    }
}
