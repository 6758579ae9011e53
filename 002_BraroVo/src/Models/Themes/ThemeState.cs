/*
 * Groups a Platform and a Whitelabel under one theme state.
 */
namespace BraroVo.Models.Themes
{
    public class ThemeState
    {
        public Platform Platform { get; set; }
        public Whitelabel Whitelabel { get; set; }
    }
}
