/*
 * Layout for new-user screens, itself nested inside RawLayout through the Layout attribute. It has
 * no methods. It holds a TrialClient in the public User field, which is created when the component
 * is constructed, so it already exists before the first render.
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
    [Layout(typeof(RawLayout))]
    public partial class NewUserLayout
    {
        [Inject]
        private ObvavoApiService obvavoService { get; set; } = null!;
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

        public TrialClient User = new TrialClient();
    }
}
