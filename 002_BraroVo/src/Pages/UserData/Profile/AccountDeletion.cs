/*
 * Serves the /exclusion page, where a user deactivates their own account. After the first render
 * it reads the stored "user" from local storage and re-renders. A checkbox gates the request
 * button, and clicking that button runs Exclusion. Exclusion sets Active to false, sends the user
 * through EditUser, shows a popup and logs the outcome to Firebase and the API analytics. Only a
 * successful edit logs the user off. Web and Mobile share one content fragment and differ only in
 * the BodyPages parameters and the bottom margin.
 */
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
using BraroVo.Shared;
using BraroVo.Shared.Layout;

namespace BraroVo.Pages.UserData.Profile
{
    [Route("/exclusion")]
    public class AccountDeletion : ComponentBase
    {
        [Inject] private LoginService loginService { get; set; }
        [Inject] private ObvavoApiService obvavoService { get; set; }
        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ThemeState themeState { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private NavigationManager navigator { get; set; }
        [Inject] private CepApiService cep { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }
        [Inject] private ObvavoApiService api { get; set; }
        [CascadingParameter] public Popup popup { get; set; }
        [CascadingParameter] public SearchStatus SearchStatus { get; set; }
        [CascadingParameter] public MainLayout Layout { get; set; }

        /// <summary>
        /// Starts as an empty TrialClient and is replaced after the first render by whatever is
        /// stored under "user". That read can yield null, and Exclusion then takes its error
        /// branch.
        /// </summary>
        private TrialClient user = new TrialClient();
        private bool sending = false;
        /// <summary>
        /// Bound to the checkbox; while it is false only a disabled button is rendered, so
        /// Exclusion cannot be triggered until the box is ticked.
        /// </summary>
        private bool acceptTerms = false;

        /// <summary>
        /// Only Web and Mobile produce output. Any other platform value renders nothing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Web passes explicit width, height and flex alignment to BodyPages; the return ends
            // the method, so the Mobile check below is not reached.
            if (themeState.Platform == Platform.Web)
            {
                builder.OpenComponent<BodyPages>(0);
                builder.AddComponentParameter(1, "Style", "width: 70vw;height: 100vh;");
                builder.AddComponentParameter(2, "Align", "display: flex;justify-content: center;");
                builder.AddComponentParameter(3, "Title", "EXCLUIR CADASTRO");
                // The inner bottom margin is 240px on Web and 320px on Mobile; everything else in
                // the fragment is identical.
                builder.AddAttribute(4, "ChildContent", ExclusionContent("margin-bottom: 240px;"));
                builder.CloseComponent();
                return;
            }

            if (themeState.Platform == Platform.Mobile)
            {
                // Sequence numbers 5 to 7 differ from the Web branch's 0 to 4 because both
                // branches live in one method and Blazor's diff matches frames by these numbers.
                builder.OpenComponent<BodyPages>(5);
                builder.AddComponentParameter(6, "Title", "EXCLUIR CADASTRO");
                builder.AddAttribute(7, "ChildContent", ExclusionContent("margin-bottom: 320px;"));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The returned fragment reads acceptTerms and sending each time it renders, so every
        /// re-render shows their current values; innerStyle is the only thing fixed when it is
        /// built.
        /// </summary>
        private RenderFragment ExclusionContent(string innerStyle) => content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "style", "margin: 0px 20px; overflow-y: auto;max-height: 100vh; padding-bottom: 80px");
            content.OpenElement(2, "div");
            content.AddAttribute(3, "style", innerStyle);

            content.AddMarkupContent(4, "<div style=\"display:flex; justify-content: center;\"><span class=\"material-symbols-outlined\">person</span> <span class=\"material-symbols-outlined\" style=\"font-size: 26px;\">close</span></div>");
            content.AddMarkupContent(5, "<div class=\"atention\"><p><b>Atenção! Ao efetivar os seguintes passos, sua conta será cancelada permanentemente!</b></p></div>");
            content.AddMarkupContent(6, "<div class=\"exclusion-information\"><p>Você está prestes a iniciar o processo de cancelamento de sua conta no Teltezo. As informações pessoais fornecidas por você serão excluídas da nossa base de dados, porém alguns dados não podem ser apagados por questões legais e regulatórias, conforme permitido pela lei 13.709/2018 de modo a manter os dados com base nos artigos 6º, 10º e 32º do legítimo interesse da Empresa Exemplo Ltda (proprietária do Teltezo)., pessoa jurídica de direito privado, inscrita no CNPJ/MF sob o nº 00.000.000/0000-00, estabelecida na rua Exemplo nº 1, Bairro Exemplo, cidade Exemplo, Estado Exemplo, CEP 00000-000.</p></div>");
            content.AddMarkupContent(7, "<div class=\"exclusion-information\"><p>Seu acesso será permanentemente excluído a partir do momento da confirmação no botão abaixo, e definitivamente efetivada e documentada por e-mail em até 48h, a partir do momento de exclusão.</p></div>");
            content.AddMarkupContent(8, "<div class=\"exclusion-information\"><p>Para quaisquer dúvidas, contate nosso suporte através do e-mail contato@empresa.example. Você também pode consultar nossos termos, condições e política de privacidade, para sanar quaisquer dúvidas à respeito do tratamento e proteção de seus dados.</p></div>");
            content.AddMarkupContent(9, "<div class=\"atention-red\"><p><b>Atenção: Após exclusão permanente de sua conta, não será possível reverter o cancelamento e todo seu histórico de buscas será perdido.</b></p></div>");

            content.OpenElement(10, "div");
            content.AddAttribute(11, "class", "content-checkbox-protection");
            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", "content-input-checkbox");
            content.OpenElement(14, "input");
            content.AddAttribute(15, "class", "input-checkbox");
            content.AddAttribute(16, "type", "checkbox");
            // This is two-way binding by hand: checked comes from acceptTerms, and the onchange
            // binder writes the new value back, which re-renders and swaps the disabled button for
            // the active one.
            content.AddAttribute(17, "checked", BindConverter.FormatValue(acceptTerms));
            content.AddAttribute(18, "onchange", EventCallback.Factory.CreateBinder(this, value => acceptTerms = value, acceptTerms));
            // Marks "checked" as an attribute the browser changes itself, so the renderer keeps
            // the DOM state and acceptTerms in step during diffing.
            content.SetUpdatesAttributeName("checked");
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(19, "<div class=\"content-description-protection\"><p class=\"description-protection\" style=\"margin-left: 5px;\">Concordo com o cancelamento e sei que essa ação é irreversível</p></div>");
            content.CloseElement();

            content.OpenElement(20, "div");
            content.AddAttribute(21, "style", "text-align: center;");
            // sending and acceptTerms are checked independently, so the "Salvando.." button and
            // one of the request buttons can appear side by side.
            if (sending)
            {
                content.AddMarkupContent(22, "<button class=\"disable-button\" disabled>Salvando..</button>");
            }
            if (acceptTerms)
            {
                content.OpenElement(23, "button");
                content.AddAttribute(24, "class", "cancel-button");
                content.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Exclusion));
                content.AddContent(26, "Solicitar cancelamento da conta");
                content.CloseElement();
            }
            else
            {
                content.AddMarkupContent(27, "<button class=\"disable-button\" disabled>Solicitar cancelamento da conta</button>");
            }
            content.CloseElement();

            content.CloseElement();
            content.CloseElement();
        };

        /// <summary>
        /// Local storage is read only on the first render; StateHasChanged then renders again with
        /// the loaded user.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                user = await localStorage.GetItemAsync<TrialClient>("user");
                // Clears the shared Success flag on the cascading SearchStatus, which other
                // components that receive it can observe.
                SearchStatus.Success = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// The selectedPage argument is ignored. This always navigates to "/", sets the shared page
        /// to Index and refreshes the layout so the change shows.
        /// </summary>
        private async Task selectModule(Page selectedPage)
        {
            navigator.NavigateTo("/");
            SearchStatus.CurrentPage = Page.Index;
            Layout.Refresh();
        }
        
        /// <summary>
        /// Deactivation sets Active to false and sends the whole stored user through EditUser. Only
        /// an edit that the back end accepts is reported as done and logs the user off.
        /// </summary>
        private async Task Exclusion()
        {
            if (user != null)
            {
                // The flag is changed on the in-memory copy before the call, so after a failure
                // the object still holds Active false and a retry sends the same payload.
                user.Active = false;
                // EditUser's boolean result alone decides which branch runs, and so which popup,
                // Firebase event and analytic are produced.
                if(!await api.EditUser(user))
                {
                    popup.Open("Atenção!", "Ocorreu um erro.", "Entre em contato com o suporte", "warning", PopStyle.Warning);
                    firebase.Log(user.Email, "wrong_account_delete_profile", "method");
                    // The failure analytic uses ActionTypeId 14 with the same detail as the
                    // null-user branch, so both failure paths are logged identically.
                    await api.CreateAnalytic(new() { ActionTypeId = 14, Detail = "{screen: account_delete_profile, description: wrong_account_delete_profile}" });
                }
                else
                {
                    popup.Open("Poxa!", "Seus dados foram desativados com sucesso!", "", "check_circle", PopStyle.Warning);
                    firebase.Log(user.Email, "account_delete_profile", "method");
                    await api.CreateAnalytic(new() { ActionTypeId = 3, Detail = "{screen: account_delete_profile}" });                    
                    // Logoff runs only after the success popup and analytic have been sent, so the
                    // popup is opened while the user is still signed in.
                    await loginService.Logoff();
                    StateHasChanged();
                }
            }
            else
            {
                popup.Open("Atenção!", "Ocorreu um erro.", "Entre em contato com o suporte", "warning", PopStyle.Warning);
                // In this branch user is null, so the Firebase event is logged with a null email.
                firebase.Log(user?.Email, "wrong_account_delete_profile", "method");
                await api.CreateAnalytic(new() { ActionTypeId = 14, Detail = "{screen: account_delete_profile, description: wrong_account_delete_profile}" });
            }
        }
    }
}
