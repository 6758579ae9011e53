/*
 * A reusable service entry tied to a client token, with a description, a duration in ticks and a
 * price.
 */
namespace BraroVo.Models.BudgetingModels
{
	public class UserService
    {
        public int Id { get; set; }
        public string Description { get; set; } = string.Empty;
        public int ClientTokenId { get; set; }
        public long DurationTicks { get; set; }
        public decimal Price { get; set; }
    }
}
