/*
 * Total price of the first six revisions and its comparison position.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class RevisionPlanComparison
    {
        public decimal FirstSixRevisionTotalPrice { get; set; }
        public int Position { get; set; }
    }
}
