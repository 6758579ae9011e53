/*
 * Exposes the technical specs object through a property named Groups.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class TechnicalSpecsData
    {
        public TechnicalSpecs Groups { get; set; }
    }
}
