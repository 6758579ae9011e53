/*
 * Third step of new-user signup. It sends the cascaded user a message by email or SMS through the
 * API, then moves on to the fourth step. On first render, a user with no email is sent back to the
 * start of signup. Loading is shown only around the API call, and a success popup follows. Other
 * handlers move to login, the first step or the help pages. The help-desk handlers also log an
 * analytics event without a login.
 */
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Layout;
using Microsoft.AspNetCore.Components;
using BraroVo.Models.Themes;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace BraroVo.Pages.UserData
{
    [Layout(typeof(NewUserLayout)), Route("/createuserthirdstep")]
    public partial class CreateUserThirdStep
    {
        [Inject] ApplicationInfo info { get; set; }
        [Inject] ObvavoApiService obvavoService { get; set; }
        [Inject] ThemeState themeState { get; set; }
        [Inject] IFirebaseAnalyticsService firebase { get; set; }
        [Inject] ILocalStorageService localStorage { get; set; }
        [Inject] NavigationManager navigator { get; set; }
        [Inject] CepApiService cep { get; set; }
        [Inject] JavaScriptWrapper js { get; set; }
        [Inject] ObvavoApiService api { get; set; }
        string title = "REALIZE SEU CADASTRO";
        [CascadingParameter] public Popup popup { get; set; }
        [CascadingParameter] public SearchStatus? SearchStatus { get; set; }
        [CascadingParameter]
        public TrialClient? user { get; set; }
        string sendType;
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // The check runs once, after the first render. A null user and a blank email both
                // count as missing. With forceLoad and replace both false, the redirect stays
                // inside the app and keeps the current history entry.
                if (string.IsNullOrWhiteSpace(user?.Email))
                {
                    navigator.NavigateTo("create", false, false);
                }
            }
        }
        async Task SendEmail()
        {
            // Returns without showing loading, popup or navigation, so a click with no email does
            // nothing visible.
            if (string.IsNullOrWhiteSpace(user?.Email))
            {
                return;
            }
            // Only the API call is wrapped in loading. The popup and navigation run after it has
            // been hidden.
            await js.ShowLoading();
            await api.SendEmail(user.Email!);
            await js.HideLoading();

            popup.Open("", "E-mail enviado!", "Seu e-mail deve chegar em até 5 minutos.", "done", PopStyle.Success);
            // The last route segment names the channel used, "E-mail" here or "Sms" in SendSms,
            // and it becomes part of the fourth step's address.
            navigator.NavigateTo("createuserfourthstep/E-mail", false, false);
            await js.UpdateMasks();
        }
        async Task SendSms()
        {
            await js.ShowLoading();
            await api.SendSms(user!.Email!);
            await js.HideLoading();

            popup.Open("", "Sms enviado!", "Seu sms deve chegar em até 5 minutos.", "done", PopStyle.Success);
            navigator.NavigateTo("createuserfourthstep/Sms", false, false);
            await js.UpdateMasks();
        }
        async Task Login()
        {
            navigator.NavigateTo("/login", false, false);
            await js.UpdateMasks();
        }
        async Task Back()
        {
            navigator.NavigateTo("/login", false, false);
            await js.UpdateMasks();
        }
        async Task ToFirstStep()
        {
            navigator.NavigateTo("/create", false, false);
            await js.UpdateMasks();
        }
        async Task HelpDesk()
        {
            navigator.NavigateTo("/helpdeskexternal");
            // Navigation starts before the event is logged. The detail JSON carries the page, the
            // action, the app version and a fixed device OS. ActionTypeId 3 is shared with
            // HelpDeskWeb.
            await api.CreateAnalyticWithoutLogin(new Analytic { ActionTypeId = 3, Detail = new { page = "create_user", action = "helpdesk", version = info.Version, device_os = "android" }.ToJson() });
            await js.UpdateMasks();
        }
        async Task HelpDeskWeb()
        {
            navigator.NavigateTo("/centraldeajuda#faleconosco");
            // Same event as HelpDesk but for the web help page, so the detail has no version or
            // device OS.
            await api.CreateAnalyticWithoutLogin(new Analytic { ActionTypeId = 3, Detail = new { page = "create_user", action = "helpdesk" }.ToJson() });
            await js.UpdateMasks();
        }
    }
}
