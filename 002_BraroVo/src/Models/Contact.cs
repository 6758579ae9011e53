namespace BraroVo.Models
{
    /// <summary>
    /// A message sent through the contact form.
    /// </summary>
    public class Contact
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
