/*
 * One vehicle's six-month depreciation percentage and its position among the compared vehicles.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class DepreciationComparison
    {
        public int SixMonthsPercentage { get; set; }
        public int Position { get; set; }
    }
}
