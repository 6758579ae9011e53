/*
 * Pairs an array of plates with a single email address.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class Batch
    {
        public string[] Plates { get; set; }
        public string Email { get; set; }
    }
}
