/*
 * Builds a printable list of chosen aftermarket parts, routed under /listadepecas with three path
 * segments and drawn inside RawLayout. The route segments fill the three parameters, but the parts
 * and the vehicle lookup result come from browser local storage. On the first render the component
 * reads both, re-renders with them, deletes the stored part list and asks the JavaScript wrapper
 * to print. The markup is a style block that lifts height and overflow limits, followed by a
 * vehicle header and a parts table. The header and table appear only once both values are present
 * and the list is non-empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ObvavoApi = BraroVo.Models.ObvavoApi;

namespace BraroVo.Shared
{
    /// <summary>
    /// The bool constraint means a segment other than true/false (case-insensitive) does not match
    /// this route. For example, /listadepecas/true/X/close prints without prices and then calls
    /// PrintAndClose.
    /// </summary>
    [Microsoft.AspNetCore.Components.Layout(typeof(BraroVo.Shared.Layout.RawLayout))]
    [Route("/listadepecas/{RemovePrices:bool}/{MakerDescription}/{ActionAfterPrint}")]
    public class PDFParts : ComponentBase
    {
        /// <summary>
        /// Both fields stay null through the first render and are filled only in
        /// OnAfterRenderAsync; while either is missing, only the style block is output.
        /// </summary>
        private List<ObvavoApi.AftermarketPart>? SelectedParts;
        private ObvavoApi.FullResult? SearchResult;
        [Parameter]
        public string MakerDescription { get; set; }
        [Parameter]
        public bool RemovePrices { get; set; }
        [Parameter]
        public string ActionAfterPrint { get; set; }

        [Inject]
        private Models.ApplicationInfo info { get; set; }
        [Inject]
        private Models.Themes.ThemeState themeState { get; set; }
        [Inject]
        private Models.GoogleAnalytics.IFirebaseAnalyticsService firebase { get; set; }
        [Inject]
        private ILocalStorageService localStorage { get; set; }
        [Inject]
        private NavigationManager navigator { get; set; }
        [Inject]
        private Services.CepApiService cep { get; set; }
        [Inject]
        private Helper.JavaScriptWrapper js { get; set; }
        [Inject]
        private Services.ObvavoApiService api { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Emitted on every render, ahead of the data check, so the overrides apply even when
            // no table is drawn. They unset height limits and overflow on all divs and on the
            // page, so content is not cut to a scroll area.
            builder.AddMarkupContent(0,
                "<style>\n" +
                "    div {\n" +
                "        height: unset !important;\n" +
                "        max-height: unset !important;\n" +
                "        min-height: unset !important;\n" +
                "        overflow: unset !important;\n" +
                "    }\n\n" +
                "    html, body {\n" +
                "        overflow: unset !important;\n" +
                "    }\n" +
                "</style>");

            if (SearchResult is not null)
            {
                // Null and empty lists both fail this test, so an empty selection renders no
                // header or table.
                if (SelectedParts?.Any() == true)
                {
                    builder.OpenElement(1, "div");
                    builder.OpenElement(2, "div");
                    builder.AddAttribute(3, "class", "header-list-selecteds");
                    builder.AddAttribute(4, "style", "border-radius: 12px 12px 0  0 !important;");
                    builder.OpenElement(5, "div");
                    builder.AddAttribute(6, "class", "content-icon-shared");
                    builder.AddMarkupContent(7, "<div style=\"display:flex; justify-content:center\"><img style=\"width: 250px;\" src=\"_content/BraroVo/images/logos/TelteZo_Logo-Gradiente.png\"></div>");
                    builder.OpenElement(8, "div");
                    builder.AddAttribute(9, "style", "margin-left: 9px;");

                    builder.OpenElement(10, "p");
                    builder.AddAttribute(11, "class", "description-vehicle-summary");
                    builder.AddContent(12, "Placa: ");
                    builder.OpenElement(13, "b");
                    // The version line joins DenatranModel and DenatranVersion with one space. The
                    // year line shows the manufacture year, then a slash, then the model year.
                    builder.AddContent(14, SearchResult.DenatranData.Plate);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(15, "p");
                    builder.AddAttribute(16, "class", "description-vehicle-summary");
                    builder.AddContent(17, "Marca: ");
                    builder.OpenElement(18, "b");
                    builder.AddContent(19, SearchResult.DenatranData.Maker);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(20, "p");
                    builder.AddAttribute(21, "class", "description-vehicle-summary");
                    builder.AddContent(22, "Versão:  ");
                    builder.OpenElement(23, "b");
                    builder.AddContent(24, SearchResult.DenatranModel);
                    builder.AddContent(25, " ");
                    builder.AddContent(26, SearchResult.DenatranVersion);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(27, "p");
                    builder.AddAttribute(28, "class", "description-vehicle-summary");
                    builder.AddContent(29, "Ano: ");
                    builder.OpenElement(30, "b");
                    builder.AddContent(31, SearchResult.DenatranData.YearFab);
                    builder.AddContent(32, "/");
                    builder.AddContent(33, SearchResult.DenatranData.YearModel);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(34, "table");
                    builder.AddAttribute(35, "class", "table-selecionados table-striped page-break");
                    builder.OpenElement(36, "thead");
                    builder.OpenElement(37, "tr");
                    builder.AddMarkupContent(38, "<th>Marca</th><th>Descrição</th><th>PartNumber/Código</th>");
                    // The price header and the price cell below use the same RemovePrices test,
                    // which keeps header and row columns aligned.
                    if (!RemovePrices)
                    {
                        builder.AddMarkupContent(39, "<th>Preço</th>");
                    }
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(40, "tbody");
                    // Each row reuses sequence numbers 41–49; that is expected in a loop, since a
                    // sequence number identifies a position in code, not an item.
                    foreach (var item in SelectedParts)
                    {
                        builder.OpenElement(41, "tr");
                        builder.OpenElement(42, "td");
                        builder.AddContent(43, item.Maker);
                        builder.CloseElement();
                        builder.OpenElement(44, "td");
                        builder.AddContent(45, item.Description);
                        builder.CloseElement();
                        builder.OpenElement(46, "td");
                        builder.AddContent(47, item.PartNumber);
                        builder.CloseElement();
                        if (!RemovePrices)
                        {
                            builder.OpenElement(48, "td");
                            builder.AddContent(49, getPrice(item));
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                    // Closes, in order, tbody, table and the divs opened at sequences 5, 2 and 1.
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
        }

        /// <summary>
        /// Runs once, on first render. Both storage reads finish before StateHasChanged, so the
        /// next render has data. Only ListAftermarketPart is removed afterwards, so SearchResult
        /// stays stored, and a reload finds no list and draws no table unless the list is written
        /// again. ActionAfterPrint is matched exactly and case-sensitively: "close" gives
        /// PrintAndClose, "back" gives PrintAndBack, and any other value, e.g. "Close", gives plain
        /// Print.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                SelectedParts = await localStorage.GetItemAsync<List<ObvavoApi.AftermarketPart>>("ListAftermarketPart");

                SearchResult = await localStorage.GetItemAsync<ObvavoApi.FullResult>("SearchResult");

                StateHasChanged();

                await localStorage.RemoveItemAsync("ListAftermarketPart");
                if (ActionAfterPrint == "close")
                {
                    await js.PrintAndClose();
                }
                else
                {
                    if (ActionAfterPrint == "back")
                    {
                        await js.PrintAndBack();
                    }
                    else
                    {
                        await js.Print();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the price as a two-decimal currency string in the culture held by
        /// Helper.Extensions.BrasilCulture. A price of zero or below, e.g. 0, returns "N/D"
        /// instead.
        /// </summary>
        string getPrice(ObvavoApi.AftermarketPart item)
        {
            if (item.Price > 0)
            {
                return string.Format(Helper.Extensions.BrasilCulture, "{0:c2}", item.Price);
            }
            return "N/D";
        }
    }
}
