/*
 * Shows the FIPE price data of the cascaded search result, with the layout chosen by
 * themeState.Platform: a titled scrollable box on web, or the BodyModules wrapper with an icon and
 * title on mobile. Both layouts share RenderFipeDetails, which lists vehicle fields through
 * RenderDescription and then the latest six non-prediction price entries. When FipeData is null,
 * either layout shows NotAvailableMarkup instead. After a render in which data is present,
 * OnAfterRenderAsync passes those same six entries to JavaScriptWrapper.GenerateFipeChart once,
 * guarded by the rendered flag.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared.Layout;

namespace BraroVo.Pages.Modules;

public class Fipe : ComponentBase
{
    /// <summary>
    /// Added as a bare attribute to each element built here so the component's scoped CSS matches;
    /// the literal markup strings embed the same token by hand.
    /// </summary>
    private const string ScopeId = "b-c41qe87wq4";

    private const string NotAvailableMarkup =
        "<div class=\"not-content\" b-c41qe87wq4><p b-c41qe87wq4>Informações indisponíveis para o veículo pesquisado.</p></div>";

    /// <summary>
    /// Becomes true once the chart call has started, so later renders skip it; it stays false while
    /// FipeData is null, so the chart is drawn on the first render after data arrives.
    /// </summary>
    private bool rendered;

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
        // Platform values other than Web and Mobile match neither branch and render nothing.
        if (themeState.Platform == Platform.Web)
        {
            if (searchResult?.FipeData is not null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "style", "overflow-y: auto;");
                builder.AddAttribute(2, ScopeId);
                builder.AddMarkupContent(3, "<p style=\"font-size: large;color: #FF5601;font-weight: bolder;display: flex;justify-content: center;\" b-c41qe87wq4>TABELA FIPE</p>");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "style", "margin: 10px 70px;width:80%");
                builder.AddAttribute(6, ScopeId);
                RenderFipeDetails(builder, 7);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(8, NotAvailableMarkup);
            }
        }
        else if (themeState.Platform == Platform.Mobile)
        {
            builder.OpenComponent<BodyModules>(9);
            builder.AddComponentParameter(10, "Icon", "query_stats");
            builder.AddComponentParameter(11, "Title", "TABELA FIPE");
            // The fragment runs when BodyModules renders it and reads searchResult at that moment;
            // its sequence numbers belong to the content builder, not the outer one.
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
            {
                if (searchResult?.FipeData is not null)
                {
                    content.OpenElement(13, "div");
                    content.AddAttribute(14, ScopeId);
                    RenderFipeDetails(content, 15);
                    content.CloseElement();
                }
                else
                {
                    content.AddMarkupContent(16, NotAvailableMarkup);
                }
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Both callers check FipeData for null first, hence the null-forgiving access. The region
    /// starts a fresh sequence space at 0, so both layouts can call this at different outer
    /// sequence numbers.
    /// </summary>
    private void RenderFipeDetails(RenderTreeBuilder builder, int sequence)
    {
        var fipe = searchResult!.FipeData;

        builder.OpenRegion(sequence);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "content-table-fipe");
        builder.AddAttribute(2, ScopeId);
        RenderDescription(builder, 3, "Montadora:", fipe.MakerDescription);
        RenderDescription(builder, 4, "Modelo:", fipe.ModelDescription);
        RenderDescription(builder, 5, "Versão:", fipe.VersionDescription);
        RenderDescription(builder, 6, "Valor atual:", string.Format(Helper.Extensions.BrasilCulture, "{0:c2}", fipe.CurrentValue));
        // Custom numeric format that splits off the last digit: 1234567 becomes 123456-7, and 15
        // becomes 000001-5.
        RenderDescription(builder, 7, "Código FIPE:", fipe.FipeId.ToString("000000-0"));
        RenderDescription(builder, 8, "Combustível:", fipe.Fuel);
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, ScopeId);
        builder.AddMarkupContent(11, "<div class=\"content-subtitle\" b-c41qe87wq4><h6 b-c41qe87wq4>HISTÓRICO DE PREÇO FIPE</h6></div>\r\n                    <div id=\"chart\" b-c41qe87wq4></div>\r\n                    ");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "content-table-fipe");
        builder.AddAttribute(14, ScopeId);

        // Predictions are dropped and the last six remaining entries are kept in list order, so
        // ten real entries show entries 5 to 10; OnAfterRenderAsync applies the same filter, so
        // table and chart cover the same points.
        foreach (var price in fipe.PriceHistory.Where(_ => !_.IsPrediction).TakeLast(6).ToArray())
        {
            // Only the month is compared, so an entry from the current month of an earlier year is
            // also bold.
            var style = price.MonthUpdate == DateTime.Now.Month ? "font-weight:bold;" : "";

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "descirption-justify");
            builder.AddAttribute(17, ScopeId);

            builder.OpenElement(18, "p");
            builder.AddAttribute(19, "class", "description-date");
            builder.AddAttribute(20, "style", style);
            builder.AddAttribute(21, ScopeId);
            // D2 pads single-digit months, so 3 shows as 03.
            builder.AddContent(22, price.MonthUpdate.ToString("D2"));
            builder.AddContent(23, "/");
            builder.AddContent(24, price.YearUpdate);
            builder.CloseElement();

            builder.OpenElement(25, "p");
            builder.AddAttribute(26, "class", "description-date");
            builder.AddAttribute(27, "style", style);
            builder.AddAttribute(28, ScopeId);
            builder.AddContent(29, price.Value.ToString("c2"));
            builder.CloseElement();

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseRegion();
    }

    /// <summary>
    /// The region lets each call, at outer sequences 3 to 8, reuse 0 to 9 inside. The label is
    /// inserted as raw markup, while value goes through AddContent and is text-encoded; a null
    /// value leaves the bold element empty.
    /// </summary>
    private static void RenderDescription(RenderTreeBuilder builder, int sequence, string label, string? value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "descirption-justify");
        builder.AddAttribute(2, ScopeId);
        builder.AddMarkupContent(3, $"<p class=\"description-date\" {ScopeId}>{label}</p>");
        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", "description-date");
        builder.AddAttribute(6, ScopeId);
        builder.OpenElement(7, "b");
        builder.AddAttribute(8, ScopeId);
        builder.AddContent(9, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!rendered && searchResult?.FipeData is not null)
        {
            var history = searchResult.FipeData.PriceHistory.Where(_ => !_.IsPrediction).TakeLast(6).ToArray();

            // Labels use the same padded month/year text as the table rows.
            var categories = history.Select(_ => $"{_.MonthUpdate:D2}/{_.YearUpdate}");
            // Sets the chart's lower bound 100 below the lowest price, for example 45,320 becomes
            // 45,220; an empty history (no prices yet, or predictions only) draws an empty chart
            // from 0. The cast further down truncates fractional values.
            var minValue = history.Length > 0 ? history.Min(_ => _.Value) - 100 : 0;

            // Set before the await, so a render that finishes while the JavaScript call is pending
            // does not start a second chart.
            rendered = true;
            // Each price is cast to a nullable int, dropping any fraction; the boolean and the
            // second array are always passed as false and empty.
            await js.GenerateFipeChart(history.Select(x => ((int?)x.Value)).ToArray(), false,
                Array.Empty<int?>(), categories.ToArray(), (int)minValue);
        }
    }
}
