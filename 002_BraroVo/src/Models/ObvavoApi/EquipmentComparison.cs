/*
 * One equipment item, its status text and its position in a comparison.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class EquipmentComparison
    {
        public string Description { get; set; }
        public string ItemStatus { get; set; }
        public int Position { get; set; }
    }
}
