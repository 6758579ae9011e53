/*
 * Gives the raw layout's markup access to injected services: app info, theme state, analytics,
 * local storage, navigation, postal-code lookup, a script wrapper and the API client. The
 * framework fills each property before the component renders.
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
    public partial class RawLayout
    {
        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ThemeState themeState { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private NavigationManager navigator { get; set; }
        [Inject] private CepApiService cep { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }
        [Inject] private ObvavoApiService api { get; set; }
    }
}
