/*
 * Gives the result layout's markup the same injected services as the raw layout: app info, theme,
 * analytics, local storage, navigation, postal-code lookup, script wrapper and API client. All of
 * them are set through injection before rendering.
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
    public partial class ResultLayout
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
