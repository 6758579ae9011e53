namespace BraroVo.Models
{
    /// <summary>
    /// One slide of DataSlides; no member is read.
    /// </summary>
    public class Images
    {
    }
}
