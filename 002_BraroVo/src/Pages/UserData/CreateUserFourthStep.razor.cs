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
using System;
using System.Threading.Tasks;
using System.Timers;

namespace BraroVo.Pages.UserData;

/// <summary>
/// Component for the code-confirmation step of sign-up. The route segment sendType is shown in the
/// heading and picks which contact is displayed; the resend handlers overwrite it after a resend,
/// so the displayed channel follows the last resend rather than the URL.
/// </summary>
[Route("/createuserfourthstep/{sendType}")]
[Layout(typeof(Shared.Layout.NewUserLayout))]
public class CreateUserFourthStep : ComponentBase, IDisposable
{
    [Inject]
    private ApplicationInfo info { get; set; }
    [Inject]
    private ObvavoApiService obvavoService { get; set; }
    [Inject]
    private ThemeState themeState { get; set; } = default!;
    [Inject]
    private IFirebaseAnalyticsService firebase { get; set; }
    [Inject]
    private ILocalStorageService localStorage { get; set; } = default!;
    [Inject]
    private NavigationManager navigator { get; set; } = default!;
    [Inject]
    private CepApiService cep { get; set; } = default!;
    [Inject]
    private JavaScriptWrapper js { get; set; }
    [Inject]
    private ObvavoApiService api { get; set; } = default!;

    [CascadingParameter]
    public Shared.Popup popup { get; set; }
    [CascadingParameter]
    public SearchStatus SearchStatus { get; set; } = default!;
    [CascadingParameter]
    public TrialClient user { get; set; }
    [Parameter]
    public string sendType { get; set; }

    string title = "REALIZE SEU CADASTRO";
    string disabled = "disabled";
    string field1, field2, field3, field4, field5, field6;
    ElementReference input1, input2, input3, input4, input5, input6;

    int? counter = 180;

    private System.Timers.Timer aTimer;

    /// <summary>
    /// Markup is produced only when the theme platform is Mobile; on any other platform this method
    /// adds nothing and the page renders empty. The sequence numbers passed to the builder must
    /// stay fixed per call site, because the diff algorithm matches frames by them across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Every render reads themeState.Platform, so the injected ThemeState must be set before
        // the first render.
        if (themeState.Platform == BraroVo.Models.Themes.Platform.Mobile)
        {
            __builder.AddMarkupContent(0, "<div class=\"content-logo\" b-bcqc3qz7f6><img style=\"max-width: 230px;\" src=\"_content/BraroVo/images/logos/TelteZo_Logo.png\" alt=\"logo\" b-bcqc3qz7f6></div>");
            __builder.OpenComponent<global::BraroVo.Shared.Layout.BodyPages>(1);
            __builder.AddComponentParameter(2, "Title", (global::System.String)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(title));
            __builder.AddAttribute(3, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(4, "div");
                __builder2.AddAttribute(5, "style", "margin: 0px 20px; overflow-y: auto;min-height: 100vh;");
                __builder2.AddAttribute(6, "b-bcqc3qz7f6");
                __builder2.AddMarkupContent(7, "<div class=\"container-pagination\" b-bcqc3qz7f6><p style=\"background-color: #74b30a\" class=\"create-user-pagination\" b-bcqc3qz7f6><span class=\"material-symbols-outlined\" b-bcqc3qz7f6>\r\n                        receipt_long\r\n                    </span></p>\r\n                <p style=\"background-color: #74b30a\" class=\"trace\" b-bcqc3qz7f6></p>\r\n                <p style=\"background-color: #74b30a\" class=\"create-user-pagination circle-pagination-first\" b-bcqc3qz7f6><span class=\"material-symbols-outlined\" b-bcqc3qz7f6>\r\n                        person\r\n                    </span></p>\r\n                <p style=\"background-color: #74b30a\" class=\"trace\" b-bcqc3qz7f6></p>\r\n                <p class=\"create-user-pagination circle-pagination-first\" b-bcqc3qz7f6><span class=\"material-symbols-outlined\" b-bcqc3qz7f6>\r\n                        lock_open\r\n                    </span></p></div>\r\n            ");
                __builder2.OpenElement(8, "div");
                __builder2.AddAttribute(9, "style", "margin-bottom: 57px;");
                __builder2.AddAttribute(10, "b-bcqc3qz7f6");
                __builder2.OpenElement(11, "div");
                __builder2.AddAttribute(12, "style", "margin: 25px 0 35px 0;");
                __builder2.AddAttribute(13, "b-bcqc3qz7f6");
                __builder2.OpenElement(14, "h6");
                __builder2.AddAttribute(15, "class", "title-create-user");
                __builder2.AddAttribute(16, "b-bcqc3qz7f6");
                __builder2.AddMarkupContent(17, "\r\n                        Digite o código de 6 dígitos enviado por ");
                __builder2.AddContent(18, sendType);
                __builder2.AddMarkupContent(19, " para confirmar seu cadastro!\r\n                    ");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(20, "\r\n                    ");
                __builder2.OpenElement(21, "p");
                __builder2.AddAttribute(22, "class", "title-code");
                __builder2.AddAttribute(23, "b-bcqc3qz7f6");
                __builder2.AddMarkupContent(24, "\r\n                        O código foi enviado para o ");
                // Only the exact string "Sms" selects the phone label; any other route value,
                // including a different casing, is shown as an e-mail.
                __builder2.AddContent(25, sendType == "Sms" ? "número:  " : "e-mail:  ");
                __builder2.OpenElement(26, "b");
                __builder2.AddAttribute(27, "style", "font-size: 15px;");
                __builder2.AddAttribute(28, "b-bcqc3qz7f6");
                // The rule here differs from the label above: only the exact string "E-mail" shows
                // the address, and everything else shows the phone. A route value that is neither
                // "Sms" nor "E-mail" therefore prints the e-mail label next to the phone number.
                // This line also dereferences the cascaded user, so it throws when no TrialClient
                // is cascaded.
                __builder2.AddContent(29, sendType == "E-mail" ? user.Email : user.Phone);
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(30, "\r\n                    ");
                __builder2.OpenElement(31, "div");
                __builder2.AddAttribute(32, "style", "display:flex; justify-content:center; margin-bottom:30px");
                __builder2.AddAttribute(33, "b-bcqc3qz7f6");
                // Six single-character boxes form the code. The oninput handler of each box moves
                // focus forward once one character is present, and the onkeyup Backspace handler
                // of each later box moves focus back to the previous box. The first box has no
                // back handler and the last box has no forward handler.
                __builder2.OpenElement(34, "input");
                __builder2.AddAttribute(35, "inputmode", "numeric");
                __builder2.AddAttribute(36, "maxlength", "1");
                __builder2.AddAttribute(37, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (__e) =>
                        {
                            return FocusNextInput(__e, input2);
                        }
                    ));
                __builder2.AddAttribute(38, "class", "input-code-app");
                // The value is bound through onchange, not oninput, so a field is stored only when
                // its box loses focus or commits. The oninput handler is used only to move focus.
                __builder2.AddAttribute(39, "value", field1);
                __builder2.AddAttribute(40, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder<string>(
                        this, __value => field1 = __value, field1));
                __builder2.AddAttribute(41, "b-bcqc3qz7f6");
                // Marks "value" as written by the binder, so the renderer can keep the element
                // value in step with the field when the field changes from code.
                __builder2.SetUpdatesAttributeName("value");
                __builder2.AddElementReferenceCapture(42, (__value) => { input1 = __value; });
                __builder2.CloseElement();
                __builder2.AddMarkupContent(43, "\r\n                        ");
                __builder2.OpenElement(44, "input");
                __builder2.AddAttribute(45, "inputmode", "numeric");
                __builder2.AddAttribute(46, "maxlength", "1");
                __builder2.AddAttribute(47, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (__e) =>
                        {
                            return FocusNextInput(__e, input3);
                        }
                    ));
                __builder2.AddAttribute(48, "onkeyup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input1.FocusAsync();
                            }
                        }
                    ));
                __builder2.AddAttribute(49, "class", "input-code-app");
                __builder2.AddAttribute(50, "value", field2);
                __builder2.AddAttribute(51, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder<string>(
                        this, __value => field2 = __value, field2));
                __builder2.AddAttribute(52, "b-bcqc3qz7f6");
                __builder2.SetUpdatesAttributeName("value");
                __builder2.AddElementReferenceCapture(53, (__value) => { input2 = __value; });
                __builder2.CloseElement();
                __builder2.AddMarkupContent(54, "\r\n                        ");
                __builder2.OpenElement(55, "input");
                __builder2.AddAttribute(56, "inputmode", "numeric");
                __builder2.AddAttribute(57, "maxlength", "1");
                __builder2.AddAttribute(58, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (__e) =>
                        {
                            return FocusNextInput(__e, input4);
                        }
                    ));
                __builder2.AddAttribute(59, "onkeyup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input2.FocusAsync();
                            }
                        }
                    ));
                __builder2.AddAttribute(60, "class", "input-code-app");
                __builder2.AddAttribute(61, "value", field3);
                __builder2.AddAttribute(62, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder<string>(
                        this, __value => field3 = __value, field3));
                __builder2.AddAttribute(63, "b-bcqc3qz7f6");
                __builder2.SetUpdatesAttributeName("value");
                __builder2.AddElementReferenceCapture(64, (__value) => { input3 = __value; });
                __builder2.CloseElement();
                __builder2.AddMarkupContent(65, "\r\n                        ");
                __builder2.OpenElement(66, "input");
                __builder2.AddAttribute(67, "inputmode", "numeric");
                __builder2.AddAttribute(68, "maxlength", "1");
                __builder2.AddAttribute(69, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (__e) =>
                        {
                            return FocusNextInput(__e, input5);
                        }
                    ));
                __builder2.AddAttribute(70, "onkeyup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input3.FocusAsync();
                            }
                        }
                    ));
                __builder2.AddAttribute(71, "class", "input-code-app");
                __builder2.AddAttribute(72, "value", field4);
                __builder2.AddAttribute(73, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder<string>(
                        this, __value => field4 = __value, field4));
                __builder2.AddAttribute(74, "b-bcqc3qz7f6");
                __builder2.SetUpdatesAttributeName("value");
                __builder2.AddElementReferenceCapture(75, (__value) => { input4 = __value; });
                __builder2.CloseElement();
                __builder2.AddMarkupContent(76, "\r\n                        ");
                __builder2.OpenElement(77, "input");
                __builder2.AddAttribute(78, "inputmode", "numeric");
                __builder2.AddAttribute(79, "maxlength", "1");
                __builder2.AddAttribute(80, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (__e) =>
                        {
                            return FocusNextInput(__e, input6);
                        }
                    ));
                __builder2.AddAttribute(81, "onkeyup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input4.FocusAsync();
                            }
                        }
                    ));
                __builder2.AddAttribute(82, "class", "input-code-app");
                __builder2.AddAttribute(83, "value", field5);
                __builder2.AddAttribute(84, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder<string>(
                        this, __value => field5 = __value, field5));
                __builder2.AddAttribute(85, "b-bcqc3qz7f6");
                __builder2.SetUpdatesAttributeName("value");
                __builder2.AddElementReferenceCapture(86, (__value) => { input5 = __value; });
                __builder2.CloseElement();
                __builder2.AddMarkupContent(87, "\r\n                        ");
                __builder2.OpenElement(88, "input");
                __builder2.AddAttribute(89, "inputmode", "numeric");
                __builder2.AddAttribute(90, "maxlength", "1");
                __builder2.AddAttribute(91, "onkeyup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input5.FocusAsync();
                            }
                        }
                    ));
                __builder2.AddAttribute(92, "class", "input-code-app");
                __builder2.AddAttribute(93, "value", field6);
                __builder2.AddAttribute(94, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder<string>(
                        this, __value => field6 = __value, field6));
                __builder2.AddAttribute(95, "b-bcqc3qz7f6");
                __builder2.SetUpdatesAttributeName("value");
                __builder2.AddElementReferenceCapture(96, (__value) => { input6 = __value; });
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(97, "\r\n                    ");
                __builder2.OpenElement(98, "div");
                __builder2.AddAttribute(99, "style", "display:flex; justify-content:center");
                __builder2.AddAttribute(100, "b-bcqc3qz7f6");
                __builder2.OpenElement(101, "button");
                __builder2.AddAttribute(102, "class", "btn-success");
                __builder2.AddAttribute(103, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ConfirmCode));
                __builder2.AddAttribute(104, "b-bcqc3qz7f6");
                __builder2.AddContent(105, "Confirmar");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(106, "\r\n\r\n                ");
                __builder2.OpenElement(107, "div");
                __builder2.AddAttribute(108, "class", "container-btn-create-user");
                __builder2.AddAttribute(109, "b-bcqc3qz7f6");
                __builder2.OpenElement(110, "p");
                __builder2.AddAttribute(111, "class", "title-code");
                __builder2.AddAttribute(112, "b-bcqc3qz7f6");
                __builder2.AddMarkupContent(113, "Não recebeu o código? Tente novamente em ");
                // counter is a nullable int; once it becomes null, both / and % give null and the
                // format writes an empty value for each part. The text then reads "Tente novamente
                // em :" with nothing around the colon. Example: 180 shows "3:00" and 65 shows
                // "1:05".
                __builder2.AddContent(114, string.Format("{0:0}:{1:00}", counter / 60, counter % 60));
                __builder2.CloseElement();
                // While disabled equals "disabled", both resend buttons carry the HTML disabled
                // attribute. After the countdown ends and the field is cleared, the other branch
                // renders clickable buttons.
                if (disabled == "disabled")
                {
                    __builder2.OpenElement(115, "button");
                    __builder2.AddAttribute(116, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ResendEmail));
                    __builder2.AddAttribute(117, "class", "btn-create-user btn-create-user-web " + (disabled));
                    __builder2.AddAttribute(118, "disabled");
                    __builder2.AddAttribute(119, "b-bcqc3qz7f6");
                    __builder2.AddContent(120, "Reenviar por e-mail");
                    __builder2.CloseElement();
                }
                else
                {
                    __builder2.OpenElement(121, "button");
                    __builder2.AddAttribute(122, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ResendEmail));
                    __builder2.AddAttribute(123, "class", "btn-create-user btn-create-user-web");
                    __builder2.AddAttribute(124, "b-bcqc3qz7f6");
                    __builder2.AddContent(125, "Reenviar por e-mail");
                    __builder2.CloseElement();
                }
                if (disabled == "disabled")
                {
                    __builder2.OpenElement(126, "button");
                    __builder2.AddAttribute(127, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ResendSms));
                    __builder2.AddAttribute(128, "class", "btn-create-user btn-create-user-web " + (disabled));
                    __builder2.AddAttribute(129, "disabled");
                    __builder2.AddAttribute(130, "b-bcqc3qz7f6");
                    __builder2.AddContent(131, "Reenviar por sms");
                    __builder2.CloseElement();
                }
                else
                {
                    __builder2.OpenElement(132, "button");
                    __builder2.AddAttribute(133, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ResendSms));
                    __builder2.AddAttribute(134, "class", "btn-create-user btn-create-user-web " + (disabled));
                    __builder2.AddAttribute(135, "b-bcqc3qz7f6");
                    __builder2.AddContent(136, "Reenviar por sms");
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
                __builder2.AddMarkupContent(137, "\r\n                ");
                __builder2.OpenElement(138, "div");
                __builder2.AddAttribute(139, "style", "display: flex; justify-content: center; margin-top: 35px;");
                __builder2.AddAttribute(140, "b-bcqc3qz7f6");
                __builder2.OpenElement(141, "div");
                __builder2.AddAttribute(142, "style", "display: flex;color: #FF5601;font-weight: 500;");
                __builder2.AddAttribute(143, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, HelpDesk));
                __builder2.AddAttribute(144, "b-bcqc3qz7f6");
                __builder2.AddMarkupContent(145, "<span class=\"material-symbols-outlined icon-help-desk\" b-bcqc3qz7f6>contact_support</span>\r\n                        ");
                __builder2.AddMarkupContent(146, "<h6 style=\"display: flex;margin: 2px 0 0;\" b-bcqc3qz7f6><u b-bcqc3qz7f6>Precisa de ajuda?</u></h6>");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }
    }

    /// <summary>
    /// The countdown starts only after the first render, so the timer is created once per component
    /// instance; Dispose stops it when the page goes away.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            StartTimer();

            // When the cascaded user is null or has no e-mail, the page sends the visitor back to
            // the first step, because every API call on this page is keyed by user.Email. The
            // timer has already started by then.
            if (String.IsNullOrWhiteSpace(user?.Email))
            {
                navigator.NavigateTo("create");
            }
        }
    }

    /// <summary>
    /// Joins the six boxes and asks the API to confirm the result. The loading overlay shown at the
    /// start is hidden at the end on every normal path; if an awaited call throws, the overlay
    /// stays on screen.
    /// </summary>
    public async Task ConfirmCode()
    {
        await js.ShowLoading();

        string versionAppLog = info.Version;
        // A null field adds nothing to the concatenation. The length check below therefore catches
        // empty boxes, but it does not check that the characters are digits.
        string code = field1 + field2 + field3 + field4 + field5 + field6;

        // Only a joined length of exactly 6 reaches the server. With maxlength 1 on each box, this
        // requires every box to hold one character.
        if (code.Length == 6)
        {
            var response = await obvavoService.CodeConfirmation(user.Email, code);

            // The response text decides the outcome. A response containing "OK" anywhere counts as
            // success, and it is checked before the "Código inválido!" prefix.
            if (response.Contains("OK"))
            {
                firebase.Log(user.Email, "create_user_validate", "method");

                // The analytic is recorded only after the Firebase log and before navigation, so a
                // failure in the analytics call stops the move to the completion page.
                await api.CreateAnalyticWithoutLogin(new Analytic()
                {
                    ActionTypeId = 3,
                    Detail = new
                    {
                        app = "create_user",
                        name = "create_user_validate",
                        email = user.Email,
                        version = versionAppLog,
                        platform = "android"
                    }.ToJson()
                });

                navigator.NavigateTo("/createusercomplete");
            }
            else if (response.StartsWith("Código inválido!"))
            {
                popup.Open("Atenção!", "O código inválido", "Revise o código digitado e tente novamente", "warning", PopStyle.Warning);
                
                // ActionTypeId 14 is used for both failure events below, which are told apart only
                // by the name field. The code the user typed is sent in the detail.
                await api.CreateAnalyticWithoutLogin(new Analytic()
                {
                    ActionTypeId = 14,
                    Detail = new
                    {
                        app = "create_user",
                        name = "create_user_validate_fail",
                        detail = code,
                        email = user.Email,
                        version = versionAppLog,
                        platform = "android"
                    }.ToJson()
                });
            }

            else
            {
                popup.Open("Atenção!", "Ocorreu um erro durante o envio do código.", "Verifique sua caixa de entrada ou tente novamente mais tarde!", "warning", PopStyle.Warning);
                
                await api.CreateAnalyticWithoutLogin(new Analytic()
                {
                    ActionTypeId = 14,
                    Detail = new
                    {
                        app = "create_user",
                        name = "create_user_fail_send_code",
                        detail = code,
                        email = user.Email,
                        version = versionAppLog,
                        platform = "android"
                    }.ToJson()
                });
            }
        }
        else
        {
            popup.Open("Atenção!", "É necessario preencher os campos a cima", "Verifique sua caixa de entrada e preencha o código", "warning", PopStyle.Warning);
        }

        await js.HideLoading();
    }

    /// <summary>
    /// The interval is 1000 ms, so each Elapsed event takes one second off the counter. The timer
    /// raises events on a thread-pool thread, not the renderer's thread.
    /// </summary>
    public void StartTimer()
    {
        aTimer = new System.Timers.Timer(1000);
        // Hook up the Elapsed event for the timer. 
        aTimer.Elapsed += CountDownTimer;
        aTimer.Enabled = true;
    }

    public void Dispose() => aTimer?.Dispose();

    /// <summary>
    /// Runs off the render thread. That is why the tick goes through InvokeAsync, which runs it on
    /// the component's dispatcher, in turn with the resend handlers that reset the same fields.
    /// </summary>
    public void CountDownTimer(Object source, ElapsedEventArgs e)
    {
        InvokeAsync(() =>
        {
            counter--;

            // When the counter reaches zero, the resend buttons are enabled and the counter is set
            // to null. From then on, counter-- on a null int? stays null and never equals 0 again,
            // so later ticks only re-render. A resend sets the counter back to 180, and the timer
            // keeps ticking from there.
            if (counter == 0)
            {
                disabled = "";
                counter = null;
            }

            StateHasChanged();
        });
    }

    private async Task FocusNextInput(ChangeEventArgs e, ElementReference nextInput)
    {
        // e.Value is the box's current text. Focus moves only when exactly one character is
        // present, so clearing a box does not move focus forward.
        if (e.Value.ToString().Length == 1)
        {
            await nextInput.FocusAsync();
        }
    }

    /// <summary>
    /// Asks the API to send the code again by e-mail, for the user's e-mail. The analytic is sent
    /// before the state reset, so a failure there leaves the buttons and counter unchanged.
    /// </summary>
    async Task ResendEmail()
    {
        await js.ShowLoading();
        string returnMessage = await api.ResendEmail(user.Email);

        string version = info.Version;

        await api.CreateAnalyticWithoutLogin(new Analytic()
        {
            ActionTypeId = 3,
            Detail = new
            {
                app = "create_user",
                name = "create_user_resend_email",
                email = user.Email,
                version = version,
                platform = "android"
            }.ToJson()
        });

        // Disables both resend buttons again and restarts the countdown at 180 seconds, which the
        // tick shows as 3:00. The next StateHasChanged, from the tick or from the end of the
        // handler, applies this change.
        disabled = "disabled";
        counter = 180;
        sendType = "E-mail";
        await js.HideLoading();

        // A message that neither contains "OK" nor starts with "Falha ao reenviar" opens no popup,
        // so the user gets no feedback for that case.
        if (returnMessage.Contains("OK"))
        {
            popup.Open("", "E-mail reenviado!", "Seu e-mail deve chegar em até 5 minutos.", "done", PopStyle.Success);
        }
        else if (returnMessage.StartsWith("Falha ao reenviar"))
        {
            popup.Open("", "Falha ao reenviar e-mail!", "Verifique sua caixa de entrada ou tente novamente mais tarde.", "done", PopStyle.Warning);
        }

        await js.UpdateMasks();
    }

    async Task ResendSms()
    {
        await js.ShowLoading();
        // The SMS resend is keyed by the e-mail as well, not the phone number.
        string returnMessage = await api.ResendSms(user.Email);

        string version = info.Version;

        await api.CreateAnalyticWithoutLogin(new Analytic()
        {
            ActionTypeId = 3,
            Detail = new
            {
                app = "create_user",
                name = "create_user_resend_sms",
                email = user.Email,
                version = version,
                platform = "android"
            }.ToJson()
        });

        disabled = "disabled";
        counter = 180;
        sendType = "Sms";
        await js.HideLoading();

        if (returnMessage.Contains("OK"))
        {
            popup.Open("", "Sms reenviado!", "Seu sms deve chegar em até 5 minutos.", "done", PopStyle.Success);
        }
        else if (returnMessage.StartsWith("Falha ao reenviar"))
        {
            popup.Open("", "Falha ao reenviar sms!", "Verifique em suas mensagens ou tente novamente mais tarde.", "done", PopStyle.Warning);
        }

        await js.UpdateMasks();
    }

    async Task Login()
    {
        navigator.NavigateTo("/login");
        await js.UpdateMasks();
    }

    async Task ToFirstStep()
    {
        navigator.NavigateTo("/create");
        await js.UpdateMasks();
    }

    /// <summary>
    /// Navigation starts before the analytic is sent, so the event is recorded even though the page
    /// is leaving. The helpdesk event has no email field, because it can be raised before the
    /// account exists.
    /// </summary>
    async Task HelpDesk()
    {
        navigator.NavigateTo("/helpdeskexternal");

        string versionAppLog = info.Version;

        await api.CreateAnalyticWithoutLogin(new Analytic()
        {
            ActionTypeId = 3,
            Detail = new
            {
                app = "create_user",
                name = "helpdesk",
                version = versionAppLog,
                platform = "android"
            }.ToJson()
        });

        await js.UpdateMasks();
    }

    async Task HelpDeskWeb()
    {
        navigator.NavigateTo("/centraldeajuda#faleconosco");

        string versionAppLog = info.Version;

        await api.CreateAnalyticWithoutLogin(new Analytic()
        {
            ActionTypeId = 3,
            Detail = new
            {
                app = "create_user",
                name = "helpdesk",
                version = versionAppLog,
                platform = "android"
            }.ToJson()
        });

        await js.UpdateMasks();
    }
}
