/*
 * A modal message box that starts hidden and is shown when another component calls Open.
 * Visibility is carried only by statusStyle, an inline display:none on the backdrop. Open stores
 * the texts, icon and style and clears statusStyle, close restores it, and both call
 * StateHasChanged so the change is drawn. BuildRenderTree picks a web or mobile variant from
 * ThemeState.Platform and draws nothing for any other platform. getStyle turns the PopStyle into
 * the CSS class shared by the box and its icon.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BraroVo.Shared
{
    public class Popup : ComponentBase
    {
        /// <summary>
        /// An empty string means visible; the markup is always rendered and is hidden through this
        /// inline style rather than removed.
        /// </summary>
        string statusStyle = "display: none;";
        string _textLine1 = "";
        string _textLine2 = "";
        string _icon = "";
        Models.PopStyle _style;

        [Inject]
        private Models.ApplicationInfo info { get; set; }
        [Inject]
        private Models.Themes.ThemeState themeState { get; set; }
        [Inject]
        private Models.GoogleAnalytics.IFirebaseAnalyticsService firebase { get; set; }
        [Inject]
        private ILocalStorageService localStorage { get; set; }
        [Inject]
        private NavigationManager navigator { get; set; }
        [Inject]
        private Services.CepApiService cep { get; set; }
        [Inject]
        private Helper.JavaScriptWrapper js { get; set; }
        [Inject]
        private Services.ObvavoApiService api { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (themeState.Platform == Models.Themes.Platform.Web)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "backdrop-web");
                // The backdrop and the FECHAR button both call close. With no stopPropagation set,
                // a click inside the box also bubbles up to this handler.
                builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, close));
                builder.AddAttribute(3, "style", statusStyle);
                builder.OpenElement(4, "div");
                // The same getStyle class goes on the box and the icon container; for example,
                // Success gives "pop-web check_circle" and "icon-web check_circle".
                builder.AddAttribute(5, "class", "pop-web " + getStyle());
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "icon-web " + getStyle());
                builder.OpenElement(8, "span");
                builder.AddAttribute(9, "class", "material-symbols-outlined icon-pop");
                builder.AddContent(10, _icon);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "text-web");
                builder.OpenElement(13, "p");
                builder.AddAttribute(14, "class", "description-popup");
                builder.AddContent(15, _textLine1);
                builder.CloseElement();
                builder.OpenElement(16, "p");
                builder.AddAttribute(17, "class", "description-popup");
                builder.AddContent(18, _textLine2);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "icon-close-web");
                builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, close));
                builder.AddMarkupContent(22, "<p class=\"close-popup-web\">FECHAR</p>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // Mobile differs from web in the pop-mobile box class, an icon span without
                // icon-pop, and text paragraphs capped at 300px height with their own scrolling.
                // Its sequence numbers (23–47) differ from the web branch, so a platform change
                // replaces the tree instead of patching it.
                if (themeState.Platform == Models.Themes.Platform.Mobile)
                {
                    builder.OpenElement(23, "div");
                    builder.AddAttribute(24, "class", "backdrop-web");
                    builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, close));
                    builder.AddAttribute(26, "style", statusStyle);
                    builder.OpenElement(27, "div");
                    builder.AddAttribute(28, "class", "pop-mobile " + getStyle());
                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "icon-web " + getStyle());
                    builder.OpenElement(31, "span");
                    builder.AddAttribute(32, "class", "material-symbols-outlined");
                    builder.AddContent(33, _icon);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.OpenElement(34, "div");
                    builder.AddAttribute(35, "class", "text-web");
                    builder.OpenElement(36, "p");
                    builder.AddAttribute(37, "class", "description-popup");
                    builder.AddAttribute(38, "style", "overflow: auto;max-height: 300px;");
                    builder.AddContent(39, _textLine1);
                    builder.CloseElement();
                    builder.OpenElement(40, "p");
                    builder.AddAttribute(41, "class", "description-popup");
                    builder.AddAttribute(42, "style", "overflow: auto;max-height: 300px;");
                    builder.AddContent(43, _textLine2);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.OpenElement(44, "div");
                    builder.AddAttribute(45, "class", "icon-close-web");
                    builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, close));
                    builder.AddMarkupContent(47, "<p class=\"close-popup-web\">FECHAR</p>");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
        }

        /// <summary>
        /// textLine1 and textLine2 become the two paragraphs, icon becomes the text of the Material
        /// Symbols span, and style defaults to Warning. StateHasChanged is needed because a call
        /// from another component does not trigger a render here on its own.
        /// </summary>
        public void Open(string textLine3, string textLine1, string textLine2, string icon, Models.PopStyle style = Models.PopStyle.Warning)
        {
            _textLine1 = textLine1;
            _textLine2 = textLine2;
            _icon = icon;
            _style = style;
            statusStyle = "";
            StateHasChanged();
        }

        /// <summary>
        /// Only hides the box; the stored texts, icon and style are kept until the next Open
        /// overwrites them.
        /// </summary>
        void close()
        {
            statusStyle = "display: none;";
            StateHasChanged();
        }

        /// <summary>
        /// Maps Warning to "warning" and Success to "check_circle"; every other style gives an empty
        /// class.
        /// </summary>
        string getStyle()
        {
            switch (_style)
            {
                case Models.PopStyle.Warning:
                    {
                        return "warning";
                    }
                case Models.PopStyle.Success:
                    {
                        return "check_circle";
                    }
                default:
                    {
                        return "";
                    }
            }
        }
    }
}
