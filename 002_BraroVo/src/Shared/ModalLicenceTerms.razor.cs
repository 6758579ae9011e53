/*
 * Blazor component that shows the licence terms in a modal, hidden until a parent component
 * holding a reference calls Open. On initialization it shows a loading indicator, fetches the
 * terms from the API service, turns the reply into HTML and then hides the indicator. The
 * statusLicence field is the only visibility state: BuildRenderTree writes it into the backdrop's
 * inline display style, Open clears it and close sets it back to none.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;
using System;
using System.Threading.Tasks;

namespace BraroVo.Shared
{
    public class ModalLicenceTerms : ComponentBase
    {
        /// <summary>
        /// Put on every element and inside the literal markup so that CSS rules scoped to this
        /// component still match the hand-built tree.
        /// </summary>
        private const string ScopeAttribute = "b-6459aojlqd";

        [Inject]
        private ObvavoApiService obvavoService { get; set; } = default!;

        [Inject]
        private ApplicationInfo info { get; set; } = default!;

        [Inject]
        private ThemeState themeState { get; set; } = default!;

        [Inject]
        private IFirebaseAnalyticsService firebase { get; set; } = default!;

        [Inject]
        private ILocalStorageService localStorage { get; set; } = default!;

        [Inject]
        private NavigationManager navigator { get; set; } = default!;

        [Inject]
        private CepApiService cep { get; set; } = default!;

        [Inject]
        private JavaScriptWrapper js { get; set; } = default!;

        [Inject]
        private ObvavoApiService api { get; set; } = default!;

        /// <summary>
        /// Starts as none so the modal stays hidden until Open runs.
        /// </summary>
        private string statusLicence = "none;";
        private string temp = string.Empty;
        private string licenceTerm = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "backdrop-web");
            // Hidden gives "display: none;", while after Open it gives "display: " with no value,
            // so the backdrop-web stylesheet rule decides the display.
            builder.AddAttribute(2, "style", "display: " + statusLicence);
            builder.AddAttribute(3, ScopeAttribute);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "pop-web");
            builder.AddAttribute(6, ScopeAttribute);

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "icon-close-web");
            // Clicking the close icon hides the modal through close.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, close));
            builder.AddAttribute(10, ScopeAttribute);
            builder.AddMarkupContent(11, "<span class=\"material-symbols-outlined\" " + ScopeAttribute + ">close</span>");
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "style", "overflow: auto;");
            builder.AddAttribute(14, ScopeAttribute);
            builder.AddMarkupContent(15, "<div style=\"display:flex; justify-content: center;\" " + ScopeAttribute + "><h2 " + ScopeAttribute + ">Termos e Condições</h2></div>");

            builder.OpenElement(16, "p");
            builder.AddAttribute(17, ScopeAttribute);
            // The MarkupString cast renders the text as HTML without escaping it, so the br tags
            // added in GetTerm become line breaks.
            builder.AddContent(18, (MarkupString)licenceTerm);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await js.ShowLoading();
            await GetTerm();
            await js.HideLoading();

            StateHasChanged();
        }


        private async Task GetTerm() {
            // GetProperty throws KeyNotFoundException if the reply has no "terms" member, and
            // Parse throws if the reply is not valid JSON.
            temp =await obvavoService.GetLicenceTerm();
            // The JSON reply is read as JSON, so its escapes come out as the characters they stand
            // for; blank lines become breaks, e.g. {"terms":"A\n\nB"} becomes A<br/> <br/>B.
            licenceTerm = System.Text.Json.JsonDocument.Parse(temp).RootElement.GetProperty("terms").GetString().Replace("\n\n", "<br/> <br/>");
        }


        public void Open()
        {
            statusLicence = "";
            StateHasChanged();
        }

        private void close() { 
            statusLicence = "none;";
            StateHasChanged();
        }
    }
}
