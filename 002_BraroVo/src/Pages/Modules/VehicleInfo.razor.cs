/*
 * Renders a vehicle's registration sheet from the cascaded search result, picking a desktop layout
 * or a mobile card wrapped in BodyModules by the theme platform. Both layouts read DenatranData,
 * show an unavailable notice when it is null, and otherwise share the engine, body and recall
 * renderers. Each helper works inside its own region, so its sequence numbers restart at zero.
 * Clicking the recall banner flips openRecall, and the next render expands or collapses the recall
 * list.
 */
using System.Linq;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Models.ObvavoApi;
using BraroVo.Shared.Layout;

namespace BraroVo.Pages.Modules;

public class VehicleInfo : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute on every built element and written into each raw markup
    /// string, so the scoped CSS selectors for this component also match the hand-built markup.
    /// </summary>
    private const string ScopeId = "b-94ojbtb8em";
    private const string NotInformed = "Não informado";
    private const string UnavailableMarkup = "<div class=\"not-content\" b-94ojbtb8em><p b-94ojbtb8em>Informações indisponíveis para o veículo pesquisado.</p></div>";

    /// <summary>
    /// The length of searchTerm decides how the plate and chassis values are shown in RenderDesktop
    /// and RenderEngineFields.
    /// </summary>
    [CascadingParameter] public FullResult? searchResult { get; set; }
    [CascadingParameter] public string? searchTerm { get; set; }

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
        // Any platform other than Web or Mobile renders nothing.
        if (themeState.Platform == Platform.Web)
        {
            // The region gives RenderDesktop its own sequence space, so its numbers starting at 0
            // cannot collide with the mobile branch's 1 to 4.
            builder.OpenRegion(0);
            RenderDesktop(builder);
            builder.CloseRegion();
        }
        else if (themeState.Platform == Platform.Mobile)
        {
            builder.OpenComponent<BodyModules>(1);
            builder.AddComponentParameter(2, "Icon", "fact_check");
            builder.AddComponentParameter(3, "Title", "FICHA CADASTRAL");
            // Passing the method group as a RenderFragment makes BodyModules call
            // RenderMobileContent with its own builder when it renders its child content.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderMobileContent);
            builder.CloseComponent();
        }
    }

    private void RenderDesktop(RenderTreeBuilder builder)
    {
        var data = searchResult?.DenatranData;
        if (data == null)
        {
            builder.AddMarkupContent(0, UnavailableMarkup);
            return;
        }

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "style", "padding: 15px 63px 0 63px;");
        builder.AddAttribute(3, ScopeId);
        builder.AddMarkupContent(4, "<p style=\"font-size: large !important;color: #FF5601;font-weight: bolder;display: flex;justify-content: center;margin-bottom: 30px;\" b-94ojbtb8em>FICHA CADASTRAL</p>");

        // Keeps the first three characters and stars the rest to the plate's own length. For
        // example, "ABC1D23" becomes "ABC****"; a shorter or empty plate is kept as it is.
        string maskedPlate = data.Plate.Substring(0, Math.Min(3, data.Plate.Length)).PadRight(data.Plate.Length, '*');

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "style", "display: flex;justify-content: space-evenly;margin-bottom: 25px;flex-wrap: wrap;");
        builder.AddAttribute(7, ScopeId);

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, ScopeId);
        // A term of 8 characters or fewer shows the full plate, and exactly 17 shows the masked
        // plate. Lengths 9 to 16 and over 17 show an empty string, while the row still gets the
        // enabled class.
        RenderField(builder, 10, "Placa:", true,
            searchTerm.Length <= 8 ? data.Plate : searchTerm.Length == 17 ? maskedPlate : "");
        RenderEngineFields(builder, 11);
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, ScopeId);
        RenderBodyFields(builder, 14);
        builder.CloseElement();

        builder.CloseElement();

        // On desktop, the recall banner is placed inside the outer padded div, after the two field
        // columns.
        RenderRecalls(builder, 15, "margin: 0 59px 17px 60px;width: 71%;", "margin-top: 10px;margin-left: 20px;cursor:pointer");
        builder.CloseElement();
    }

    private void RenderMobileContent(RenderTreeBuilder builder)
    {
        var data = searchResult?.DenatranData;
        if (data == null)
        {
            builder.AddMarkupContent(0, UnavailableMarkup);
            return;
        }

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, ScopeId);
        RenderEngineFields(builder, 3);
        RenderBodyFields(builder, 4);
        RenderRecalls(builder, 5, null, "margin-top: 10px;margin-left: 20px;");
        builder.CloseElement();
    }

    private void RenderEngineFields(RenderTreeBuilder builder, int sequence)
    {
        var data = searchResult!.DenatranData!;

        // For a term longer than 8, the VIN is shown only when it exists and the term has at least
        // 17 characters; otherwise the integer 0 is shown. For example, a 10-character term shows
        // 0. Terms of 8 or fewer show the VIN or the "not informed" text.
        object vin = searchTerm.Length > 8
            ? (data.Vin != null && searchTerm.Length >= 17 ? (object)data.Vin : 0)
            : data.Vin ?? NotInformed;

        builder.OpenRegion(sequence);
        // hasValue only picks the row's CSS class. Here it tracks Vin, so a row showing 0 is still
        // greyed whenever Vin is null.
        RenderField(builder, 0, "Chassi:", data.Vin != null, vin);
        RenderField(builder, 1, "Número do motor:", data.EngineNumber != null, data.EngineNumber ?? NotInformed);
        // A null value is passed straight through, so the bold element renders empty while the row
        // is marked disabled.
        RenderField(builder, 2, "Número da Cx. Câmbio:", data.GearBoxNumber != null, data.GearBoxNumber);
        RenderField(builder, 3, "Cilindradas:", data.CubicCentimeters.HasValue, data.CubicCentimeters);
        RenderField(builder, 4, "Combustível:", data.Fuel != null, data.Fuel);
        RenderField(builder, 5, "Segmento:", data.Type != null, data.Type);
        RenderField(builder, 6, "Subsegmento:", data.Species != null, data.Species);
        builder.CloseRegion();
    }

    private void RenderBodyFields(RenderTreeBuilder builder, int sequence)
    {
        var data = searchResult!.DenatranData!;

        builder.OpenRegion(sequence);
        RenderField(builder, 0, "Carroceria:", data.Bodywork != null, data.Bodywork);
        RenderField(builder, 1, "Potência:", data.Power.HasValue, data.Power);
        RenderField(builder, 2, "Quantidade de Assentos:", data.SeatCount.HasValue, data.SeatCount);
        // The row is always enabled because IsNational is a plain bool that selects one of two
        // fixed words.
        RenderField(builder, 3, "Procedência:", true, data.IsNational ? "Nacional" : "Importado");
        RenderField(builder, 4, "Eixo Dianteiro:", data.AxisCount.HasValue, data.AxisCount);
        RenderField(builder, 5, "Eixo Traseiro:", data.BackAxisCount != null, data.BackAxisCount);
        RenderField(builder, 6, "Capacidade de Carga:", data.LoadCapacity.HasValue, data.LoadCapacity);
        RenderField(builder, 7, "Eixos Auxiliares:", data.AuxAxisCount != null, data.AuxAxisCount);
        builder.CloseRegion();
    }

    /// <summary>
    /// Emits one labelled row: a paragraph with the label and a dotted separator as raw markup,
    /// then the value in a bold element. The label goes in unencoded, so it must already be valid
    /// markup; every caller passes a fixed literal. The value goes through AddContent and is
    /// rendered as text.
    /// </summary>
    private static void RenderField(RenderTreeBuilder builder, int sequence, string label, bool hasValue, object? value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", hasValue ? "description" : "description-desable");
        builder.AddAttribute(2, ScopeId);
        builder.AddMarkupContent(3, $"<p {ScopeId}>{label}</p><div class=\"dotted\" {ScopeId}></div>");
        builder.OpenElement(4, "b");
        builder.AddAttribute(5, ScopeId);
        builder.AddContent(6, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void RenderRecalls(RenderTreeBuilder builder, int sequence, string? style, string titleStyle)
    {
        // Renders nothing when Recalls is null, when it is empty, or when its first entry is null.
        if (searchResult?.Recalls?.FirstOrDefault() == null)
        {
            return;
        }

        var recalls = searchResult.Recalls;

        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "recall-alert");
        if (style != null)
        {
            builder.AddAttribute(2, "style", style);
        }
        // The callback is bound to this component, so after showRecall runs Blazor re-renders it
        // with the toggled state.
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, showRecall));
        builder.AddAttribute(4, ScopeId);
        builder.AddMarkupContent(5, $"<span class=\"material-symbols-outlined\" {ScopeId}>warning</span> ");
        builder.OpenElement(6, "h3");
        builder.AddAttribute(7, "style", titleStyle);
        builder.AddAttribute(8, ScopeId);
        builder.AddContent(9, "AVISO DE RECALL (");
        builder.AddContent(10, recalls.Length);
        builder.AddContent(11, ")");
        builder.CloseElement();

        // When open, the banner shows an up arrow and the list of descriptions. When closed, it
        // shows only a down arrow.
        if (openRecall)
        {
            builder.AddMarkupContent(12, $"<div class=\"content-icon\" {ScopeId}><span class=\"material-symbols-outlined\" {ScopeId}>expand_less</span></div>");
            builder.OpenElement(13, "div");
            // This branch runs only when openRecall is true, so the class always resolves to "col
            // openRecall" here.
            builder.AddAttribute(14, "class", "col  " + (openRecall ? "openRecall" : "closeRecall"));
            builder.AddAttribute(15, ScopeId);
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col");
            builder.AddAttribute(18, ScopeId);
            // Separators go only between entries, found by comparing each item with the final one
            // by reference. For example, three recalls give two hr lines.
            var last = recalls.Last();
            foreach (var recall in recalls)
            {
                // Sequence numbers 19 to 22 repeat on every loop pass, which is the expected
                // pattern for content built in a loop.
                builder.OpenElement(19, "p");
                builder.AddAttribute(20, ScopeId);
                builder.AddContent(21, recall.Description);
                builder.CloseElement();
                if (!ReferenceEquals(recall, last))
                {
                    builder.AddMarkupContent(22, $"<hr {ScopeId}>");
                }
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(23, $"<div class=\"content-icon\" {ScopeId}><span class=\"material-symbols-outlined\" {ScopeId}>expand_more</span></div>");
        }

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns the value's text followed by the unit when that text is not blank, otherwise the
    /// fallback label. For example, (150, " cv") gives "150 cv", while null or "  " gives "Não
    /// Informado".
    /// </summary>
    string? ShowInfo(object? info, string? unit = null)
    {
        if (!string.IsNullOrWhiteSpace(info?.ToString()))
        {
            return info.ToString() + unit;
        }
        else
        {
            return "Não Informado";
        }
    }

    /// <summary>
    /// Starts false, so the recall list is collapsed on first render. The state lives per component
    /// instance and changes only through showRecall.
    /// </summary>
    private bool openRecall;
    void showRecall()
    {
        openRecall = !openRecall;
    }
}
