/*
 * Signs a user in either with the typed e-mail and password or with a Google credential taken from
 * ApplicationInfo, and goes to the root path on success. Both ways wrap the LoginService call in
 * the JS loading indicator and report failure through the cascaded Popup. The same component
 * answers /login, /tutorial and /createusercomplete.
 */
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Layout;
using Microsoft.AspNetCore.Components;

namespace BraroVo.Pages.UserData
{
    /// <summary>
    /// Log in by e-mail and password or by Google. It answers the root path that a visitor
    /// without a session is sent to, and the end of registration.
    /// </summary>
    [Layout(typeof(RawLayout))]
    [Route("/login")]
    [Route("/tutorial")]
    [Route("/createusercomplete")]
    public partial class Login
    {
        [Inject] ApplicationInfo info { get; set; }
        [Inject] LoginService loginService { get; set; }
        [Inject] NavigationManager navigator { get; set; }
        [Inject] JavaScriptWrapper js { get; set; }
        [CascadingParameter] public Popup popup { get; set; }

        string email;
        string password;

        async Task LoginWithUsername()
        {
            // Blank or whitespace-only fields stop here, before any request or loading indicator;
            // the e-mail is trimmed, but the password is sent exactly as typed.
            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(password))
            {
                popup.Open("Atenção!", "Preencha o e-mail e a senha.", "", "warning");
                return;
            }
            await js.ShowLoading();
            var logged = await loginService.LoginWithUsername(email.Trim(), password);
            await js.HideLoading();
            if (logged)
                navigator.NavigateTo("/");
            else
                popup.Open("Atenção!", "E-mail ou senha inválidos.", "Verifique os dados e tente novamente", "warning");
        }

        async Task LoginWithGoogle()
        {
            UserGoogle user;
            // A failing credential fetch is caught before the loading indicator is shown, so that
            // path has nothing to hide.
            try
            {
                user = await info.GetCredential();
            }
            catch (Exception)
            {
                popup.Open("Atenção!", "Não foi possível entrar com o Google.", "", "warning");
                return;
            }
            await js.ShowLoading();
            var logged = await loginService.LoginWithUsernameGoogle(user.Email, user.Name, user);
            await js.HideLoading();
            if (logged)
                navigator.NavigateTo("/");
            else
                popup.Open("Atenção!", "Não foi possível entrar com o Google.", "", "warning");
        }
    }
}
