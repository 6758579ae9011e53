/*
 * Groups FaqQuestion entries under a Description; Expand is a plain public field, not a property,
 * starting false.
 */
namespace BraroVo.Models
{
    using System.Collections.Generic;
    [System.Serializable]
    public class FaqTitle
    {
        public int Id { get; set; }
        public bool Expand = false;
        public string Description { get; set; }
        public virtual List<FaqQuestion>FaqQuestions { get; set; }
        
    }
}
