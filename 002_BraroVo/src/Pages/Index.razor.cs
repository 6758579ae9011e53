/*
 * Runs the home route: it draws a search bar and menu cards for the current platform, checks a
 * plate or chassis term, loads the vehicle record and its module data into one FullResult, and
 * switches to the result modules once a search succeeds. executeSearch hands the term to
 * FillResultByPlate or FillResultByVin. Each of these fetches the base record, then calls each
 * module endpoint in its own try block and re-renders after each one, so partial results appear as
 * they arrive. The cascaded SearchStatus carries the shared state: CurrentPage and success choose
 * the render branch, and FullResult holds the result object. When a record lists several versions,
 * the fill methods open ModalSelectVersion and return early; the choice then flows through
 * ChangeVersion and SearchStatus.ReloadVersion, which is assigned on first render, into
 * UpdateVersion.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Primitives;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Pages.Modules;
using BraroVo.Pages.UserData;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Layout;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using Extensions = BraroVo.Helper.Extensions;
using RevisionPlan = BraroVo.Models.ObvavoApi.RevisionPlan;

namespace BraroVo.Pages;

/// <summary>
/// The optional segment is parsed into a Page value on first render, so a segment naming a page
/// opens it directly, while an empty segment keeps the current page.
/// </summary>
[Route("/{SubPage?}")]
public class Index : ComponentBase
{
    /// <summary>
    /// Attribute name added to every rendered element so scoped CSS selectors match. The same token
    /// is also written literally inside each AddMarkupContent string below, so a change must be
    /// made in both places.
    /// </summary>
    private const string CssScope = "b-y39drrva5x";

    /// <summary>
    /// Toggled by Feedback. While it is true, the feedback component is rendered inside a modal
    /// wrapper in either layout.
    /// </summary>
    private bool showFeedback = false;
    /// <summary>
    /// Set by SetScore when a mobile rating is 7 or more, and cleared by CloseModalRate. Only the
    /// mobile layout renders the rate modal.
    /// </summary>
    private bool showModalRateExternal = false;
    private bool ios = false;
    [Inject]
    private ObvavoApiService obvavoService { get; set; }
    [Inject]
    private ApplicationInfo info { get; set; }
    [Inject]
    private ThemeState themeState { get; set; }
    [Inject]
    private IFirebaseAnalyticsService firebase { get; set; }
    [Inject]
    private ILocalStorageService localStorage { get; set; }
    [Inject]
    private NavigationManager navigator { get; set; }
    [Inject]
    private CepApiService cep { get; set; }
    [Inject]
    private JavaScriptWrapper js { get; set; }
    [Inject]
    private ObvavoApiService api { get; set; }

    /// <summary>
    /// Cascaded in, but this component also assigns it itself: from the input binder, from
    /// searchPlate, and as an empty string when the search type changes.
    /// </summary>
    [CascadingParameter]
    public string searchTerm { get; set; }
    [CascadingParameter]
    public Popup popup { get; set; }
    /// <summary>
    /// Shared page state. CurrentPage chooses what BuildRenderTree shows, Success and FullResult
    /// publish a finished search, and ReloadVersion holds the version-change callback that
    /// ChangeVersion invokes.
    /// </summary>
    [CascadingParameter]
    public SearchStatus SearchStatus { get; set; }
    [CascadingParameter]
    public MainLayout Layout { get; set; }
    [Parameter]
    public EventCallback<int> ShowModal { get; set; }
    private User user { get; set; }
    private UserGoogle userGoogle { get; set; }
    [CascadingParameter]
    public ModalCompleteUser modalCompleteUser { get; set; }

    /// <summary>
    /// Invoked only after a search ends on the VehicleInfo page, so the parent can react to a found
    /// vehicle.
    /// </summary>
    [Parameter]
    public EventCallback VehicleSearchedSuccess { get; set; }

    /// <summary>
    /// Holds all data for the current search. It is recreated at the start of every non-empty
    /// search and filled in place by the fill methods and UpdateVersion, so the object published to
    /// SearchStatus.FullResult keeps receiving module data.
    /// </summary>
    private FullResult searchResult;

    /// <summary>
    /// Together with CurrentPage, decides whether ModulesRoot replaces the home screen.
    /// executeSearch sets it from the fill result, and searchPlate resets it.
    /// </summary>
    private bool success = false;


    private FeedBack feedBack;

    /// <summary>
    /// Filled by reference capture when ModulesRoot is rendered; it stays null while the home
    /// screen is shown.
    /// </summary>
    private ModulesRoot modulesRoot;

    /// <summary>
    /// Bound from the optional route segment and read only on first render.
    /// </summary>
    [Parameter]
    public string SubPage { get; set; }




    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            if (themeState.Platform == Platform.Web)
            {
                IsTeltezoWeb = true;
            }
            
            // Enum.TryParse here is case-sensitive: "History" matches Page.History, but "history"
            // leaves CurrentPage as it was. A numeric segment such as "2" also parses, to whatever
            // enum value that number holds.
            if (!string.IsNullOrWhiteSpace(SubPage) && Enum.TryParse(SubPage, out Page page))
            {
                SearchStatus.CurrentPage = page;
            }
            // Clears any success flag left in the shared state, so a fresh visit starts on the
            // search screen rather than on an earlier result.
            SearchStatus.Success = false;

            // Must run before any version can be chosen. ChangeVersion calls
            // SearchStatus.ReloadVersion directly, and this assignment points it at UpdateVersion
            // on this component instance.
            SearchStatus.ReloadVersion = UpdateVersion;
            StateHasChanged();
            await js.UpdateMasks();



        }
    }

    /// <summary>
    /// Toggles showFeedback. It is both the card's click handler and the feedback component's Close
    /// callback, so one call opens the modal and the next closes it.
    /// </summary>
    private async void Feedback()
    {
        if (!showFeedback)
        {
            showFeedback = true;
        }
        else
        {
            showFeedback = false;
        }
    }


    /// <summary>
    /// Opens the external rating modal; called from SetScore.
    /// </summary>
    private void ShowModalRate()
    {
        showModalRateExternal = true;
    }

    /// <summary>
    /// Flips showModalRateExternal. It is wired as the Close callback of the rate modal, which
    /// renders only while the flag is true, so there it turns the flag from true to false.
    /// </summary>
    private void CloseModalRate()
    {
        if (!showModalRateExternal)
        {
            showModalRateExternal = true;
        }
        else
        {
            showModalRateExternal = false;
        }
    }

    /// <summary>
    /// Receives the score from the mobile feedback component. A score of 7 or more, for example 9,
    /// opens the external rating modal and re-renders; 6 or less does nothing.
    /// </summary>
    private void SetScore(int score)
    {
        if (score >= 7)
        {
            ShowModalRate();
            StateHasChanged();
        }

    }

    /// <summary>
    /// Navigates inside the app without a forced reload and without replacing the history entry. It
    /// marks the page as History so this component renders the history module, records an analytic,
    /// then updates masks and refreshes the layout.
    /// </summary>
    private async Task History()
    {
        navigator.NavigateTo("/history", false, false);
        SearchStatus.CurrentPage = Page.History;
        await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "home", link = "search_history", version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 3 });
        await js.UpdateMasks();
        Layout.Refresh();
    }
    /// <summary>
    /// The navigation handlers from here down follow the same order: change the route, reset
    /// CurrentPage to Index so a return to this component shows the home screen instead of stale
    /// results, update masks, then call Layout.Refresh so the layout re-reads the shared state.
    /// </summary>
    private async Task GoToContactUs()
    {
        navigator.NavigateTo("/contactUs", false, false);
        SearchStatus.CurrentPage = Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }
    private async Task followSocialMedia()
    {
        // The target lies outside the app's base URI, so NavigationManager has the browser load it
        // as a full page even though forceLoad is false.
        navigator.NavigateTo("https://social.example/teltezo", false, false);
        SearchStatus.CurrentPage = Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }
    private async Task GoToHelpDesk()
    {
        navigator.NavigateTo("/helpdesk", false, false);
        SearchStatus.CurrentPage = Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }
    private async Task GoToFaleConosco()
    {
        navigator.NavigateTo("/central-de-ajuda#faleconosco", false, false);
        SearchStatus.CurrentPage = Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }
    private async Task GoToProtect()
    {
        navigator.NavigateTo("/helpdeskPrivacy", false, false);
        SearchStatus.CurrentPage = Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }
    private async Task Edit()
    {
        navigator.NavigateTo("/editRegister", false, false);
        SearchStatus.CurrentPage = Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }
    private async Task GoToUpdates()
    {
        navigator.NavigateTo("/updates", false, false);
        SearchStatus.CurrentPage = Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }
    private async Task GoToHowItWorksApp()
    {
        navigator.NavigateTo("/comofuncionaapp", false, false);
        SearchStatus.CurrentPage = Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }

    /// <summary>
    /// Unlike the other navigation handlers, this one leaves SearchStatus.CurrentPage unchanged.
    /// </summary>
    private async Task GoToHowItWorks()
    {
        navigator.NavigateTo("/como-funciona", false, false);
        await js.UpdateMasks();
        Layout.Refresh();
    }

    private async Task<bool> CheckCaptcha()
    {
        try
        {
            if (navigator.BaseUri.Contains("https://teltezo-hml.example"))
                return true;
            return false;
        }
        catch
        {
            return true;
        }
    }

    /// <summary>
    /// Same steps as changeSearchType, for callers that pass a change event.
    /// </summary>
    public async Task NewMessage(ChangeEventArgs args)
    {
        searchTerm = "";
        inputJsMask = args.Value.ToString();
        await js.UpdateMasks();
        StateHasChanged();
    }

    /// <summary>
    /// Handles the plate/chassis selector. It clears the typed term and stores the chosen option
    /// value, plate or chassi, in inputJsMask; that value becomes a class of the input and picks
    /// its placeholder. It then updates masks and re-renders.
    /// </summary>
    public async Task changeSearchType(ChangeEventArgs args)
    {
        searchTerm = "";
        inputJsMask = args.Value.ToString();
        await js.UpdateMasks();
        StateHasChanged();
    }

    /// <summary>
    /// ReResearch callback from the history module. It resets success and the page so the home
    /// branch is chosen, puts the stored term into searchTerm, and runs the normal search path with
    /// it.
    /// </summary>
    private async Task searchPlate(string parameter)
    {
        success = false;
        searchTerm = parameter;
        SearchStatus.CurrentPage = Page.Index;
        await executeSearch();
        await js.UpdateMasks();
    }

    /// <summary>
    /// Checks searchTerm and sends it to the plate or chassis loader. Each exit hides the loading
    /// indicator, either here or inside the fill method that already reported the failure. The
    /// plate test uses the normalized length, while the chassis test uses the raw length:
    /// "abc-1234" becomes "ABC1234" (7 characters) and is checked as a plate, "9BW ZZZ 377" has raw
    /// length 11 and goes to the chassis path, and " AB12 " (raw 6, normalized 4) is rejected.
    /// </summary>
    private async Task executeSearch()
    {
        await js.ShowLoading();

        // Whitespace-only terms count as empty. The warning asks for a plate or chassis, and the
        // analytic records the empty-field case.
        if (string.IsNullOrWhiteSpace(searchTerm))
        {
            popup.Open("Atenção!", "Para acessar os módulos, é necessario inserir a placa ou chassi do veículo, no campo de pesquisa acima.", "", "warning");
            firebase.Log("", "search_wrong_empty_field", "method");
            await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = "wrongEmptyField", version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 14 });
            SearchStatus.CurrentPage = Page.Index;
            StateHasChanged();
            await js.HideLoading();
            return;
        }

        // A fresh result per search, so no data from an earlier vehicle carries into the new one.
        searchResult = new();

        string tempPlate;

        // Uppercases, trims, and strips hyphens and spaces before measuring. Exactly 7 remaining
        // characters select the plate path.
        if (searchTerm.ToUpper().Trim().Replace("-", "").Replace(" ", "").Length == 7)
        {
            tempPlate = searchTerm.ToUpper().Trim().Replace("-", "").Replace(" ", "");
            // The normalized value must match Extensions.PlateRegex. A 7-character value that
            // fails the match is reported as an invalid plate without calling the API.
            if (!Extensions.PlateRegex.IsMatch(tempPlate))
            {
                popup.Open("Atenção!", "Placa inválida.", "Por favor, verifique a informação digitada e tente novamente", "warning");
                SearchStatus.CurrentPage = Page.Index;
                await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = "invalid_plate", input = searchTerm, version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 14 });
                StateHasChanged();
                await js.HideLoading();
                return;
            }


            FillResultStatus retVal =  await FillResultByPlate(tempPlate);
            // An account with no requests left has already received its popup, the completion
            // modal and a hidden loader inside FillResultByPlate, so nothing else changes here.
            if(retVal == FillResultStatus.UserIncomplete)
            {
                return;
            }
            // Only Found counts as success. NotFound comes with the fill method's own popup and
            // analytic already reported.
            success = retVal is FillResultStatus.Found;
            if (!success)
            {
                firebase.Log(searchTerm, "wrong_not_found_vehicle", "method");
                SearchStatus.CurrentPage = Page.Index;
            }
            else
            {
                // A found vehicle switches to VehicleInfo and publishes Success before the parent
                // is notified. With several versions this happens while the version modal is still
                // open, so the modules first show only the summary fetched before the choice.
                SearchStatus.CurrentPage = Page.VehicleInfo;
                SearchStatus.Success = true;
                firebase.Log(searchTerm, "search_initial_screen", "method");
                await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = tempPlate, version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 3 });
                await VehicleSearchedSuccess.InvokeAsync();
                StateHasChanged();
                await js.HideLoading();

            }
        }
        else if (searchTerm.Length > 7)
        {
            // Chassis path for raw terms longer than 7 characters. The value gets the same
            // normalization and is sent as a chassis without a format check.
            tempPlate = searchTerm.ToUpper().Trim().Replace(" ", "").Replace("-", "");

            // false comes with the fill method's own popup and analytic already reported.
            success = await FillResultByVin(tempPlate);

            if (!success)
            {
                SearchStatus.CurrentPage = Page.Index;
                firebase.Log(searchTerm, "wrong_not_found_vehicle", "method");
            }
            else
            {
                SearchStatus.CurrentPage = Page.VehicleInfo;
                SearchStatus.Success = true;
                firebase.Log(searchTerm, "search_initial_screen", "method");
                await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = tempPlate, version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 3 });
                await VehicleSearchedSuccess.InvokeAsync();
                StateHasChanged();
                await js.HideLoading();
            }
        }
        else
        {
            // Reached when the raw term is 7 characters or fewer but its normalized form is not
            // exactly 7, for example "AB-12".
            popup.Open("Atenção!", "Placa inválida.", "Por favor, verifique a informação digitada e tente novamente", "warning");
            SearchStatus.CurrentPage = Page.Index;
            await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = "invalid_plate", input = searchTerm, version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 14 });
            StateHasChanged();
            await js.HideLoading();
            return;
        }
        
        // Reached after either lookup path, found or not, except the incomplete-user return.
        // SearchStatus.FullResult therefore points at this search's result object even when it
        // holds no vehicle data.
        SearchStatus.FullResult = searchResult;
        Layout.Refresh();
        StateHasChanged();
    }

    /// <summary>
    /// Maps each version id to a display label. The fill methods build it from ObvavoDataCollection
    /// and pass it to ModalSelectVersion when more than one version exists.
    /// </summary>
    private Dictionary<int, string> versions { get; set; }

    /// <summary>
    /// Last version chosen in the modal, 0 until then; sent to ModulesRoot as SelectionVersionId.
    /// </summary>
    public int versionSelected = 0;

    /// <summary>
    /// Captured from ModalSelectVersion, which BuildRenderTree emits before choosing any branch.
    /// The reference therefore exists before any search can call Open.
    /// </summary>
    private ModalSelectVersion modalSelectVesion;

    /// <summary>
    /// Callback bound to the modal's SelectdVersion parameter. It forwards to
    /// SearchStatus.ReloadVersion, which OnAfterRenderAsync sets to UpdateVersion, so it depends on
    /// the first render having finished.
    /// </summary>
    public async Task ChangeVersion(int versionId)
    {

        await SearchStatus.ReloadVersion(versionId);
    }

    /// <summary>
    /// Loads the base record for a plate, then each module, writing into searchResult and
    /// re-rendering after each step. Returns UserIncomplete when the API throws
    /// ApplicationException, NotFound when the record is missing or lacks maker or model, and Found
    /// otherwise, including the early return when several versions need a choice. Failures of
    /// single module calls are swallowed, so one failing endpoint leaves only its own section
    /// empty.
    /// </summary>
    public async Task<FillResultStatus> FillResultByPlate(string plate)
    {
        try
        {
            PlateData retVal = null;
            // The inner try separates the no-requests-left case from other lookup errors. Those
            // errors are written to the console and leave retVal null, so the not-found branch
            // below handles them.
            try
            {
                retVal = await api.GetPlateDataByPlate(plate);
            }
            catch (ApplicationException)
            {
                SearchStatus.CurrentPage = Page.Index;
                StateHasChanged();

                await js.HideLoading();

                // The loader is hidden and the page reset before the popup and the user-completion
                // modal open.
                popup.Open("Atenção!", "Não autorizado.", "Seu usuário não tem mais requisições disponíveis. Por favor, preencha os dados para continuar acessando gratuitamente", "warning");
                modalCompleteUser.Open();

                return FillResultStatus.UserIncomplete;
            }
            catch (Exception ec)
            {
                Console.WriteLine(ec.ToString());

            }
            // A record without maker or model is treated the same as no record at all.
            if (retVal == null || string.IsNullOrWhiteSpace(retVal.Maker) || string.IsNullOrWhiteSpace(retVal.Model))
            {
                popup.Open("Atenção!", "", "Veículo não encontrado", "warning");
                await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = "wrong_not_found_vehicle", input = searchTerm, version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 14 });
                SearchStatus.CurrentPage = Page.Index;
                StateHasChanged();

                await js.HideLoading();
                return FillResultStatus.NotFound;
            }
            // Covers callers that reach this public method without executeSearch having created
            // the result.
            if (searchResult == null)
            {
                searchResult = new FullResult();
            }
            searchResult.DenatranData = retVal;
            // The FIPE id falls back to the first entry of FipeDataCollection. With an empty
            // collection both sources can be null, which skips every fipeId-dependent block below.
            int? fipeId = searchResult.DenatranData.FipeId ?? searchResult.DenatranData.FipeDataCollection.FirstOrDefault()?.FipeId;
            int? year = searchResult.DenatranData.YearModel;
            // Year is stored early in this path, while the chassis path sets it near its end.
            searchResult.Year = year;

            // Builds the label for each version: parenthesized groups are removed from the model
            // description and the version description is appended, so "ABC (2019-2021)" with "XYZ
            // 1.0" becomes "ABC  / XYZ 1.0". A repeated VersionId makes ToDictionary throw, and
            // the outer catch reports that as vehicle not found.
            versions = searchResult.DenatranData.ObvavoDataCollection.ToDictionary(x => x.VersionId, x => $"{yearRangeRemover.Replace(x.ModelDescription, "")} / {x.VersionDescription}");
            // Summary data loads before the version check, so it is present even while the version
            // modal is open.
            if (fipeId.HasValue)
            {
                try
                {
                    searchResult.SummaryData = await api.GetSummaryByFipe(fipeId.Value);
                    StateHasChanged();
                }
                catch { }
            }

            // With several versions, the remaining modules wait for the modal: ChangeVersion leads
            // to UpdateVersion, which loads them for the chosen version. Zero or one version
            // continues here with the first entry.
            if(versions.Count > 1)
            {
                modalSelectVesion.Open(versions);
                StateHasChanged();
                return FillResultStatus.Found;
            }

            success = true;
            StateHasChanged();

            // Each call in this block depends on a FIPE id. Without one, recalls, Ipva, technical
            // specs and the basic pack are not requested, and ObvavoId keeps its previous value.
            if (fipeId.HasValue)
            {
                try
                {
                    searchResult.Recalls = await api.GetRecallsByPlate(retVal.Plate);
                    StateHasChanged();
                }
                catch { }

                try
                {
                    // Taken from the record rather than fetched. Unlike the chassis path, no
                    // refreshed FIPE lookup follows.
                    searchResult.FipeData = searchResult.DenatranData.FipeDataCollection.FirstOrDefault();
                    StateHasChanged();
                }
                catch { }

                try
                {
                    searchResult.Ipva = await api.GetIpva(retVal.Plate);
                    StateHasChanged();
                }
                catch { }


                // The active version id is the first listed version. The basic pack, genuine
                // parts, revision plan and vehicle data calls below use it.
                searchResult.ObvavoId = searchResult.DenatranData.ObvavoDataCollection.FirstOrDefault()?.VersionId;

                if (year.HasValue)
                {
                    try
                    {
                        TechnicalSpecsData data = new();
                        data.Groups = await api.GetTechnicalSpecs(retVal.Plate);
                        // A null or empty group list leaves TechnicalSpecsData as it was, so the
                        // module sees no specs rather than an empty set.
                        if (data.Groups?.Count > 0)
                        {
                            searchResult.TechnicalSpecsData = data;
                        }
                        StateHasChanged();
                    }
                    catch { }
                }

                if (year.HasValue)
                {
                    try
                    {
                        BasicPackData data = new();
                        // ObvavoId! only silences the compiler. A null ObvavoId throws
                        // InvalidOperationException, which the empty catch swallows.
                        data.BasicPack = await api.GetBasicPackByVersionId(searchResult.ObvavoId!.Value, year.Value);
                        if (data.BasicPack?.Count > 0)
                        {
                            searchResult.BasicPackData = data;
                        }
                        StateHasChanged();
                    }
                    catch { }
                }
            }
            // The parts flags need a positive id and a year. Zero or negative ids skip the request
            // and leave the flag at its previous value.
            if (fipeId.HasValue && fipeId > 0 && year.HasValue)
            {
                try
                {
                    searchResult.HasAfter = await api.GetHasAftermarketParts(fipeId.Value, year.Value);
                }
                catch { }
            }
            if (searchResult.ObvavoId.HasValue && searchResult.ObvavoId > 0 && year.HasValue)
            {
                try
                {
                    searchResult.HasGenuine = await api.GetHasGenuineParts(searchResult.ObvavoId.Value, year.Value);
                }
                catch { }
            }


            // Runs whether or not fipeId or year exist. A missing ObvavoId or year throws inside
            // the try and leaves RevisionPlanData unset, and an empty revision array also leaves
            // it unset.
            try
            {
                RevisionPlan data = new();

                data.Revisions = await api.GetRevisionPlans(searchResult.ObvavoId!.Value, year.Value);

                if (data.Revisions?.Length > 0)
                {
                    searchResult.RevisionPlanData = data;
                }
                StateHasChanged();
            }
            catch { }

            // A null ObvavoId makes Value throw, and the empty catch leaves VehicleData unset.
            try
            {
                searchResult.VehicleData = await api.GetVehicleData(searchResult.ObvavoId.Value);
                StateHasChanged();
            }
            catch { }
            StateHasChanged();
        }
        catch (Exception ex)
        {
            // Catches anything thrown outside the per-module try blocks, such as a repeated
            // version id, and reports it the same way as a missing vehicle.
            Console.WriteLine(ex.ToString());
            popup.Open("Atenção!", "", "Veículo não encontrado", "warning");
            await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = "wrong_not_found_vehicle", input = searchTerm, version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 14 });
            SearchStatus.CurrentPage = Page.Index;
            StateHasChanged();

            await js.HideLoading();
            return FillResultStatus.NotFound;
        }
        // success was set to true before the module calls, so reaching this point yields Found.
        return success ? FillResultStatus.Found : FillResultStatus.NotFound;
    }
    /// <summary>
    /// Chassis counterpart of FillResultByPlate: returns true when the vehicle is found and false
    /// after reporting a failure. Only a null record counts as not found. Any exception from the
    /// lookup, including a no-requests-left error, ends in the not-found popup. Equipments are
    /// fetched only in this path, and the year and a refreshed FIPE record are set at the end.
    /// </summary>
    public async Task<bool> FillResultByVin(string vin)
    {

        try
        {
            PlateData retVal;
            retVal = await api.GetPlateDataByChassis(vin);

            // There is no maker or model check here; a record with empty fields continues as
            // found.
            if (retVal == null)
            {
                popup.Open("Atenção!", "Veículo não encontrado.", "Tente outra forma de pesquisa", "warning");
                await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = "wrong_not_found_vehicle", input = searchTerm, version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 14 });
                SearchStatus.CurrentPage = Page.Index;
                StateHasChanged();

                await js.HideLoading();
                return false;
            }
            if (searchResult == null)
            {
                searchResult = new FullResult();
            }
            searchResult.DenatranData = retVal;
            int? fipeId = searchResult.DenatranData.FipeId ?? searchResult.DenatranData.FipeDataCollection.FirstOrDefault()?.FipeId;
            int? year = searchResult.DenatranData.YearModel;
            // success is set before any module loads, so a later failure inside an empty catch
            // does not change the result.
            success = true;
            versions = searchResult.DenatranData.ObvavoDataCollection.ToDictionary(x => x.VersionId, x => $"{yearRangeRemover.Replace(x.ModelDescription, "")} / {x.VersionDescription}");
            if (fipeId.HasValue)
            {
                try
                {
                    searchResult.SummaryData = await api.GetSummaryByFipe(fipeId.Value);
                    StateHasChanged();
                }
                catch { }
            }
            // Same early return as the plate path; the chosen version is loaded later by
            // UpdateVersion.
            if (versions.Count > 1)
            {
                modalSelectVesion.Open(versions);
                StateHasChanged();
                return true;
            }
            StateHasChanged();



            if (fipeId.HasValue)
            {
                // In the chassis path, the active version id is set only when a FIPE id exists.
                // Without one, ObvavoId stays null, and the revision plan and vehicle data calls
                // below throw into their empty catches.
                searchResult.ObvavoId = searchResult.DenatranData.ObvavoDataCollection.FirstOrDefault()?.VersionId;
                try
                {
                    searchResult.Recalls = await api.GetRecallsByPlate(retVal.Plate);
                    StateHasChanged();
                }
                catch { }

                try
                {
                    searchResult.Ipva = await api.GetIpva(retVal.Plate);
                    StateHasChanged();
                }
                catch { }

                if (year.HasValue)
                {
                    try
                    {
                        BasicPackData data = new();
                        data.BasicPack = await api.GetBasicPackByVersionId(searchResult.ObvavoId!.Value, year.Value);
                        if (data.BasicPack?.Count > 0)
                        {
                            searchResult.BasicPackData = data;
                        }
                        StateHasChanged();
                    }
                    catch { }

                    if (fipeId.HasValue && fipeId > 0 && year.HasValue)
                    {
                        try
                        {
                            searchResult.HasAfter = await api.GetHasAftermarketParts(fipeId.Value, year.Value);
                        }
                        catch { }
                    }
                    if (searchResult.ObvavoId.HasValue && searchResult.ObvavoId > 0 && year.HasValue)
                    {
                        try
                        {
                            searchResult.HasGenuine = await api.GetHasGenuineParts(searchResult.ObvavoId.Value, year.Value);
                        }
                        catch { }
                    }


                    try
                    {
                        TechnicalSpecsData data = new();
                        data.Groups = await api.GetTechnicalSpecs(retVal.Plate);
                        if (data.Groups?.Count > 0)
                        {
                            searchResult.TechnicalSpecsData = data;
                        }
                        StateHasChanged();
                    }
                    catch { }

                    // Equipments are requested by FIPE id as text and by model year. A null or
                    // empty list leaves EquipmentsData unset.
                    try
                    {
                        EquipmentsData data = new();

                        data.Equipments = (await api.GetEquipments(fipeId.Value.ToString(), year.Value)).ToArray();

                            if (data.Equipments?.Length > 0)
                            {
                                searchResult.EquipmentsData = data;
                            }
                        StateHasChanged();
                    }
                    catch { }
                }
            }


            

            // Needs only a year here. An empty revision array leaves RevisionPlanData unset.
            if (year.HasValue)
            {
                try
                {
                    RevisionPlan data = new();

                    data.Revisions = await api.GetRevisionPlans(searchResult.ObvavoId!.Value, year.Value);

                    if (data.Revisions?.Length > 0)
                    {
                        searchResult.RevisionPlanData = data;
                    }
                    

                }
                catch { }
            }
            try
            {
                // First FIPE entry, or null for an empty collection. The refreshed FIPE lookup
                // below takes its id and fuel from this value.
                searchResult.FipeData = searchResult.DenatranData.FipeDataCollection.FirstOrDefault();
            }
            catch { }
            try
            {
                searchResult.VehicleData = await api.GetVehicleData(searchResult.ObvavoId!.Value);
            }
            catch { }
            searchResult.Year = year;
            if (searchResult.Year.HasValue)
            {
                try
                {
                    // Fuel text maps to the third argument: "Gasolina" gives 0, "Diesel" gives 2,
                    // and any other value gives 1. If FipeData is null the member access throws,
                    // and FipeData keeps the value set above.
                    searchResult.FipeData = await api.GetFipeData(searchResult.FipeData.FipeId.ToString(),searchResult.Year!.Value, searchResult.FipeData.Fuel == "Gasolina" ? 0 : searchResult.FipeData.Fuel == "Diesel" ? 2 : 1, true);
                }
                catch { }
            }

            StateHasChanged();
        }
        catch
        {
            // Any exception in the chassis path, including one from the lookup call itself, ends
            // here with the not-found popup and false.
            popup.Open("Atenção!", "", "Veículo não encontrado", "warning");
            await api.CreateAnalytic(new Analytic { Detail = new { currentPage = "initial_screen", link = "wrong_not_found_vehicle", input = searchTerm, version = info.Version, platform = "android" }.ToJson(), ActionTypeId = 14 });
            SearchStatus.CurrentPage = Page.Index;
            StateHasChanged();

            await js.HideLoading();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reloads the version-dependent modules for a version chosen in ModalSelectVersion, changing
    /// in place the result object already published to SearchStatus.FullResult. It leaves success
    /// and CurrentPage as they are and does not reload SummaryData or EquipmentsData, which keep
    /// what the first fill loaded.
    /// </summary>
    public async Task UpdateVersion(int versionId)
    {
        versionSelected = versionId;
        // Expects versionId to be one of the versions in ObvavoDataCollection.
        VehicleData selectedVehicle = searchResult.DenatranData.ObvavoDataCollection.FirstOrDefault(x => x.VersionId == versionId);
        // FIPE entry of the chosen version, or null when no entry shares its FIPE id. A versionId
        // missing from the collection leaves selectedVehicle null and throws here, before anything
        // has changed.
        FipeData selectedFipe = searchResult.DenatranData.FipeDataCollection.FirstOrDefault(x => x.FipeId == selectedVehicle.FipeId);
        // Prefers the version's own FIPE id, then the record's. For example, a version without a
        // FIPE id on a record with FIPE id 123 gives 123.
        int? fipeId = selectedVehicle.FipeId ?? searchResult.DenatranData.FipeId ?? selectedFipe?.FipeId;
        int? year = searchResult.DenatranData.YearModel;

        // The chosen id replaces ObvavoId before any module call, so every call below uses the
        // selected version.
        searchResult.ObvavoId = versionId;

        // Re-renders at once so ModulesRoot sees the new ObvavoId and versionSelected before the
        // slower calls finish.
        StateHasChanged();
        if (fipeId.HasValue)
        {
            try
            {
                searchResult.Recalls = await api.GetRecallsByPlate(searchResult.DenatranData.Plate);
                StateHasChanged();
            }
            catch { }

            try
            {
                // Uses the chosen version's FIPE entry when one was found, otherwise the first
                // entry.
                searchResult.FipeData = selectedFipe ?? searchResult.DenatranData.FipeDataCollection.FirstOrDefault();
                StateHasChanged();
            }
            catch { }


            try
            {
                searchResult.Ipva = await api.GetIpva(searchResult.DenatranData.Plate);
                StateHasChanged();
            }
            catch { }

            if (year.HasValue)
            {
                try
                {
                    TechnicalSpecsData data = new();
                    data.Groups = await api.GetTechnicalSpecs(searchResult.DenatranData.Plate);
                    if (data.Groups?.Count > 0)
                    {
                        searchResult.TechnicalSpecsData = data;
                    }
                    StateHasChanged();
                }
                catch { }
            }

            if (year.HasValue)
            {
                try
                {
                    BasicPackData data = new();
                    data.BasicPack = await api.GetBasicPackByVersionId(searchResult.ObvavoId.Value, year.Value);
                    if (data.BasicPack?.Count > 0)
                    {
                        searchResult.BasicPackData = data;
                    }
                    StateHasChanged();
                }
                catch { }
            }
        }
        if (fipeId.HasValue && fipeId > 0 && year.HasValue)
        {
            try
            {
                searchResult.HasAfter = await api.GetHasAftermarketParts(fipeId.Value, year.Value);
            }
            catch { }
        }
        if (searchResult.ObvavoId.HasValue && searchResult.ObvavoId > 0 && year.HasValue)
        {
            try
            {
                searchResult.HasGenuine = await api.GetHasGenuineParts(searchResult.ObvavoId.Value, year.Value);
            }
            catch { }
        }

        try
        {
            RevisionPlan data = new();
            // year.Value and ObvavoId.Value sit outside the null checks. A missing value throws, and
            // the catch leaves the revision plan as it was.
            data.Revisions = await api.GetRevisionPlans(searchResult.ObvavoId.Value, year.Value);

                if (data.Revisions?.Length > 0)
                {
                    searchResult.RevisionPlanData = data;
                }
            StateHasChanged();
        }
        catch { }

        try
        {
            searchResult.VehicleData = await api.GetVehicleData(searchResult.ObvavoId.Value);
            StateHasChanged();
        }
        catch { }

        // Year is written back last; the layout refresh and final render then show the updated
        // modules.
        searchResult.Year = year;
        Layout.Refresh();
        StateHasChanged();
    }

    private DataSlides Slides = new();
    /// <summary>
    /// Current search type, "plate" or "chassi". It is appended to the input's class list and
    /// chooses the placeholder text.
    /// </summary>
    private string inputJsMask = "plate";
    /// <summary>
    /// Base-relative form of the current URI: a URI made of the base followed by "history?x=1"
    /// yields "history?x=1", query included.
    /// </summary>
    public string CurrentPath()
    {
        return navigator.ToBaseRelativePath(navigator.Uri);
    }
    /// <summary>
    /// Matches one innermost pair of parentheses with at least one character inside. "()" never
    /// matches, and "(a(b))" loses only "(b)", because Replace makes a single pass.
    /// </summary>
    Regex yearRangeRemover = new Regex("\\([^()]+\\)");
    public bool IsTeltezoWeb;

    /// <summary>
    /// Picks one branch per render: the result modules when success is set and the page is neither
    /// Index nor History, otherwise the history module, otherwise the search bar and menu cards for
    /// the current platform. The version modal is emitted before any branch, so its reference
    /// capture and state survive branch changes. Sequence numbers are fixed per call site so the
    /// renderer can compare frames, and new calls need their own unused numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ModalSelectVersion>(0);
        builder.AddComponentParameter(1, "SelectdVersion", EventCallback.Factory.Create<int>(this, ChangeVersion));
        builder.AddComponentReferenceCapture(2, value => modalSelectVesion = (ModalSelectVersion)value);
        builder.CloseComponent();

        // Both values cascade to ModulesRoot's descendants: the search term as a string and the
        // result object. The selected page and version go as direct parameters.
        if (success && SearchStatus.CurrentPage != Page.Index && SearchStatus.CurrentPage != Page.History)
        {
            builder.OpenComponent<CascadingValue<string>>(3);
            builder.AddComponentParameter(4, "Value", searchTerm);
            builder.AddComponentParameter(5, "ChildContent", new RenderFragment(termBuilder =>
            {
                termBuilder.OpenComponent<CascadingValue<FullResult>>(6);
                termBuilder.AddComponentParameter(7, "Value", searchResult);
                termBuilder.AddComponentParameter(8, "ChildContent", new RenderFragment(resultBuilder =>
                {
                    resultBuilder.OpenComponent<ModulesRoot>(9);
                    resultBuilder.AddComponentParameter(10, "SelectionVersionId", versionSelected);
                    resultBuilder.AddComponentParameter(11, "SelectedPage", SearchStatus.CurrentPage);
                    resultBuilder.AddComponentReferenceCapture(12, value => modulesRoot = (ModulesRoot)value);
                    resultBuilder.CloseComponent();
                }));
                termBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        // The history module's ReResearch callback runs searchPlate with the stored term.
        if (SearchStatus.CurrentPage == Page.History)
        {
            builder.OpenComponent<Modules.History>(13);
            builder.AddComponentParameter(14, "ReResearch", EventCallback.Factory.Create<string>(this, searchPlate));
            builder.CloseComponent();
            return;
        }

        // Web search bar. The select drives the search type through changeSearchType, and the
        // input drives searchTerm through a binder.
        if (themeState.Platform == Platform.Web)
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "search-bar");
            builder.AddAttribute(17, "style", "background-color: #FF5601;padding-bottom: 30px");
            builder.AddAttribute(18, CssScope);
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, CssScope);
            builder.OpenElement(21, "select");
            builder.AddAttribute(22, "class", "select-search");
            builder.AddAttribute(23, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, changeSearchType));
            builder.AddAttribute(24, CssScope);
            builder.OpenElement(25, "option");
            builder.AddAttribute(26, "value", "plate");
            builder.AddAttribute(27, CssScope);
            builder.AddContent(28, "Placa");
            builder.CloseElement();
            builder.OpenElement(30, "option");
            builder.AddAttribute(31, "value", "chassi");
            builder.AddAttribute(32, CssScope);
            builder.AddContent(33, "Chassi");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(35, "input");
            builder.AddAttribute(36, "class", "input-search " + inputJsMask);
            builder.AddAttribute(37, "type", "text");
            builder.AddAttribute(38, "placeholder", inputJsMask == "plate" ? "Digite aqui a placa" : "Digite aqui o chassi");
            builder.AddAttribute(39, "value", BindConverter.FormatValue(searchTerm));
            // searchTerm updates on the input's change event, not on each keystroke.
            // SetUpdatesAttributeName marks value as the attribute this event updates, so the
            // renderer keeps the element's value in step.
            builder.AddAttribute(40, "onchange", EventCallback.Factory.CreateBinder(this, value => searchTerm = value, searchTerm));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(41, CssScope);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(43, "button");
            builder.AddAttribute(44, "class", "btn-search-web");
            builder.AddAttribute(45, "type", "button");
            // The button only runs executeSearch, which uses whatever term the last change event
            // stored.
            builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, executeSearch));
            builder.AddAttribute(47, CssScope);
            builder.AddContent(48, "PESQUISAR AGORA");
            builder.CloseElement();
            builder.CloseElement();
        }
        else if (themeState.Platform == Platform.Mobile)
        {
            // Mobile search bar, with the same controls and handlers as the web version plus a
            // caption, a different layout and different placeholder wording.
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "search-bar");
            builder.AddAttribute(51, CssScope);
            builder.AddMarkupContent(52, "<p style=\"color:white; text-align:center;font-size: 10px;font-weight: 300;\" b-y39drrva5x>Realize sua pesquisa pela placa ou chassi do veículo abaixo</p>");
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "content-search");
            builder.AddAttribute(55, CssScope);
            builder.OpenElement(56, "div");
            builder.AddAttribute(57, CssScope);
            builder.OpenElement(58, "select");
            builder.AddAttribute(59, "class", "select-search");
            builder.AddAttribute(60, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, changeSearchType));
            builder.AddAttribute(61, CssScope);
            builder.OpenElement(62, "option");
            builder.AddAttribute(63, "value", "plate");
            builder.AddAttribute(64, CssScope);
            builder.AddContent(65, "Placa");
            builder.CloseElement();
            builder.OpenElement(67, "option");
            builder.AddAttribute(68, "value", "chassi");
            builder.AddAttribute(69, CssScope);
            builder.AddContent(70, "Chassi");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(72, "input");
            builder.AddAttribute(73, "class", "input-search " + inputJsMask);
            builder.AddAttribute(74, "type", "text");
            builder.AddAttribute(75, "placeholder", inputJsMask == "plate" ? "Digite aqui sua placa" : "Digite aqui seu chassi");
            builder.AddAttribute(76, "value", BindConverter.FormatValue(searchTerm));
            builder.AddAttribute(77, "onchange", EventCallback.Factory.CreateBinder(this, value => searchTerm = value, searchTerm));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(78, CssScope);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "style", "display: flex;");
            builder.AddAttribute(82, CssScope);
            builder.OpenElement(83, "button");
            builder.AddAttribute(84, "class", "btn-search");
            builder.AddAttribute(85, "type", "button");
            builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, executeSearch));
            builder.AddAttribute(87, CssScope);
            builder.AddContent(88, "Pesquisar Agora");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Web menu cards. This branch returns at its end, so the mobile block below is never added
        // on web. A platform that is neither Web nor Mobile renders only the version modal.
        if (themeState.Platform == Platform.Web)
        {
            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "style", "display: flex;justify-content: center;width: 100vw;background: white;overflow: auto;");
            builder.AddAttribute(91, CssScope);
            builder.OpenElement(92, "div");
            builder.AddAttribute(93, "class", "body-web");
            builder.AddAttribute(94, "style", "padding: 21px;");
            builder.AddAttribute(95, CssScope);
            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "style", "display: flex;justify-content: space-between;margin: 20px 100px 15px 100px;");
            builder.AddAttribute(98, CssScope);

            builder.OpenElement(99, "div");
            builder.AddAttribute(100, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, History));
            builder.AddAttribute(101, "class", "card-user");
            builder.AddAttribute(102, CssScope);
            builder.AddMarkupContent(103, "<span class=\"material-symbols-outlined icon-cards\" b-y39drrva5x>pace</span>");
            builder.AddMarkupContent(104, "<p class=\"card-user-description\" b-y39drrva5x>Histórico<br b-y39drrva5x> de Pesquisa</p>");
            builder.CloseElement();

            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Edit));
            builder.AddAttribute(108, "class", "card-user");
            builder.AddAttribute(109, CssScope);
            builder.AddMarkupContent(110, "<span class=\"material-symbols-outlined icon-cards\" b-y39drrva5x>person</span>");
            builder.AddMarkupContent(111, "<p class=\"card-user-description\" b-y39drrva5x>Meu<br b-y39drrva5x> Perfil</p>");
            builder.CloseElement();

            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToUpdates));
            builder.AddAttribute(115, "class", "card-user");
            builder.AddAttribute(116, "style", "margin-right:0 !important");
            builder.AddAttribute(117, CssScope);
            builder.AddMarkupContent(118, "<span class=\"material-symbols-outlined icon-cards\" b-y39drrva5x>notifications</span>");
            builder.AddMarkupContent(119, "<p class=\"card-user-description\" b-y39drrva5x>Notificações</p>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(121, "div");
            builder.AddAttribute(122, "class", "cards");
            builder.AddAttribute(123, "style", "display: grid;justify-content: center;");
            builder.AddAttribute(124, CssScope);
            builder.OpenElement(125, "div");
            builder.AddAttribute(126, "style", "display:flex");
            builder.AddAttribute(127, CssScope);

            builder.OpenElement(128, "div");
            builder.AddAttribute(129, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToHowItWorks));
            builder.AddAttribute(130, "class", "card top");
            builder.AddAttribute(131, "style", "background-color:#FFA723;margin-bottom: 8px;cursor:pointer;width: 285px;");
            builder.AddAttribute(132, CssScope);
            builder.OpenComponent<CardModulo>(133);
            builder.AddComponentParameter(134, "Icon", "directions_car");
            builder.AddComponentParameter(135, "Title", "MODELO DE CONSULTA");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(137, "div");
            builder.AddAttribute(138, "class", "card top");
            builder.AddAttribute(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Feedback));
            builder.AddAttribute(140, "style", "background-color:#FF5601;margin-bottom: 8px;cursor:pointer;width: 285px;");
            builder.AddAttribute(141, CssScope);
            builder.OpenComponent<CardModulo>(142);
            builder.AddComponentParameter(143, "Icon", "sms");
            builder.AddComponentParameter(144, "Title", "AVALIE O APP");
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // On web the feedback component receives only Close, with no FeedbackScore, so
            // SetScore and the rate modal are reached only from the mobile layout.
            if (showFeedback)
            {
                builder.OpenElement(145, "div");
                builder.AddAttribute(146, "class", "modal-web " + (showFeedback ? "display-visible-show" : ""));
                builder.AddAttribute(147, CssScope);
                builder.OpenComponent<UserData.Feedback>(148);
                builder.AddComponentParameter(149, "Close", EventCallback.Factory.Create(this, Feedback));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(150, "div");
            builder.AddAttribute(151, "style", "display:flex");
            builder.AddAttribute(152, CssScope);

            builder.OpenElement(153, "div");
            builder.AddAttribute(154, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToFaleConosco));
            builder.AddAttribute(155, "class", "card top");
            builder.AddAttribute(156, "style", "background-color:#FF5601;margin-bottom: 8px;cursor:pointer;width: 285px;");
            builder.AddAttribute(157, CssScope);
            builder.OpenComponent<CardModulo>(158);
            builder.AddComponentParameter(159, "Icon", "mark_email_unread");
            builder.AddComponentParameter(160, "Title", "FALE CONOSCO");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(162, "div");
            builder.AddAttribute(163, "class", "card top");
            builder.AddAttribute(164, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToProtect));
            builder.AddAttribute(165, "style", "background-color:#20308C;margin-bottom: 8px;cursor: pointer;width: 285px;");
            builder.AddAttribute(166, CssScope);
            builder.OpenComponent<CardModulo>(167);
            builder.AddComponentParameter(168, "Icon", "verified_user");
            builder.AddComponentParameter(169, "Title", "PROTEÇÃO DE DADOS");
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // Mobile menu: history, profile and notification tiles, then cards for how-it-works,
        // feedback, contact, data protection and social media.
        if (themeState.Platform == Platform.Mobile)
        {
            builder.OpenElement(170, "div");
            builder.AddAttribute(171, CssScope);
            builder.OpenElement(172, "div");
            builder.AddAttribute(173, "class", "body");
            builder.AddAttribute(174, CssScope);
            builder.OpenElement(175, "div");
            builder.AddAttribute(176, "style", "display: flex;justify-content: space-evenly;margin: 20px 0px 15px 0;");
            builder.AddAttribute(177, CssScope);

            builder.OpenElement(178, "div");
            builder.AddAttribute(179, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, History));
            builder.AddAttribute(180, "class", "card-mobile");
            builder.AddAttribute(181, CssScope);
            builder.AddMarkupContent(182, "<img style=\"width: 60px;margin-top: -5px;\" tabindex=\"-1\" disabled src=\"_content/BraroVo/images/home/history.png\" b-y39drrva5x>");
            builder.AddMarkupContent(183, "<p style=\"font-size: 14px;margin: 1px 0px;\" b-y39drrva5x>Histórico<br b-y39drrva5x> de Pesquisa</p>");
            builder.CloseElement();

            builder.OpenElement(185, "div");
            builder.AddAttribute(186, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Edit));
            builder.AddAttribute(187, "class", "card-mobile");
            builder.AddAttribute(188, CssScope);
            builder.AddMarkupContent(189, "<img style=\"width: 60px;margin-top: -5px;\" tabindex=\"-1\" disabled src=\"_content/BraroVo/images/home/user.png\" b-y39drrva5x>");
            builder.AddMarkupContent(190, "<p style=\"font-size: 14px; margin: 1px 0px;\" b-y39drrva5x>Meu<br b-y39drrva5x> Cadastro</p>");
            builder.CloseElement();

            builder.OpenElement(192, "div");
            builder.AddAttribute(193, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToUpdates));
            builder.AddAttribute(194, "class", "card-mobile");
            builder.AddAttribute(195, CssScope);
            builder.AddMarkupContent(196, "<img style=\"width: 60px;margin-top: -5px;\" tabindex=\"-1\" disabled src=\"_content/BraroVo/images/home/notification.png\" b-y39drrva5x>");
            builder.AddMarkupContent(197, "<p style=\"font-size: 12px;margin: 1px 0px;\" b-y39drrva5x>Notificações<br b-y39drrva5x> e Atualizações</p>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(199, "div");
            builder.AddAttribute(200, "class", "cards");
            builder.AddAttribute(201, CssScope);

            builder.OpenElement(202, "div");
            builder.AddAttribute(203, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToHowItWorksApp));
            builder.AddAttribute(204, "class", "card top");
            builder.AddAttribute(205, "style", "background-color: #ffa721; margin-bottom: 8px; color: #463c2d;");
            builder.AddAttribute(206, CssScope);
            builder.AddMarkupContent(207, "<div class=\"content-header-card\" b-y39drrva5x><img tabindex=\"-1\" disabled src=\"_content/BraroVo/images/home/car.png\" b-y39drrva5x>\r\n\r\n                            <div class=\"content-title-card\" b-y39drrva5x><h5 class=\"title-card\" b-y39drrva5x>Conheça nosso Modelo de Consulta</h5></div></div>");
            builder.CloseElement();

            builder.OpenElement(209, "div");
            builder.AddAttribute(210, "class", "card top");
            builder.AddAttribute(211, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Feedback));
            builder.AddAttribute(212, "style", "background-color:#ff5601;margin-bottom: 8px;");
            builder.AddAttribute(213, CssScope);
            builder.AddMarkupContent(214, "<div class=\"content-header-card\" b-y39drrva5x><img tabindex=\"-1\" disabled src=\"_content/BraroVo/images/home/chat.png\" b-y39drrva5x>\r\n\r\n                            <div class=\"content-title-card\" b-y39drrva5x><h5 class=\"title-card\" b-y39drrva5x>Avalie nosso Aplicativo</h5></div></div>");
            builder.CloseElement();

            if (showFeedback)
            {
                builder.OpenElement(215, "div");
                builder.AddAttribute(216, "class", "modal-web " + (showFeedback ? "display-visible-show" : ""));
                builder.AddAttribute(217, CssScope);
                builder.OpenComponent<UserData.Feedback>(218);
                // The score goes to SetScore, which can open the rate modal rendered just below.
                builder.AddComponentParameter(219, "FeedbackScore", EventCallback.Factory.Create<int>(this, SetScore));
                builder.AddComponentParameter(220, "Close", EventCallback.Factory.Create(this, Feedback));
                builder.CloseComponent();
                builder.CloseElement();
            }

            if (showModalRateExternal)
            {
                builder.OpenElement(221, "div");
                builder.AddAttribute(222, "class", "modal-web " + (showModalRateExternal ? "display-visible-show" : ""));
                builder.AddAttribute(223, CssScope);
                builder.OpenComponent<UserData.ModalRateExternal>(224);
                builder.AddComponentParameter(225, "Close", EventCallback.Factory.Create(this, CloseModalRate));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(226, "div");
            builder.AddAttribute(227, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToContactUs));
            builder.AddAttribute(228, "class", "card top");
            builder.AddAttribute(229, "style", "background-color:#ff5601;margin-bottom: 8px;");
            builder.AddAttribute(230, CssScope);
            builder.AddMarkupContent(231, "<div class=\"content-header-card\" b-y39drrva5x><img tabindex=\"-1\" disabled src=\"_content/BraroVo/images/home/user_phone.png\" b-y39drrva5x>\r\n\r\n                            <div class=\"content-title-card\" b-y39drrva5x><h5 class=\"title-card\" b-y39drrva5x>Fale Conosco</h5></div></div>");
            builder.CloseElement();

            builder.OpenElement(233, "div");
            builder.AddAttribute(234, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToHelpDesk));
            builder.AddAttribute(235, "class", "card top");
            builder.AddAttribute(236, "style", "background-color:#20308C;margin-bottom: 8px;cursor: pointer;");
            builder.AddAttribute(237, CssScope);
            builder.AddMarkupContent(238, "<div class=\"content-header-card\" b-y39drrva5x><img tabindex=\"-1\" disabled src=\"_content/BraroVo/images/home/user_security.png\" b-y39drrva5x>\r\n\r\n                            <div class=\"content-title-card\" b-y39drrva5x><h5 class=\"title-card\" b-y39drrva5x>Proteção de Dados</h5></div></div>");
            builder.CloseElement();

            builder.OpenElement(240, "div");
            builder.AddAttribute(241, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, followSocialMedia));
            builder.AddAttribute(242, "class", "card top");
            builder.AddAttribute(243, "style", "background-color:#ff5601;margin-bottom: 8px;cursor: pointer;");
            builder.AddAttribute(244, CssScope);
            builder.AddMarkupContent(245, "<div class=\"content-header-card\" b-y39drrva5x><img tabindex=\"-1\" disabled src=\"_content/BraroVo/images/home/users.png\" b-y39drrva5x>\r\n\r\n                            <div class=\"content-title-card\" b-y39drrva5x><h5 class=\"title-card\" b-y39drrva5x>Siga nossas Redes Sociais</h5></div></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
