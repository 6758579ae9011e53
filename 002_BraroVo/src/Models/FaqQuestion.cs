/*
 * Holds one question with its Replay text, linked to its FaqTitle through FaqTitleId.
 */
namespace BraroVo.Models
{
    [System.Serializable]
    public class FaqQuestion
    {
        public int Id { get; set; }
        public string Question { get; set; }
        public string Replay { get; set; }

        public int FaqTitleId { get; set; }
        public virtual FaqTitle FaqTitle { get; set; }
    }
}
