/*
 * A vehicle's price as a whole number and its comparison position.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class PriceComparison
    {
        public int Price { get; set; }
        public int Position { get; set; }
    }
}
