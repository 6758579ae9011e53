/*
 * One part with its price and its position in a vehicle comparison.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class PartsComparison    
    {
        public Nickname Part { get; set; }
        public decimal Price { get; set; }
        public int Position { get; set; }
    }
}
