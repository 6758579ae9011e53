/*
 * Blazor component that renders one empty div carrying its scoped-style attribute, whatever search
 * result is cascaded down to it.
 */
using Microsoft.AspNetCore.Components;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Services;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Rendering;
using BraroVo.Models.Themes;

namespace BraroVo.Pages.Modules
{
    public class Equipments : ComponentBase
    {
        /// <summary>
        /// Supplied by an ancestor's cascading value; it is null when no ancestor provides a
        /// FullResult.
        /// </summary>
        [CascadingParameter] public FullResult? searchResult { get; set; }

        [Inject] private ApplicationInfo info { get; set; } = default!;
        [Inject] private ThemeState themeState { get; set; } = default!;
        [Inject] private IFirebaseAnalyticsService firebase { get; set; } = default!;
        [Inject] private ILocalStorageService localStorage { get; set; } = default!;
        [Inject] private NavigationManager navigator { get; set; } = default!;
        [Inject] private CepApiService cep { get; set; } = default!;
        [Inject] private JavaScriptWrapper js { get; set; } = default!;
        [Inject] private ObvavoApiService api { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // This is the only frame, at sequence 0, so every render produces the same static
            // markup.
            builder.AddMarkupContent(0, "<div b-vw3ppszxrk></div>");
        }
    }
}
