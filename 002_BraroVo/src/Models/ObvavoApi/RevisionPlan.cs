/*
 * Wraps the array of revisions that together form one plan.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class RevisionPlan
    {
        public Revision[] Revisions { get; set; }
    }
}
