/*
 * Records a Score and Description with its CreationDate, tied to a client token through
 * ClientTokenId.
 */
namespace BraroVo.Models
{
    using System;
    public class FeedBack
    {
        public int Id { get; set; }
        public int Score { get; set; }
        public string Description { get; set; }
        public DateTime CreationDate { get; set; }
        public int ClientTokenId { get; set; }
    }
}
