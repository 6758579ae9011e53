namespace BraroVo.Models
{
    /// <summary>
    /// User profile returned after a Google sign-in.
    /// </summary>
    public class UserGoogle
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public bool EmailVerified { get; set; }
        public bool IsNew { get; set; }
    }
}
