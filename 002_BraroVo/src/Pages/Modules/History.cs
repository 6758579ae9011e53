/*
 * Renders the signed-in user's plate search history as cards, each with a button to search the
 * plate again and, when a matching budget has parts, a button to open the saved parts list. On
 * initialization it loads the requests, then for each request finds the budget for that plate
 * created closest to the request date and records whether that budget's last open revision has
 * parts. The card list is only drawn once every request has an entry in hasParts. Both buttons
 * hand the plate to the parent through ReResearch, and the parts button then switches the shared
 * SearchStatus to the parts page before refreshing the layout.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Models;
using BraroVo.Models.BudgetingModels;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Layout;

namespace BraroVo.Pages.Modules;

public class History : ComponentBase
{
    /// <summary>
    /// Added as an attribute to each generated element so the component's scoped CSS matches; the
    /// markup literal in the empty-state branch repeats the same value inline.
    /// </summary>
    private const string CssScope = "b-5e5k07dnlj";

    [Inject] private ObvavoApiService obvavoService { get; set; } = null!;
    
    [Inject] private ApplicationInfo info { get; set; } = null!;
    
    [Inject] private ThemeState themeState { get; set; } = null!;
    
    [Inject] private IFirebaseAnalyticsService firebase { get; set; } = null!;
    
    [Inject] private ILocalStorageService localStorage { get; set; } = null!;

    [Inject] private NavigationManager navigator { get; set; } = null!;

    [Inject] private CepApiService cep { get; set; } = null!;

    [Inject] private Helper.JavaScriptWrapper js { get; set; } = null!;
    
    [Inject] private ObvavoApiService api { get; set; } = null!;
    
    private User user = new User();
    
    /// <summary>
    /// Gets one entry per request during initialization, so its count reaching the request count
    /// marks loading as finished.
    /// </summary>
    private Dictionary<Request, bool> hasParts = new Dictionary<Request, bool>();
    
    /// <summary>
    /// Holds only requests whose matched budget has at least one revision.
    /// </summary>
    private Dictionary<Request, Budget> requestBudgets = new Dictionary<Request, Budget>();

    [CascadingParameter] public SearchStatus SearchStatus { get; set; } = null!;

    [CascadingParameter] public MainLayout Layout { get; set; } = null!;

    [CascadingParameter] public PlateData result { get; set; } = null!;
    
    [Parameter] public EventCallback<string> ReResearch { get; set; }

    [CascadingParameter] public Popup popup { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        bool isMobile = themeState.Platform == Platform.Mobile;
        // Nothing is rendered unless the platform is Web or Mobile.
        if (themeState.Platform != Platform.Web && !isMobile)
        {
            return;
        }

        builder.OpenComponent<BodyPages>(0);
        builder.AddComponentParameter(1, "ButtonBack", false);
        // Only non-mobile layouts get the fixed size and centering.
        if (!isMobile)
        {
            builder.AddComponentParameter(2, "Style", "width: 70vw;overflow: hidden;height: 80vh;");
            builder.AddComponentParameter(3, "Align", "display: flex;justify-content: center;");
        }
        builder.AddComponentParameter(4, "Title", "HISTÓRICO DE CONSULTAS");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => BuildHistory(content, isMobile)));
        builder.CloseComponent();
    }

    private void BuildHistory(RenderTreeBuilder builder, bool isMobile)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "margin: 0px 20px; overflow-y: auto;max-height: 100vh; padding-bottom: 80px");
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "style", "margin-bottom: 240px;");
        builder.AddAttribute(5, CssScope);
        // While OnInitializedAsync is still awaiting, hasParts is only partly filled, so the
        // empty-state message shows until every request has been checked.
        if (user?.Requests != null && user.Requests.Any() && hasParts.Count == user.Requests.Count)
        {
            foreach (var request in user.Requests)
            {
                // Null when no budget with revisions was matched, which also hides the nickname
                // row below.
                Budget? budget = requestBudgets.ContainsKey(request) ? requestBudgets[request] : null;

                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "request-web");
                builder.AddAttribute(8, CssScope);

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, CssScope);
                if (!string.IsNullOrWhiteSpace(budget?.Observations))
                {
                    AddDescription(builder, 11, "Apelido:", budget!.Observations);
                }
                AddDescription(builder, 12, "Data:", request.Date);
                AddDescription(builder, 13, "Placa:", request.SearchParam.ToUpper());
                AddDescription(builder, 14, "Veículo:", request.Result);
                builder.CloseElement();

                builder.OpenElement(15, "div");
                builder.AddAttribute(16, CssScope);
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, CssScope);
                builder.OpenElement(19, "button");
                builder.AddAttribute(20, "style", isMobile
                    ? "background-color: #FF5601;margin-bottom:10px; width: auto !important"
                    : "background-color: #FF5601;margin-bottom:10px;");
                // A C# foreach gives each iteration its own variable, so each button's lambda
                // keeps its own request.
                builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => reResearch(request.SearchParam)));
                builder.AddAttribute(22, CssScope);
                builder.AddContent(23, "Reconsultar Placa");
                builder.CloseElement();
                builder.CloseElement();
                // Initialization adds an entry here for every request, so the indexer finds the
                // key.
                if (hasParts[request])
                {
                    builder.OpenElement(24, "div");
                    builder.AddAttribute(25, CssScope);
                    builder.OpenElement(26, "button");
                    builder.AddAttribute(27, "style", isMobile
                        ? "background-color: #FFA723;width: 100% !important"
                        : "background-color: #FFA723;");
                    builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowParts(request.SearchParam.ToUpper())));
                    builder.AddAttribute(29, CssScope);
                    builder.AddContent(30, "Ver Lista Salva");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
            }
        }
        else
        {
            builder.AddMarkupContent(31, "<div class=\"not-content\" b-5e5k07dnlj><p b-5e5k07dnlj>Você ainda não possui consultas no TelteZo. Que tal começar agora?</p></div>");
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// OpenRegion gives the inner sequence numbers 0–7 their own space, so callers can pass
    /// distinct numbers (11–14) without clashing.
    /// </summary>
    private static void AddDescription(RenderTreeBuilder builder, int sequence, string label, object? value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "description");
        builder.AddAttribute(2, CssScope);
        builder.AddMarkupContent(3, $"<p {CssScope}>{label}</p>");
        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", "description-item");
        builder.AddAttribute(6, CssScope);
        // The value is rendered through its ToString, so a date uses its default format.
        builder.AddContent(7, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        // The loading overlay stays up until every request has been checked.
        await js.ShowLoading();
        this.user = await obvavoService.GetRequests();

        foreach (var request in this.user.Requests)
        {
            hasParts.Add(request, false);
            // Fetches the whole budget list (page 0, size Int32.MaxValue) once per request, sorts
            // by distance in ticks from the request date, and keeps the first budget whose plate
            // equals the upper-cased search term; e.g. matching budgets 2 and 10 days away give
            // the 2-day one.
            Budget? budget = (await api.GetListBudget(0, Int32.MaxValue)).OrderBy(b=> Math.Abs((b.CreationDate - request.Date).Ticks)).FirstOrDefault(b => b.Plate == request.SearchParam.ToUpper());
            if (budget != null && budget.Revisions != null && budget.Revisions.Any())
            {
                requestBudgets.Add(request, budget);
                var revision = await api.GetLastRevisionOpen(budget.Id);
                if (revision?.RevisionParts != null && revision.RevisionParts.Any())
                {
                    // Only an open revision with at least one part enables the saved-list button.
                    hasParts[request] = true;
                }
            }
        }
        await js.HideLoading();
        // Triggers the re-render that draws the cards with the completed data.
        StateHasChanged();
    }

    /// <summary>
    /// Passes the plate to the parent, then refreshes the layout so the new search shows.
    /// </summary>
    private async Task reResearch(string SearchParam)
    {
        await ReResearch.InvokeAsync(SearchParam);
        Layout.Refresh();
    }

    /// <summary>
    /// Sets the page to Index whatever page is passed, then refreshes the layout and re-applies
    /// input masks.
    /// </summary>
    private async Task selectModule(Models.Page selectedPage)
    {
        SearchStatus.CurrentPage = Models.Page.Index;
        Layout.Refresh();
        await js.UpdateMasks();
    }

    private async Task ShowParts(string plate)
    {
        // Unlike initialization, takes the first budget with this plate rather than the one
        // closest by date.
        Budget? budget = (await api.GetListBudget(0, Int32.MaxValue)).FirstOrDefault(b => b.Plate == plate);
        if (budget != null && budget.Revisions != null && budget.Revisions.Any())
        {
            var revision = await api.GetLastRevisionOpen(budget.Id);
            if (revision?.RevisionParts != null && revision.RevisionParts.Any())
            {
                foreach (var revisionsPart in revision.RevisionParts)
                {
                    // The part descriptions are only written to the console.
                    Console.WriteLine(revisionsPart.Description);
                }
            }
        }
        
        // The plate is searched again first, then the page is switched to Parts with the list
        // open, and the layout refresh shows it.
        await ReResearch.InvokeAsync(plate);
        SearchStatus.CurrentPage = Models.Page.Parts;
        SearchStatus.OpenListParts = true;
        Layout.Refresh();
    }
}
