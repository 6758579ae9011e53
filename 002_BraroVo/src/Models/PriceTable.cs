/*
 * A unit price for request counts from StartRange up to an optional EndRange.
 */
namespace BraroVo.Models
{
    public class PriceTable
    {
        public decimal Value { get; set; }
        public int StartRange { get; set; }
        public int? EndRange { get; set; }
    }
}
