/*
 * Code-behind for a page frame that takes title, style, alignment, header and icon parameters plus
 * two back-button flags, and receives the shared SearchStatus and the MainLayout instance as
 * cascading values. Its selectModule handler writes to that shared SearchStatus and then asks the
 * layout to re-render, so the surrounding layout shows the change.
 */
using System;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;

namespace BraroVo.Shared.Layout
{
    public partial class BodyPages
    {
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public string Style { get; set; }
        [Parameter]
        public string Align { get; set; }
        
        
        [Parameter]
        public string header { get; set; }

        [Parameter]
        public string Icon { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [CascadingParameter]
        public SearchStatus SearchStatus { get; set; } = null!;

        [CascadingParameter]
        public MainLayout Layout { get; set; } = null!;

        /// <summary>
        /// Both back-button flags default to true when the parent component does not set them.
        /// </summary>
        [Parameter]
        public bool ButtonBack { get; set; } = true;
        
        [Parameter]
        public bool ButtonBackInvisible { get; set; } = true;
        
        /// <summary>
        /// Layout.Refresh calls StateHasChanged on MainLayout so the layout re-renders with the
        /// updated CurrentPage. Input masks are re-applied only after that.
        /// </summary>
        private async Task selectModule(Models.Page selectedPage)
        {
            SearchStatus.CurrentPage = Models.Page.Index;
            Layout.Refresh();
            await js.UpdateMasks();
        }


        [Inject]
        private ApplicationInfo info { get; set; } = null!;
    [Inject]
        private ThemeState themeState { get; set; } = null!;
    [Inject]
    private IFirebaseAnalyticsService firebase { get; set; } = null!;
    [Inject]
    private ILocalStorageService localStorage { get; set; } = null!;
    [Inject]
    private NavigationManager navigator { get; set; } = null!;
    [Inject]
    private CepApiService cep { get; set; } = null!;
    
    [Inject]
    private JavaScriptWrapper js { get; set; } = null!;
    
    [Inject]
    private ObvavoApiService api { get; set; } = null!;
    }
}
