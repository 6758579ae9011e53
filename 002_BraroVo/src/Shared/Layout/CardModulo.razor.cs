/*
 * Code-behind for a card that takes only a title and an icon as parameters. It has no methods, so
 * any use of the injected services would have to come from the component's markup.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;

namespace BraroVo.Shared.Layout
{
    public partial class CardModulo
    {
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public string Icon { get; set; }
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
