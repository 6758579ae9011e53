/*
 * Per-trade labor rates for one client token, with a default discount and a creation date. These
 * are the same rate fields that Revision carries and that Totals multiplies by hours.
 */
namespace BraroVo.Models.BudgetingModels
{
	public class Labor
	{
		public int Id { get; set; }
		public decimal GlazingLaborPrice { get; set; }
		public decimal MechanicalLaborPrice { get; set; }
		public decimal TapestryLaborPrice { get; set; }
		public decimal PaintingLaborPrice { get; set; }
		public decimal EletricalLaborPrice { get; set; }
		public decimal FunnelLaborPrice { get; set; }
		public decimal DefaultDiscount { get; set; }
		public decimal RepairLaborPrice { get; set; }
		public DateTime CreationDate { get; set; }
		public int ClientTokenId { get; set; }
	}
}
