/*
 * Builds the help desk page: a scrollable block with a short description and four buttons, wrapped
 * in a BodyPages component that gets an icon and a title. Each button's handler runs the same
 * three steps in order. It navigates to its route, posts an analytic record that is tagged with
 * the app version, and then awaits the JavaScript wrapper's UpdateMasks. The four handlers differ
 * only in the route and in the description text they log.
 */
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared.Layout;

namespace BraroVo.Pages.UserData.HelpDesk
{
    /// <summary>
    /// The component is served at /helpdesk. The class has no markup file, so it renders itself by
    /// overriding BuildRenderTree.
    /// </summary>
    [Route("/helpdesk")]
    public class HelpDesk : ComponentBase
    {
        [CascadingParameter] public MainLayout Layout { get; set; }
        [CascadingParameter] public SearchStatus SearchStatus { get; set; }

        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ObvavoApiService obvavoService { get; set; }
        [Inject] private ThemeState themeState { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private NavigationManager navigator { get; set; }
        [Inject] private CepApiService cep { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }
        [Inject] private ObvavoApiService api { get; set; }

        private FullResult searchResult;

        /// <summary>
        /// BuildContent is passed to BodyPages as its ChildContent fragment. BuildContent runs with
        /// its own builder, so its sequence numbers start again at 0 and cannot clash with the
        /// numbers 0 to 3 used here.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BodyPages>(0);
            builder.AddComponentParameter(1, "Icon", "contact_support");
            builder.AddComponentParameter(2, "Title", "CENTRAL DE AJUDA");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// The outer div scrolls and is capped at 70vh. The inner div adds a bottom margin below
        /// the text and the button row.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "margin: 0px 20px; overflow-y: auto;max-height: 70vh;");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "style", "margin-bottom: 111px;");

            // AddMarkupContent inserts this HTML as one raw frame, so the diff treats it as a
            // single unit and does not compare it element by element.
            builder.AddMarkupContent(4,
                "<div class=\"content-description\">" +
                "<p class=\"description-edit\"><b>Precisa de ajuda para utilizar o TelteZo?</b><br>Clique em \"Perguntas Frequentes\".</p>\n" +
                "<p class=\"description-edit\"><b>Não encontrou o que gostaria?</b><br>Clique em \"Fale Conosco\" e envie sua solicitação.</p>\n" +
                "<p class=\"description-edit\">Caso desejar acesse também nossa <b>Política de privacidade e termos de uso.</b></p>" +
                "</div>\n");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "content-bts");

            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "class", "bts-help");
            // The callback is created with this component as its receiver, so the component
            // re-renders after the returned Task finishes.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CommonQuestion));
            builder.AddMarkupContent(10, "<span class=\"material-symbols-outlined icon-help-desk\">help</span>\n PERGUNTAS FREQUENTES\n");
            builder.CloseElement();

            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "class", "bts-help");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ContactUs));
            builder.AddMarkupContent(14, "<span class=\"material-symbols-outlined icon-help-desk\">mail</span>\n FALE CONOSCO\n");
            builder.CloseElement();

            builder.OpenElement(15, "button");
            builder.AddAttribute(16, "class", "bts-help");
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToPrivacy));
            builder.AddMarkupContent(18, "<span class=\"material-symbols-outlined icon-help-desk\">admin_panel_settings</span>\n POLÍTICA DE PRIVACIDADE\n");
            builder.CloseElement();

            builder.OpenElement(19, "button");
            builder.AddAttribute(20, "class", "bts-help");
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToLicenceTerm));
            builder.AddMarkupContent(22, "<span class=\"material-symbols-outlined icon-help-desk\">handshake</span>\n TERMOS E CONDIÇÕES\n");
            builder.CloseElement();

            // The three closes run innermost first: the button row, then the inner div, then the
            // outer scroll div.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private async Task GoToLicenceTerm()
        {
            // Navigation starts before the analytic call is awaited, so the API call never delays
            // it. If CreateAnalytic throws, the page has already changed and UpdateMasks is
            // skipped.
            navigator.NavigateTo("/helpdeskinternalLicence");

            var version = info.Version;
            // The doubled braces become literal braces. With version "1.2.0", Detail is {screen:
            // helpdesk, description: licence_policy, versionApp: '1.2.0', Android}.
            await api.CreateAnalytic(new Analytic()
                {
                    ActionTypeId = 3,
                    Detail = $"{{screen: helpdesk, description: licence_policy, versionApp: '{version}', Android}}"
                });
            // Runs only after the analytic request has finished.
            await js.UpdateMasks();
        }
        /// <summary>
        /// Same sequence as GoToLicenceTerm, but it goes to /commonquestions and logs
        /// common_questions.
        /// </summary>
        private async Task CommonQuestion()
        {
            navigator.NavigateTo("/commonquestions");

            var version = info.Version;
            await api.CreateAnalytic(new Analytic()
                {
                    ActionTypeId = 3,
                    Detail = $"{{screen: helpdesk, description: common_questions, versionApp: '{version}', Android}}"
                });
            await js.UpdateMasks();
        }
        /// <summary>
        /// Same sequence, but it goes to /contactUs and logs contact_us.
        /// </summary>
        private async Task ContactUs()
        {
            navigator.NavigateTo("/contactUs");

            var version = info.Version;
            await api.CreateAnalytic(new Analytic()
                {
                    ActionTypeId = 3,
                    Detail = $"{{screen: helpdesk, description: contact_us, versionApp: '{version}', Android}}"
                });
            await js.UpdateMasks();
        }
        /// <summary>
        /// Same sequence, but it goes to /helpdeskPrivacy and logs the description privacity_policy
        /// as it is spelled.
        /// </summary>
        private async Task GoToPrivacy()
        {
            navigator.NavigateTo("/helpdeskPrivacy");

            var version = info.Version;
            await api.CreateAnalytic(new Analytic()
                {
                    ActionTypeId = 3,
                    Detail = $"{{screen: helpdesk, description: privacity_policy, versionApp: '{version}', Android}}"
                });
            await js.UpdateMasks();
        }
    }
}
