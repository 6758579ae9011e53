/*
 * A selectable product with an id, a name and an optional table of tiered prices.
 */
namespace BraroVo.Models
{
    public class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Selected { get; set; }
        public PriceTable[]? Values { get; set; }
    }
}
