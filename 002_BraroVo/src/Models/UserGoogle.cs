/*
 * Profile of a user signed in with Google: id, name, email and verification flag, new-user flag,
 * image URL and ID token.
 */
namespace BraroVo.Models
{
    public class UserGoogle
    {
        public string UserId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public bool EmailVerified { get; set; }
        public bool IsNew { get; set; }
        public string ImageUrl { get; set; }
        public string IdToken { get; set; }
    }
}
