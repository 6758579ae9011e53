/*
 * Draws a help icon followed by a tooltip span that shows the Text parameter. The width and
 * translate offsets come from parameters and are written into the span's inline style.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BraroVo.Shared
{
    public class Tooltip : ComponentBase
    {
        [Parameter]
        public string Text { get; set; }
        [Parameter]
        public string Width { get; set; }
        [Parameter]
        public string TranslateX { get; set; }
        [Parameter]
        public string TranslateY { get; set; }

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
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "position:relative; display:inline");
            builder.AddMarkupContent(2, "<span class=\"field has-tooltip material-symbols-outlined\">help</span>");
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", "tooltip orange");
            // Values are inserted verbatim with no units or checks, so callers pass full CSS
            // values. For example, TranslateX "-50%", TranslateY "10px" and Width "200px" give
            // "padding: 5px; transform: translate(-50%, 10px); width: 200px;". A null parameter
            // becomes an empty string in the concatenation.
            builder.AddAttribute(5, "style", "padding: 5px; transform: translate(" + TranslateX + ", " + TranslateY + "); width: " + Width + ";");
            builder.AddContent(6, Text);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
