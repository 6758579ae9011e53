/*
 * One specification's description, its value as text, and its comparison position.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class TechnicalComparison
    {
        public string SpecificationDescription { get; set; }
        public string Value { get; set; }
        public int Position { get; set; }
    }
}
