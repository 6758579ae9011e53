/*
 * Licence-terms page, reachable at two routes. On initialization it fetches the terms from the API
 * and takes the "terms" string out of the JSON reply. It then clears the cascaded
 * SearchStatus.Success flag and requests a render.
 */
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Services;
using BraroVo.Shared.Layout;
using Microsoft.AspNetCore.Components;
using BraroVo.Models.Themes;
using Blazored.LocalStorage;

namespace BraroVo.Pages.UserData
{
    [Route("/internalLicence")]
    [Route("/helpdeskinternalLicence")]
    public partial class InternalLicenceTerms
    {
        [Inject] ObvavoApiService obvavoService { get; set; }
        [Inject] ApplicationInfo info { get; set; }
        [Inject] ThemeState themeState { get; set; }
        [Inject] IFirebaseAnalyticsService firebase { get; set; }
        [Inject] ILocalStorageService localStorage { get; set; }
        [Inject] NavigationManager navigator { get; set; }
        [Inject] CepApiService cep { get; set; }
        [Inject] JavaScriptWrapper js { get; set; }
        [Inject] ObvavoApiService api { get; set; }
        [CascadingParameter]
        public SearchStatus? SearchStatus { get; set; }
        string reply = string.Empty;
        string licenceTerm = string.Empty;
        protected override async Task OnInitializedAsync()
        {
            await GetTerm();
            // The flag is cleared only after the fetch completes. SearchStatus must be cascaded,
            // because a null value makes this line throw.
            SearchStatus!.Success = false;

            // Requests a render with the loaded terms and the updated status.
            StateHasChanged();
        }

        async Task GetTerm()
        {
            // The raw JSON text is kept in reply, and only the processed string is shown.
            reply = await obvavoService.GetLicenceTerm();
            // The JSON reply is read as JSON, so its escapes come out as the characters they stand
            // for; blank lines become HTML breaks. The result is rendered as raw markup.
            licenceTerm = System.Text.Json.JsonDocument.Parse(reply).RootElement.GetProperty("terms").GetString().Replace("\n\n", "<br/> <br/>");
        }
    }
}
