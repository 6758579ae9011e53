/*
 * Renders a vehicle's revision plan as a list of expandable cards, with one layout for the Web
 * platform and another wrapped in a BodyModules panel for Mobile. The data comes from the cascaded
 * searchResult: OnAfterRenderAsync copies its revisions once, sorted by kilometers, into Revisions
 * and asks for another render, so until then both layouts show an "information unavailable"
 * message. Each card shows mileage, optional months, price with installment text, duration, and
 * the lists of changed parts and inspections. Clicking a card calls flipState, which toggles that
 * revision in openRevisions, and that set drives the card's closed class, its plus or minimize
 * icon and whether the counts are shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Services;
using Blazored.LocalStorage;
using BraroVo.Shared.Layout;
using System.Linq;

namespace BraroVo.Pages.Modules
{
    /// <summary>
    /// BuildRenderTree is overridden directly, so all markup is emitted through RenderTreeBuilder
    /// calls. The integer in each call is a sequence number the renderer uses to match frames
    /// between renders; each call site keeps a fixed number, and loop iterations reuse the same
    /// numbers. Any new call needs a number not already used in the same builder.
    /// </summary>
    public class RevisionPlan : ComponentBase
    {
        /// <summary>
        /// Revisions whose cards are currently expanded. The default comparer means membership
        /// follows Revision's own Equals and GetHashCode. Nothing in this class clears the set, so
        /// expanded state survives every re-render.
        /// </summary>
        HashSet<Revision> openRevisions = new HashSet<Revision>();

        /// <summary>
        /// Filled by an ancestor cascading value matched by the FullResult type. It may be null or
        /// lack RevisionPlanData, which OnAfterRenderAsync guards against with null-conditional
        /// access. Neither render path reads it directly.
        /// </summary>
        [CascadingParameter] public FullResult searchResult { get; set; }

        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ThemeState themeState { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private NavigationManager navigator { get; set; }
        [Inject] private CepApiService cep { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }
        [Inject] private ObvavoApiService api { get; set; }

        /// <summary>
        /// Sorted copy of the plan's revisions that both layouts iterate. It stays null until
        /// OnAfterRenderAsync finds data.
        /// </summary>
        Revision[] Revisions;
        /// <summary>
        /// One-way latch. It is set when Revisions is filled, and while it is false both layouts
        /// show the unavailable message. Once it is true, OnAfterRenderAsync no longer reads
        /// searchResult, so a later search result does not replace the list.
        /// </summary>
        private bool rendered = false;
        private string icon;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The Web branch ends with its own return, so only one of the two layouts is emitted
            // per render.
            if (themeState.Platform == Platform.Web) // if is web page
            {
                // Here a null array and an empty array both lead to the unavailable message, as
                // does any render before data has been loaded.
                if (rendered is false || Revisions == null || Revisions.Any() is false)
                {
                    builder.AddMarkupContent(0, "<div class=\"not-content\" style=\"justify-content: center;height: 57px;margin: 54px 15px;\"><p>Informações indisponíveis para o veículo pesquisado.</p></div>");
                    return;
                }

                builder.AddMarkupContent(0, "<p style=\"font-size: large;color: #FF5601;font-weight: bolder;display: flex;justify-content: center;\">PLANO DE REVISÃO</p>\r\n        ");
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "row mt-2");
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "col");
                builder.OpenElement(5, "ul");
                builder.AddAttribute(6, "class", "list-group list-group-flush");
                builder.AddAttribute(7, "style", "display: flex;flex-wrap: wrap;justify-content: space-evenly;padding-bottom: 25px;max-height: calc(100vh - 245px);overflow-y: auto;");

                // Each revision becomes one li card. The list opened at 50 to 56 scrolls
                // vertically, capped at the viewport height minus 245px.
                foreach (Revision item in Revisions)
                {
                    builder.OpenElement(8, "li");
                    builder.AddAttribute(9, "class", "list-group-item-web-revision");
                    builder.OpenElement(10, "div");
                    // C# foreach gives each iteration its own item, so every card's handler
                    // toggles its own revision. Because the callback is created with this as
                    // receiver, the component re-renders after flipState returns, and that is how
                    // a click changes the card.
                    builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => flipState(item)));
                    // The revision-plan-block-closed class is present only while the revision is
                    // absent from openRevisions.
                    builder.AddAttribute(12, "class", $"row revision-plan-block {(openRevisions.Contains(item) ? "" : "revision-plan-block-closed")}");

                    builder.OpenElement(13, "div");
                    builder.AddAttribute(14, "class", "card-subtitle");
                    builder.OpenElement(15, "h6");
                    builder.AddAttribute(16, "class", "mb-2 text-muted");
                    builder.AddMarkupContent(17, "\r\n                                        Revisão dos ");
                    // Uses the n0 format with BrasilCulture, so kilometers show group separators
                    // and no decimal places.
                    builder.AddContent(18, string.Format(Helper.Extensions.BrasilCulture, "{0:n0}", item.Kilometers));
                    builder.AddContent(19, "Km ");
                    builder.OpenElement(20, "span");
                    builder.AddAttribute(21, "class", "description-months");
                    // The months note appears only for a positive value, for example " (ou 12
                    // meses)" when Months is 12. For zero or less the span stays empty.
                    builder.AddContent(22, item.Months > 0 ? $" (ou {item.Months} meses)" : "");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(23, "\r\n                                    ");
                    builder.OpenElement(24, "div");
                    builder.AddAttribute(25, "class", "content-icon");
                    builder.OpenElement(26, "span");
                    builder.AddAttribute(27, "style", "display: flex;justify-content: center;");
                    builder.AddAttribute(28, "class", $"material-symbols-outlined {(openRevisions.Contains(item) ? "icon-minimize" : "icon-plus")}");
                    // Material Symbols ligature names, so the text itself selects the glyph: "add"
                    // while closed and "minimize" while open.
                    builder.AddContent(29, openRevisions.Contains(item) ? "minimize" : "add");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(30, "\r\n                                ");

                    builder.OpenElement(31, "div");
                    builder.AddAttribute(32, "class", "col");
                    bool showSimpleBillets = false;
                    bool isDividedPayments = false;/* default */
                    // Installment text needs both a positive PartialPrice and more than one
                    // parcel. A single parcel or a zero partial price leaves isDividedPayments
                    // false, and only the full price is shown.
                    if (item.PartialPrice > 0 && item.Parcels > 1)
                    {
                        isDividedPayments = true;
                        // Only divisibility is tested, and Parcels plays no part. For example,
                        // FullPrice 600 with PartialPrice 200 gives remainder 0, so the text is
                        // "sem juros", while 650 with 200 gives 50, so it is "com juros". A null
                        // FullPrice makes the remainder null, which compares unequal to 0.
                        showSimpleBillets = (item.FullPrice % item.PartialPrice) == 0;
                    }

                    builder.OpenElement(33, "p");
                    builder.AddAttribute(34, "class", "card-text");
                    builder.AddAttribute(35, "style", "margin: 0; margin-top: 12px;");
                    builder.AddMarkupContent(36, "\r\n                                        Valor desta revisão:\r\n");
                    // FullPrice is nullable. Zero shows "GRATUITA!", null shows "Indisponível",
                    // and any other value is formatted as currency. A null never equals 0, so the
                    // first two tests cannot overlap.
                    if (item.FullPrice == 0)
                        builder.AddMarkupContent(37, "<b>GRATUITA!</b>");
                    else if (item.FullPrice == null)
                        builder.AddMarkupContent(38, "<b>Indisponível</b>");
                    else
                    {
                        builder.OpenElement(39, "b");
                        builder.AddContent(40, string.Format(Helper.Extensions.BrasilCulture, "{0:c2}", item.FullPrice));
                        builder.AddContent(41, " ");
                        // The format is the full price, then "ou", the partial price, the parcel
                        // count and the interest wording. For example, 600 in 3 parcels of 200
                        // appends "ou" followed by the formatted 200, "em 3 vezes sem juros".
                        builder.AddContent(42, !isDividedPayments ? "" : $"ou {string.Format(Helper.Extensions.BrasilCulture, "{0:c2}", item.PartialPrice)} em {item.Parcels} vezes {(showSimpleBillets ? "sem juros" : "com juros")}");
                        builder.CloseElement();
                    }
                    builder.CloseElement();

                    // The duration paragraph is left out entirely when DurationMinutes is zero or
                    // negative.
                    if (item.DurationMinutes > 0)
                    {
                        builder.OpenElement(43, "p");
                        builder.AddAttribute(44, "class", "card-text");
                        builder.AddMarkupContent(45, "\r\n                                            Duração: ");
                        builder.OpenElement(46, "b");
                        // For example, 90 minutes becomes TimeSpan 1:30 and prints "01:30".
                        builder.AddContent(47, TimeSpan.FromMinutes(item.DurationMinutes).ToString(@"hh\:mm"));
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.AddMarkupContent(48, "\r\n                                ");

                    builder.OpenElement(49, "div");
                    builder.AddAttribute(50, "class", "col");
                    builder.OpenElement(51, "p");
                    builder.AddAttribute(52, "class", "card-text");
                    builder.AddMarkupContent(53, "\r\n                                        Peças trocadas: ");
                    builder.OpenElement(54, "b");
                    // The count is shown only while the card is closed. When the card is open the
                    // bold element is empty, because the full list below is meant to be read
                    // instead.
                    builder.AddContent(55, openRevisions.Contains(item) ? "" : item.ChangedParts.Count.ToString());
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(56, "\r\n                                    ");
                    builder.OpenElement(57, "ul");
                    builder.AddAttribute(58, "class", "content-exchanged-parts");
                    // Both lists are emitted whether the card is open or closed. Only the card's
                    // class changes, so hiding the lists depends on the stylesheet.
                    foreach (var changedPart in item.ChangedParts)
                    {
                        builder.OpenElement(59, "li");
                        builder.AddContent(60, changedPart.Description);
                        builder.AddContent(61, " ");
                        // A quantity of one or less shows no multiplier. An Amount of 3 appends
                        // "(x 3)".
                        builder.AddContent(62, changedPart.Amount <= 1 ? "" : $"(x {changedPart.Amount})");
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(63, "\r\n                                ");

                    builder.OpenElement(64, "div");
                    builder.AddAttribute(65, "class", "col");
                    builder.OpenElement(66, "p");
                    builder.AddAttribute(67, "class", "card-text");
                    builder.AddMarkupContent(68, "\r\n                                        Itens inspecionados: ");
                    builder.OpenElement(69, "b");
                    builder.AddContent(70, openRevisions.Contains(item) ? "" : item.Inspections.Count.ToString());
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(71, "\r\n                                    ");
                    builder.OpenElement(72, "ul");
                    builder.AddAttribute(73, "class", "content-exchanged-parts");
                    foreach (var inspection in item.Inspections)
                    {
                        builder.OpenElement(74, "li");
                        builder.AddContent(75, inspection.Description);
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }

                // These calls close the ul, the col div and the row div, in reverse order of their
                // opening at 50 to 54. Opens and closes must stay balanced or the builder's frame
                // tree is malformed.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                return;
            } // is web page

            // Platforms other than Web and Mobile render nothing at all.
            if (themeState.Platform == Platform.Mobile)
            {
                // On Mobile the list is handed to BodyModules as its ChildContent, with the "rule"
                // icon name and the section title as parameters.
                builder.OpenComponent<BodyModules>(76);
                builder.AddComponentParameter(77, "Icon", "rule");
                builder.AddComponentParameter(78, "Title", "PLANO DE REVISÃO");
                // This fragment runs when BodyModules renders its child content. It reads
                // Revisions, rendered and openRevisions at that moment, using its own builder,
                // content.
                builder.AddAttribute(79, "ChildContent", (RenderFragment)(content =>
                {
                    // Unlike the Web check, this one does not test for an empty array. With zero
                    // revisions the loop emits nothing, and an empty list appears instead of the
                    // message.
                    if (rendered is false || Revisions == null)
                    {
                        content.AddMarkupContent(0, "<div class=\"not-content\"><p>Informações indisponíveis para o veículo pesquisado.</p></div>");
                        return;
                    }

                    content.OpenElement(80, "div");
                    content.AddAttribute(81, "class", "row mt-2");
                    content.OpenElement(82, "div");
                    content.AddAttribute(83, "class", "col");
                    content.OpenElement(84, "ul");
                    content.AddAttribute(85, "class", "list-group list-group-flush");

                    // The markup mirrors the Web card, but uses the list-group-item class and its
                    // own sequence numbers 86 to 153. A change made to one layout must be repeated
                    // in the other.
                    foreach (Revision item in Revisions)
                    {
                        content.OpenElement(86, "li");
                        content.AddAttribute(87, "class", "list-group-item");
                        content.OpenElement(88, "div");
                        content.AddAttribute(89, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => flipState(item)));
                        content.AddAttribute(90, "class", $"row revision-plan-block {(openRevisions.Contains(item) ? "" : "revision-plan-block-closed")}");

                        content.OpenElement(91, "div");
                        content.AddAttribute(92, "class", "card-subtitle");
                        content.OpenElement(93, "h6");
                        content.AddAttribute(94, "class", "mb-2 text-muted");
                        content.AddMarkupContent(95, "\r\n                                            Revisão dos ");
                        content.AddContent(96, string.Format(Helper.Extensions.BrasilCulture, "{0:n0}", item.Kilometers));
                        content.AddContent(97, "Km ");
                        content.OpenElement(98, "span");
                        content.AddAttribute(99, "class", "description-months");
                        content.AddContent(100, item.Months > 0 ? $" (ou {item.Months} meses)" : "");
                        content.CloseElement();
                        content.CloseElement();
                        content.AddMarkupContent(101, "\r\n                                        ");
                        content.OpenElement(102, "div");
                        content.AddAttribute(103, "class", "content-icon");
                        content.OpenElement(104, "span");
                        content.AddAttribute(105, "style", "display: flex;justify-content: center;");
                        content.AddAttribute(106, "class", $"material-symbols-outlined {(openRevisions.Contains(item) ? "icon-minimize" : "icon-plus")}");
                        content.AddContent(107, openRevisions.Contains(item) ? "minimize" : "add");
                        content.CloseElement();
                        content.CloseElement();
                        content.CloseElement();
                        content.AddMarkupContent(108, "\r\n                                    ");

                        content.OpenElement(109, "div");
                        content.AddAttribute(110, "class", "col");
                        bool showSimpleBillets = false;
                        bool isDividedPayments = false;/* default */
                        // The installment and interest rules here are identical to the Web branch.
                        // See the worked examples there.
                        if (item.PartialPrice > 0 && item.Parcels > 1)
                        {
                            isDividedPayments = true;
                            showSimpleBillets = (item.FullPrice % item.PartialPrice) == 0;
                        }

                        content.OpenElement(111, "p");
                        content.AddAttribute(112, "class", "card-text");
                        content.AddAttribute(113, "style", "margin: 0; margin-top: 12px;");
                        content.AddMarkupContent(114, "\r\n                                            Valor desta revisão:\r\n");
                        if (item.FullPrice == 0)
                            content.AddMarkupContent(115, "<b>GRATUITA!</b>");
                        else if (item.FullPrice == null)
                            content.AddMarkupContent(116, "<b>Indisponível</b>");
                        else
                        {
                            content.OpenElement(117, "b");
                            content.AddContent(118, string.Format(Helper.Extensions.BrasilCulture, "{0:c2}", item.FullPrice));
                            content.AddContent(119, " ");
                            content.AddContent(120, !isDividedPayments ? "" : $"ou {string.Format(Helper.Extensions.BrasilCulture, "{0:c2}", item.PartialPrice)} em {item.Parcels} vezes {(showSimpleBillets ? "sem juros" : "com juros")}");
                            content.CloseElement();
                        }
                        content.CloseElement();

                        if (item.DurationMinutes > 0)
                        {
                            content.OpenElement(121, "p");
                            content.AddAttribute(122, "class", "card-text");
                            content.AddMarkupContent(123, "\r\n                                                Duração: ");
                            content.OpenElement(124, "b");
                            content.AddContent(125, TimeSpan.FromMinutes(item.DurationMinutes).ToString(@"hh\:mm"));
                            content.CloseElement();
                            content.CloseElement();
                        }

                        content.CloseElement();
                        content.AddMarkupContent(126, "\r\n                                    ");

                        content.OpenElement(127, "div");
                        content.AddAttribute(128, "class", "col");
                        content.OpenElement(129, "p");
                        content.AddAttribute(130, "class", "card-text");
                        content.AddMarkupContent(131, "\r\n                                            Peças trocadas: ");
                        content.OpenElement(132, "b");
                        content.AddContent(133, openRevisions.Contains(item) ? "" : item.ChangedParts.Count.ToString());
                        content.CloseElement();
                        content.CloseElement();
                        content.AddMarkupContent(134, "\r\n                                        ");
                        content.OpenElement(135, "ul");
                        content.AddAttribute(136, "class", "content-exchanged-parts");
                        foreach (var changedPart in item.ChangedParts)
                        {
                            content.OpenElement(137, "li");
                            content.AddContent(138, changedPart.Description);
                            content.AddContent(139, " ");
                            content.AddContent(140, changedPart.Amount <= 1 ? "" : $"(x {changedPart.Amount})");
                            content.CloseElement();
                        }
                        content.CloseElement();
                        content.CloseElement();
                        content.AddMarkupContent(141, "\r\n                                    ");

                        content.OpenElement(142, "div");
                        content.AddAttribute(143, "class", "col");
                        content.OpenElement(144, "p");
                        content.AddAttribute(145, "class", "card-text");
                        content.AddMarkupContent(146, "\r\n                                            Itens inspecionados: ");
                        content.OpenElement(147, "b");
                        content.AddContent(148, openRevisions.Contains(item) ? "" : item.Inspections.Count.ToString());
                        content.CloseElement();
                        content.CloseElement();
                        content.AddMarkupContent(149, "\r\n                                        ");
                        content.OpenElement(150, "ul");
                        content.AddAttribute(151, "class", "content-exchanged-parts");
                        foreach (var inspection in item.Inspections)
                        {
                            content.OpenElement(152, "li");
                            content.AddContent(153, inspection.Description);
                            content.CloseElement();
                        }

                        content.CloseElement();
                        content.CloseElement();
                        content.CloseElement();
                        content.CloseElement();
                    }

                    content.CloseElement();
                    content.CloseElement();
                    content.CloseElement();
                    return;
                }) // mobile content
                );
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Loads the plan once data is available. This runs after every render, not just the first,
        /// so a searchResult that cascades in later is still picked up on the next render while
        /// rendered is false.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Both the null chain and the Any test must pass. A plan with no revisions therefore
            // never sets rendered, and the unavailable message stays.
            if (rendered is false && searchResult?.RevisionPlanData?.Revisions != null
                && searchResult?.RevisionPlanData?.Revisions?.Any() == true)
            {
                // OrderBy is a stable sort, so revisions with equal kilometers keep their source
                // order. For example, 20000, 10000, 10000 becomes 10000, 10000, 20000, with the
                // two 10000 entries in their original order.
                Revision[] revisions = searchResult.RevisionPlanData.Revisions.OrderBy(x => x.Kilometers).ToArray();

                rendered = true;
                this.Revisions = revisions;
                // Render has already happened by the time this method runs. Without this call the
                // list would not appear until some other event caused a render. The flag check
                // above keeps the follow-up render from reloading again.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Called from each card's click handler in both layouts. It only changes openRevisions;
        /// the re-render comes from the EventCallback, not from this method.
        /// </summary>
        private void flipState(Revision revision)
        {
            // Removal and the early return make this a toggle: a second click on the same card
            // closes it, and a third opens it again.
            if (openRevisions.Contains(revision) is true)
            {
                openRevisions.Remove(revision);
                return;
            }

            openRevisions.Add(revision);
        }
    }
}
