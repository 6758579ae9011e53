/*
 * Renders the mobile second step of a sign-up form, with e-mail and confirmation, password and
 * confirmation, a terms checkbox and a submit button. The inputs write straight into the cascaded
 * user object and into private fields, and the submit button is rendered live only once the
 * required fields have values. On submit, Create calls isValid, which normalizes both e-mails,
 * opens a popup for each failed rule and sets the class strings that show the inline error texts.
 * When validation passes, the user is sent to the API service and analytic events are recorded.
 * The reply text then decides between navigating to the third step and showing a popup. The
 * loading overlay and button lock are set before validation and reset at the end of every path
 * through Create.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json;
using System.Threading.Tasks;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Blazored.LocalStorage;

namespace BraroVo.Pages.UserData;

/// <summary>
/// Every cascading parameter below is declared with a null! default. If no ancestor supplies user,
/// the first access to user.Email during rendering throws.
/// </summary>
[Layout(typeof(NewUserLayout))]
[Route("/createusersecondstep")]
public class CreateUserSecondStep : ComponentBase
{
    [Inject] private ApplicationInfo info { get; set; }
    /// <summary>
    /// Create sends the user through this property, while every analytic call goes through api
    /// below, which has the same type.
    /// </summary>
    [Inject] private ObvavoApiService obvavoService { get; set; }
    [Inject] private ThemeState themeState { get; set; }
    [Inject] private IFirebaseAnalyticsService firebase { get; set; }
    [Inject] private ILocalStorageService localStorage { get; set; } = null!;
    [Inject] private NavigationManager navigator { get; set; } = null!;
    [Inject] private CepApiService cep { get; set; } = null!;
    [Inject] private JavaScriptWrapper js { get; set; } = null!;
    [Inject] private ObvavoApiService api { get; set; } = null!;

    [CascadingParameter] public Popup popup { get; set; } = null!;
    [CascadingParameter] public ModalPolicy modalPolitic { get; set; } = null!;
    [CascadingParameter] public ModalLicenceTerms modalLicenceTerms { get; set; } = null!;
    [CascadingParameter] public SearchStatus SearchStatus { get; set; }
    /// <summary>
    /// The shared sign-up object for this step. The e-mail box, the terms checkbox and Create (for
    /// Password) write into it, so other components holding the same instance see these values.
    /// </summary>
    [CascadingParameter] public TrialClient user { get; set; } = null!;

    /// <summary>
    /// Used as a CSS class on the e-mail error text. "invisible" hides it, and "requerid-input" is
    /// set by isValid when the e-mail format or confirmation fails. BuildBody also compares against
    /// that value to restyle the confirmation box.
    /// </summary>
    public string RequeridField = "invisible";
    /// <summary>
    /// Same scheme for the text saying the password fields differ. It is set only in isValid.
    /// </summary>
    public string RequeridFieldPassword = "invisible";
    /// <summary>
    /// Same scheme for the password-strength text. It follows the result of IsValidPassword on the
    /// confirmation field.
    /// </summary>
    public string RequeridFieldPasswordRegex = "invisible";

    public string scaleWeak = "weak";
    public string scaleMedium = "invisible";
    public string scaleStrong = "invisible";

    /// <summary>
    /// True while Create runs. It is bound to the live button's disabled attribute so a second
    /// click can't start another submit.
    /// </summary>
    private bool disableButton;

    /// <summary>
    /// Passed to BodyPages as its Title. Create switches it to the success text just before
    /// navigating away.
    /// </summary>
    private string title = "REALIZE SEU CADASTRO";

    private ModalCompleteUser modalAskCompleteUser;
    private readonly Regex emailRegex = new(@"^[a-zA-Z0-9._%´`+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,}$", RegexOptions.Compiled);
    private bool isRequired = false;
    private bool sending;
    private bool sendSuccess;

    /// <summary>
    /// Bound to the first password box. Only the confirmation field, password, is checked for
    /// strength and sent. isValid requires both to be equal, so in practice they carry the same
    /// value.
    /// </summary>
    private string firstPassword;
    private string password;
    /// <summary>
    /// Bound to the e-mail confirmation box. isValid normalizes it and compares it with user.Email.
    /// </summary>
    private string emailVerify;

    /// <summary>
    /// Show/hide toggles for the two password boxes. They switch the input type between text and
    /// password.
    /// </summary>
    private bool visibility;
    private bool visibilitySecondPassword;

    /// <summary>
    /// These markup constants are emitted with AddMarkupContent, so they go into the page as raw
    /// HTML, not escaped text.
    /// </summary>
    private const string LogoMarkup =
        "<div class=\"content-logo\"><img style=\"max-width: 230px;\" src=\"_content/BraroVo/images/logos/TelteZo_Logo.png\" alt=\"logo\"></div>";

    private const string DescriptionMarkup =
        "<div class=\"content-description\"><p style=\"margin: 0; font-size:12px;text-align: center;\">" +
        "Preencha as informações abaixo e tenha acesso a <b>consultas ilimitadas</b> no aplicativo <b>mais poderoso</b> " +
        "do mercado automotivo <b>gratuitamente</b>.</p></div>";

    /// <summary>
    /// Three icons joined by connectors. Only the first icon and the first connector get the green
    /// background.
    /// </summary>
    private const string PaginationMarkup =
        "<div style=\"display: flex;justify-content: center;\">" +
        "<p style=\"background-color: #74b30a\" class=\"create-user-pagination\"><span class=\"material-symbols-outlined\">receipt_long</span></p>" +
        "<p style=\"background-color: #74b30a\" class=\"trace\"></p>" +
        "<p class=\"create-user-pagination\"><span class=\"material-symbols-outlined\">person</span></p>" +
        "<p class=\"trace\"></p>" +
        "<p class=\"create-user-pagination\"><span class=\"material-symbols-outlined\">lock_open</span></p>" +
        "</div>";

    private const string LoginHeaderMarkup =
        "<div style=\"display: flex;justify-content: center;align-items: center;\">" +
        "<p style=\"color: black; margin-left: 0; text-align: inherit;margin: 9px 0;font-weight: 900;font-size: 16px;\">Dados para Login</p>" +
        "</div>";

    /// <summary>
    /// A static button with no click handler. BuildBody shows it in place of the live button while
    /// the required fields are not filled.
    /// </summary>
    private const string DisabledButtonMarkup = "<button class=\"disable-button\" disabled>Cadastrar</button>";

    private const string HelpIconMarkup = "<span class=\"material-symbols-outlined icon-help-desk\">contact_support</span>";

    private const string HelpTextMarkup = "<h6 style=\"display: flex;margin: 2px 0 0;\"><u>Precisa de ajuda?</u></h6>";

    /// <summary>
    /// Renders nothing unless the platform is Mobile. The sequence numbers are fixed literals so
    /// Blazor's diffing can match frames between renders. The form itself is passed to BodyPages as
    /// its ChildContent fragment.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (themeState.Platform == Models.Themes.Platform.Mobile)
        {
            builder.AddMarkupContent(0, LogoMarkup);
            builder.OpenComponent<BodyPages>(1);
            builder.AddComponentParameter(2, "Title", title);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildBody);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Builds the form as a separate RenderFragment, so its sequence numbers start again at 0. The
    /// fields the binders write are read back here on each render, which is what shows or hides the
    /// error texts and the live button.
    /// </summary>
    private void BuildBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "margin: 0px 20px; overflow-y: auto;max-height: 100vh;");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "style", "margin-bottom: 340px;");
        builder.AddMarkupContent(4, DescriptionMarkup);
        builder.AddMarkupContent(5, PaginationMarkup);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "form");
        builder.OpenElement(8, "div");
        builder.AddMarkupContent(9, LoginHeaderMarkup);

        builder.OpenElement(10, "div");

        builder.OpenElement(11, "div");
        builder.OpenElement(12, "input");
        builder.AddAttribute(13, "placeholder", "Digite seu email");
        builder.AddAttribute(14, "class", "input-field-edit login");
        builder.AddAttribute(15, "style", "text-transform: inherit; font-size: 15px; height: 35px;");
        builder.AddAttribute(16, "value", user.Email);
        // The binder writes the typed text into user.Email when the input fires change, which
        // happens on blur. The following SetUpdatesAttributeName tells the renderer that the
        // browser keeps "value" current.
        builder.AddAttribute(17, "onchange",
            EventCallback.Factory.CreateBinder(this, (string value) => user.Email = value, user.Email));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(18, "div");
        builder.OpenElement(19, "input");
        // While the e-mail error is shown, the bottom margin is removed so the error text sits
        // right under this box.
        builder.AddAttribute(20, "style", RequeridField == "requerid-input" ? "margin-bottom:0" : "");
        builder.AddAttribute(21, "placeholder", "Digite novamente seu email");
        // Emitted as an inline handler that returns false, which blocks pasting, so the
        // confirmation has to be typed.
        builder.AddAttribute(22, "onpaste", "return false");
        // isValid sets "requerid-input" on a failed e-mail check, and the field takes that class.
        builder.AddAttribute(23, "class",
            "input-field-edit field-form-login-web " + (RequeridField == "requerid-input" ? "requerid-input" : ""));
        builder.AddAttribute(24, "value", emailVerify);
        builder.AddAttribute(25, "onchange",
            EventCallback.Factory.CreateBinder(this, (string value) => emailVerify = value, emailVerify));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "style", "margin-bottom:10px");
        builder.OpenElement(28, "p");
        // Becomes "invisible requerid-text" or "requerid-input requerid-text", which switches the
        // message on or off.
        builder.AddAttribute(29, "class", RequeridField + " requerid-text");
        builder.AddContent(30,
            "O campo de confirmação de e-mail é obrigatório. Os campos estão diferntes. Verifique a digitação.");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(31, "div");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "style", "display: flex; ");
        builder.AddAttribute(34, "class", "input-group input-group-expandable");
        builder.OpenElement(35, "input");
        builder.AddAttribute(36, "class", " input-compact input-login");
        builder.AddAttribute(37, "style", "text-transform: inherit; font-size: 15px; height: 35px;");
        builder.AddAttribute(38, "placeholder", "Senha");
        // Openvisibility flips this between text and password on each click of the eye icon. The
        // event callback causes the re-render that applies it.
        builder.AddAttribute(39, "type", visibility ? "text" : "password");
        builder.AddAttribute(40, "value", firstPassword);
        builder.AddAttribute(41, "onchange",
            EventCallback.Factory.CreateBinder(this, (string value) => firstPassword = value, firstPassword));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.OpenElement(42, "span");
        builder.AddAttribute(43, "class", "lnr lnr-eye btn-input-group material-symbols-outlined");
        builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Openvisibility));
        builder.AddContent(45, "visibility");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(46, "div");
        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "style", "display: flex;");
        builder.AddAttribute(49, "class", "input-group input-group-expandable");
        builder.OpenElement(50, "input");
        builder.AddAttribute(51, "style", "margin-bottom:0");
        builder.AddAttribute(52, "class", " input-compact field-form-login-web");
        // Pasting is blocked here too, so the password confirmation must be typed.
        builder.AddAttribute(53, "onpaste", "return false");
        builder.AddAttribute(54, "placeholder", "Confirme sua senha");
        builder.AddAttribute(55, "type", visibilitySecondPassword ? "text" : "password");
        builder.AddAttribute(56, "value", password);
        builder.AddAttribute(57, "onchange",
            EventCallback.Factory.CreateBinder(this, (string value) => password = value, password));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.OpenElement(58, "span");
        builder.AddAttribute(59, "class", "lnr lnr-eye btn-input-group material-symbols-outlined");
        builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenSecondvisibility));
        builder.AddContent(61, "visibility");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(62, "div");
        builder.AddAttribute(63, "style", "margin-bottom:10px");
        builder.OpenElement(64, "p");
        builder.AddAttribute(65, "class", RequeridFieldPassword + " requerid-text");
        builder.AddContent(66,
            "O campo de confirmação de senha é obrigatório. Os campos estão diferntes. Verifique a digitação.");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(67, "div");
        builder.AddAttribute(68, "style", "margin-bottom:10px");
        builder.OpenElement(69, "p");
        builder.AddAttribute(70, "class", RequeridFieldPasswordRegex + " requerid-text");
        builder.AddContent(71,
            "Sua senha deve ter ao menos 8 caracteres, uma letra minúscula, uma letra maiúscula e um número");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "content-checkbox-protection");
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "content-input-checkbox");
        builder.OpenElement(76, "input");
        builder.AddAttribute(77, "class", "input-checkbox");
        builder.AddAttribute(78, "type", "checkbox");
        // Bound with a bool binder and "checked" as the updated attribute, so ticking the box sets
        // user.AcceptTerms.
        builder.AddAttribute(79, "checked", user.AcceptTerms);
        builder.AddAttribute(80, "onchange",
            EventCallback.Factory.CreateBinder(this, (bool value) => user.AcceptTerms = value, user.AcceptTerms));
        builder.SetUpdatesAttributeName("checked");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(81, "div");
        builder.AddAttribute(82, "class", "content-description-protection");
        builder.OpenElement(83, "p");
        builder.AddAttribute(84, "class", "description-protection");
        builder.AddAttribute(85, "style", "margin-left: 5px;");
        builder.AddContent(86, "Concordo com a ");
        builder.OpenElement(87, "a");
        // The links open the cascaded policy and terms modals without leaving the page.
        builder.AddAttribute(88, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PoliticModal));
        builder.AddAttribute(89, "style", "color:#FF5601");
        builder.AddContent(90, "Politica de Privacidade");
        builder.CloseElement();
        builder.AddContent(91, ", ");
        builder.OpenElement(92, "a");
        builder.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LicenceTermsModal));
        builder.AddAttribute(94, "style", "color:#FF5601");
        builder.AddContent(95, "Termos e Condições");
        builder.CloseElement();
        builder.AddContent(96, " do Teltezo.");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "style", "display: flex; flex-direction: row; align-items: center;justify-content: center; ");
        // The live button appears only when terms are accepted and the e-mail, e-mail confirmation
        // and first password are all non-blank. The password confirmation is not part of this test
        // and is only judged by isValid. Because binding fires on change, the button appears after
        // the last field loses focus.
        if (user.AcceptTerms && !string.IsNullOrWhiteSpace(user.Email) &&
            !string.IsNullOrWhiteSpace(emailVerify) && !string.IsNullOrWhiteSpace(firstPassword))
        {
            builder.OpenElement(99, "button");
            builder.AddAttribute(100, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Create));
            builder.AddAttribute(101, "disabled", disableButton);
            builder.AddContent(102, "Cadastrar");
            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(103, DisabledButtonMarkup);
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "style", "display: flex; justify-content: center; margin-top: 35px;");
        builder.OpenElement(106, "div");
        builder.AddAttribute(107, "style", "display: flex;color: #FF5601;font-weight: 500;");
        // The whole help area is clickable and runs HelpDesk.
        builder.AddAttribute(108, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HelpDesk));
        builder.AddMarkupContent(109, HelpIconMarkup);
        builder.AddMarkupContent(110, HelpTextMarkup);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// JS interop is only available after rendering, so the masks are applied on the first render.
    /// StateHasChanged then renders again with them in place.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await js.UpdateMasks();
            StateHasChanged();
        }
    }

    private void PoliticModal()
    {
        modalPolitic.Open();
    }

    private void LicenceTermsModal()
    {
        modalLicenceTerms.Open();
    }

    private void Openvisibility()
    {
        visibility = !visibility;
    }

    private void OpenSecondvisibility()
    {
        visibilitySecondPassword = !visibilitySecondPassword;
    }

    /// <summary>
    /// Runs all four checks without returning early, so every failing field gets marked in the same
    /// pass. Each failure calls popup.Open. Both e-mails are normalized in place first, so the
    /// fields show the cleaned text afterwards.
    /// </summary>
    private bool isValid()
    {

        var isValid = true;

        user.Email = user.Email.Replace(" ", "").Trim().ToLower();
        emailVerify = emailVerify.Replace(" ", "").Trim().ToLower();

        if (string.IsNullOrWhiteSpace(user.Email) || user.Email.Count() < 3 || !emailRegex.IsMatch(user.Email))
        {
            popup.Open("Atenção!", "O formato do e-mail esta incorreto!", "Revise as informações e tente novamente", "warning",
                PopStyle.Warning);
            RequeridField = "requerid-input";
            isValid = false;
        }
        else
        {
            RequeridField = "invisible";
        }

        if (user.Email != emailVerify)
        {
            popup.Open("Atenção!", "Os campos de e-mail possuem valores diferentes.", "Revise as informações e tente novamente",
                "warning", PopStyle.Warning);
            RequeridField = "requerid-input";
            isValid = false;
        }
        else if (isValid)
        {
            // Matching fields clear the mark only when the format check above passed too.
            RequeridField = "invisible";
        }

        // Plain ordinal string equality, with no trimming or case change on passwords.
        if (firstPassword != password)
        {
            popup.Open("Atenção!", "Os campos de senha possuem valores diferentes.", "Revise as informações e tente novamente",
                "warning", PopStyle.Warning);
            RequeridFieldPassword = "requerid-input";
            isValid = false;
        }
        else
        {
            RequeridFieldPassword = "invisible";
        }

        // The strength check runs even when the two passwords differ, so both password messages
        // can show at once.
        if (!IsValidPassword(password))
        {
            popup.Open("Atenção!", "Senha fraca!",
                "É necessário ao menos 8 caracteres, uma letra minúscula, uma letra maiúscula e um número", "warning",
                PopStyle.Warning);
            RequeridFieldPasswordRegex = "requerid-input";
            isValid = false;
        }
        else
        {
            RequeridFieldPasswordRegex = "invisible";
        }

        return isValid;
    }

    /// <summary>
    /// Needs length of at least 8, a digit, an uppercase letter and a lowercase letter, where
    /// letters count only from the unaccented a–z alphabet. Example: "Senha123" passes; "senha123"
    /// fails for lack of an uppercase letter; "Ção12345" fails because neither Ç nor ã is in the
    /// sets.
    /// </summary>
    public static bool IsValidPassword(string password)
    {
        if (string.IsNullOrEmpty(password))
            return false;

        if (password.Length < 8)
            return false;

        var numbers = "0123456789".ToCharArray();

        if (!password.Any(l => numbers.Contains(l)))
            return false;

        var uppercase = "abcdefghijklmnopqrstuvwxyz"
            .ToUpper()
            .ToCharArray();

        var lowercase = "abcdefghijklmnopqrstuvwxyz"
            .ToCharArray();

        if (!password.Any(l => uppercase.Contains(l)))
            return false;

        if (!password.Any(l => lowercase.Contains(l)))
            return false;

        return true;
    }

    /// <summary>
    /// The lock and loading overlay are set and rendered before validation, so they also cover a
    /// failed check. Both are undone at the end on every non-throwing path, whether validation
    /// failed or the API replied with success or error.
    /// </summary>
    private async Task Create()
    {
        disableButton = true;
        await js.ShowLoading();
        StateHasChanged();
        if (isValid())
        {
            sending = true;
            StateHasChanged();

            // The password from the confirmation field is stored on the shared user before the
            // call, so the API receives it.
            user.Password = password;
            user.Email = user.Email.Replace(" ", "").Trim().ToLower();
            emailVerify = emailVerify.Replace(" ", "").Trim().ToLower();

            // The reply is plain text, and the outcome is read from its content below.
            var returnMessage = await obvavoService.CreateUserTeltezo(user);

            // The create_user event is logged before the reply is inspected, so it is recorded for
            // successful and failed sign-ups alike.
            firebase.Log(user.Email, "create_user", "method");

            var versionAppLog = info.Version;

            // The Detail is an anonymous object serialized to a JSON string with ToJson. Platform
            // is fixed to "android" whatever themeState reports.
            await api.CreateAnalyticWithoutLogin(new Analytic
            {
                ActionTypeId = 3,
                Detail = new
                {
                    tag = "create_user",
                    action = "create_user_v2",
                    userName = user.Email,
                    version = versionAppLog,
                    platform = "android"
                }.ToJson()
            });

            // Success means the reply contains "OK" anywhere in its text, not an exact match.
            if (returnMessage.Contains("OK"))
            {
                sendSuccess = true;

                title = "CADASTRO EFETUADO";

                // Client-side navigation: forceLoad false keeps the app loaded, and replace false
                // adds a history entry.
                navigator.NavigateTo("/createuserthirdstep", false, false);
            }
            else
            {
                // Only a reply beginning with this exact text is treated as an already registered
                // e-mail. Any other non-OK reply takes the generic error branch.
                if (returnMessage.StartsWith("E-mail já cadastrado!"))
                {
                    popup.Open("Atenção!", "Este e-mail já foi cadastrado, revise o e-mail digitado e tente novamente",
                        "Você esqueceu sua senha? Tente solicitar uma nova senha ou entre em contato com nossa equipe", "warning", PopStyle.Warning);
                    firebase.Log(user.Email, "create_user_registered", "method");
                    await api.CreateAnalyticWithoutLogin(new Analytic
                    {
                        ActionTypeId = 14,
                        Detail = new
                        {
                            tag = "create_user",
                            action = "invalid_create_user_v2",
                            userName = user.Email,
                            version = versionAppLog,
                            platform = "android"
                        }.ToJson()
                    });
                }
                else
                {
                    popup.Open("Atenção!", "Ocorreu um erro durante o cadastro.", "Verifique sua caixa de entrada ou tente novamente mais tarde!", "warning", PopStyle.Warning);
                    firebase.Log(user.Email, "wrong_create_user", "method");
                    await api.CreateAnalyticWithoutLogin(new Analytic
                    {
                        ActionTypeId = 14,
                        Detail = new
                        {
                            tag = "create_user",
                            action = "wrong_create_user_v2",
                            userName = user.Email,
                            version = versionAppLog,
                            platform = "android"
                        }.ToJson()
                    });
                }
            }
        }

        // Reached after a failed validation and after any API reply, which re-enables the button
        // and removes the overlay.
        disableButton = false;
        await js.HideLoading();
        StateHasChanged();
    }

    /// <summary>
    /// Navigates first and then refreshes the masks through the JS wrapper.
    /// </summary>
    private async Task Login()
    {
        navigator.NavigateTo("/login", false, false);
        await js.UpdateMasks();
    }

    private async Task ToFirstStep()
    {
        navigator.NavigateTo("/create", false, false);
        await js.UpdateMasks();
    }

    /// <summary>
    /// Navigation is started before the analytic call is awaited. The event detail carries no
    /// userName, unlike the sign-up events.
    /// </summary>
    private async Task HelpDesk()
    {
        navigator.NavigateTo("/helpdeskexternal", false, false);

        var versionAppLog = info.Version;

        await api.CreateAnalyticWithoutLogin(new Analytic
        {
            ActionTypeId = 3,
            Detail = new
            {
                tag = "create_user",
                action = "helpdesk",
                version = versionAppLog,
                platform = "android"
            }.ToJson()
        });

        await js.UpdateMasks();
    }
}
