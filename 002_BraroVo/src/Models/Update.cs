using System;

namespace BraroVo.Models
{
    /// <summary>
    /// One notification shown on the updates page.
    /// </summary>
    public class Update
    {
        public string ImageUrl { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
