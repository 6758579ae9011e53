/*
 * Declares the injected services, the search result passed down from a parent component and the
 * filter state for a Blazor component whose only logic here is flipping a filter flag.
 */
using Microsoft.AspNetCore.Components;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;

namespace BraroVo.Pages.Modules
{
    public partial class TechnicalSpecs : ComponentBase
    {
        private Dictionary<string, string> sets;

        /// <summary>
        /// The search result comes from an ancestor's cascading value and stays null until one
        /// supplies a FullResult.
        /// </summary>
        [CascadingParameter]
        public FullResult searchResult { get; set; }
        [Inject]
        private ApplicationInfo info { get; set; }

        [Inject]
        private ThemeState themeState { get; set; }

        [Inject]
        private IFirebaseAnalyticsService firebase { get; set; }

        [Inject]
        private Blazored.LocalStorage.ILocalStorageService localStorage { get; set; }

        [Inject]
        private NavigationManager navigator { get; set; }

        [Inject]
        private CepApiService cep { get; set; }

        [Inject]
        private Helper.JavaScriptWrapper js { get; set; }

        [Inject]
        private ObvavoApiService api { get; set; }

        private bool OpenFilter;
        /// <summary>
        /// Each call flips OpenFilter, so it starts false and two calls bring it back to false.
        /// </summary>
        private void openFilter()
        {
            OpenFilter = !OpenFilter;
        }
        string filterText = string.Empty;
        bool rendered;
    }
}
