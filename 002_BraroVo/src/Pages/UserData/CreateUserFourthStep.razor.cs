/*
 * Renders the mobile-only page where a new user types the six-digit confirmation code sent by
 * e-mail or SMS, and handles confirming and resending it. BuildRenderTree lays out six
 * one-character inputs whose change binders fill field1 to field6, while input and keyup handlers
 * move focus forward or back through the captured element references. After the first render a
 * one-second timer counts counter down from 180; at zero the resend buttons unlock, and each
 * resend sets it back to 180 and locks them again. ConfirmCode joins the six fields, asks the API
 * to check the code for the cascaded user's e-mail, logs an analytic for each server outcome and
 * moves to the completion page on success.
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
using System;
using System.Threading.Tasks;
using System.Timers;

namespace BraroVo.Pages.UserData;

/// <summary>
/// The sendType segment is the channel name shown in the heading; the page compares it with "Sms"
/// and "E-mail", and the resend handlers overwrite it with those same two values.
/// </summary>
[Route("/createuserfourthstep/{sendType}")]
[Layout(typeof(Shared.Layout.NewUserLayout))]
public class CreateUserFourthStep : ComponentBase, IDisposable
{
    /// <summary>
    /// Only Version is read from it, and it goes into every analytic detail as version.
    /// </summary>
    [Inject]
    private ApplicationInfo info { get; set; }
    /// <summary>
    /// Used only by ConfirmCode to check the code; analytics and resends go through api, the other
    /// injected ObvavoApiService property.
    /// </summary>
    [Inject]
    private ObvavoApiService obvavoService { get; set; }
    /// <summary>
    /// BuildRenderTree emits markup only when Platform is Mobile; on any other platform the page
    /// renders nothing, though OnAfterRender still starts the timer and runs the redirect check.
    /// </summary>
    [Inject]
    private ThemeState themeState { get; set; } = default!;
    /// <summary>
    /// Receives a single Log call, made when the server accepts the code.
    /// </summary>
    [Inject]
    private IFirebaseAnalyticsService firebase { get; set; }
    [Inject]
    private ILocalStorageService localStorage { get; set; } = default!;
    [Inject]
    private NavigationManager navigator { get; set; } = default!;
    [Inject]
    private CepApiService cep { get; set; } = default!;
    /// <summary>
    /// Supplies ShowLoading, HideLoading and UpdateMasks; each handler that shows the loading state
    /// hides it again before returning normally.
    /// </summary>
    [Inject]
    private JavaScriptWrapper js { get; set; }
    /// <summary>
    /// Carries the resend requests and every CreateAnalyticWithoutLogin call on this page.
    /// </summary>
    [Inject]
    private ObvavoApiService api { get; set; } = default!;

    /// <summary>
    /// Every message to the user goes through Open with four strings and a PopStyle.
    /// </summary>
    [CascadingParameter]
    public Shared.Popup popup { get; set; }
    [CascadingParameter]
    public SearchStatus SearchStatus { get; set; } = default!;
    /// <summary>
    /// Email keys the confirmation and both resend requests; Phone is shown whenever sendType is
    /// anything other than "E-mail".
    /// </summary>
    [CascadingParameter]
    public TrialClient user { get; set; }
    [Parameter]
    public string sendType { get; set; }

    /// <summary>
    /// Passed as the Title parameter of BodyPages.
    /// </summary>
    string title = "REALIZE SEU CADASTRO";
    /// <summary>
    /// Holds either "disabled" or the empty string; rendering compares it with "disabled" to choose
    /// the locked or unlocked resend buttons and also appends it to their class list.
    /// </summary>
    string disabled = "disabled";
    /// <summary>
    /// Each field holds the digit from one box; the binders write it on the change event, not on
    /// every keystroke. A box never changed stays null, which concatenates as nothing in
    /// ConfirmCode.
    /// </summary>
    string field1, field2, field3, field4, field5, field6;
    /// <summary>
    /// Filled by AddElementReferenceCapture during rendering and used as focus targets, so they
    /// only point at real elements after the first render.
    /// </summary>
    ElementReference input1, input2, input3, input4, input5, input6;

    /// <summary>
    /// Seconds left before resending unlocks, 180 being three minutes. It becomes null at zero,
    /// after which the tick's decrement leaves it null and the zero test never fires again until a
    /// resend sets it back to 180.
    /// </summary>
    int? counter = 180;

    /// <summary>
    /// Created once in StartTimer and left running; a resend only resets counter, so the same timer
    /// drives every later countdown.
    /// </summary>
    private System.Timers.Timer aTimer;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // No else branch: other platforms get an empty page.
        if (themeState.Platform == Platform.Mobile)
        {
            builder.AddMarkupContent(0, "<div class=\"content-logo\" b-bcqc3qz7f6><img style=\"max-width: 230px;\" src=\"_content/BraroVo/images/logos/TelteZo_Logo.png\" alt=\"logo\" b-bcqc3qz7f6></div>");
            builder.OpenComponent<Shared.Layout.BodyPages>(1);
            builder.AddComponentParameter(2, "Title", title);
            // Everything inside the BodyPages body is built in this ChildContent fragment.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(4, "div");
                content.AddAttribute(5, "style", "margin: 0px 20px; overflow-y: auto;min-height: 100vh;");
                content.AddAttribute(6, "b-bcqc3qz7f6");
                content.AddMarkupContent(7, "<div class=\"container-pagination\" b-bcqc3qz7f6><p style=\"background-color: #74b30a\" class=\"create-user-pagination\" b-bcqc3qz7f6><span class=\"material-symbols-outlined\" b-bcqc3qz7f6>\r\n                        receipt_long\r\n                    </span></p>\r\n                <p style=\"background-color: #74b30a\" class=\"trace\" b-bcqc3qz7f6></p>\r\n                <p style=\"background-color: #74b30a\" class=\"create-user-pagination circle-pagination-first\" b-bcqc3qz7f6><span class=\"material-symbols-outlined\" b-bcqc3qz7f6>\r\n                        person\r\n                    </span></p>\r\n                <p style=\"background-color: #74b30a\" class=\"trace\" b-bcqc3qz7f6></p>\r\n                <p class=\"create-user-pagination circle-pagination-first\" b-bcqc3qz7f6><span class=\"material-symbols-outlined\" b-bcqc3qz7f6>\r\n                        lock_open\r\n                    </span></p></div>\r\n            ");
                content.OpenElement(8, "div");
                content.AddAttribute(9, "style", "margin-bottom: 57px;");
                content.AddAttribute(10, "b-bcqc3qz7f6");
                content.OpenElement(11, "div");
                content.AddAttribute(12, "style", "margin: 25px 0 35px 0;");
                content.AddAttribute(13, "b-bcqc3qz7f6");
                content.OpenElement(14, "h6");
                content.AddAttribute(15, "class", "title-create-user");
                content.AddAttribute(16, "b-bcqc3qz7f6");
                content.AddMarkupContent(17, "\r\n                        Digite o código de 6 dígitos enviado por ");
                content.AddContent(18, sendType);
                content.AddMarkupContent(19, " para confirmar seu cadastro!\r\n                    ");
                content.CloseElement();
                content.AddMarkupContent(20, "\r\n                    ");
                content.OpenElement(21, "p");
                content.AddAttribute(22, "class", "title-code");
                content.AddAttribute(23, "b-bcqc3qz7f6");
                content.AddMarkupContent(24, "\r\n                        O código foi enviado para o ");
                // The label depends on sendType: exactly "Sms" shows the phone label, any other
                // value the e-mail label.
                content.AddContent(25, sendType == "Sms" ? "número:  " : "e-mail:  ");
                content.OpenElement(26, "b");
                content.AddAttribute(27, "style", "font-size: 15px;");
                content.AddAttribute(28, "b-bcqc3qz7f6");
                // The address uses its own test: only "E-mail" shows user.Email, every other value
                // shows user.Phone.
                content.AddContent(29, sendType == "E-mail" ? user.Email : user.Phone);
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(30, "\r\n                    ");
                content.OpenElement(31, "div");
                content.AddAttribute(32, "style", "display:flex; justify-content:center; margin-bottom:30px");
                content.AddAttribute(33, "b-bcqc3qz7f6");
                content.OpenElement(34, "input");
                content.AddAttribute(35, "inputmode", "numeric");
                content.AddAttribute(36, "maxlength", "1");
                // oninput fires on each keystroke; once the box holds one character FocusNextInput
                // jumps to input2. The boxes chain this way up to input6.
                content.AddAttribute(37, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (e) =>
                        {
                            return FocusNextInput(e, input2);
                        }
                    ));
                content.AddAttribute(38, "class", "input-code-app");
                content.AddAttribute(39, "value", field1);
                // The binder writes field1 only when the change event fires;
                // SetUpdatesAttributeName below tells the renderer that this binder owns the value
                // attribute, so the diff keeps it in step with what was typed.
                content.AddAttribute(40, "onchange", EventCallback.Factory.CreateBinder<string>(
                        this, value => field1 = value, field1));
                content.AddAttribute(41, "b-bcqc3qz7f6");
                content.SetUpdatesAttributeName("value");
                content.AddElementReferenceCapture(42, (value) => { input1 = value; });
                content.CloseElement();
                content.AddMarkupContent(43, "\r\n                        ");
                content.OpenElement(44, "input");
                content.AddAttribute(45, "inputmode", "numeric");
                content.AddAttribute(46, "maxlength", "1");
                content.AddAttribute(47, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (e) =>
                        {
                            return FocusNextInput(e, input3);
                        }
                    ));
                // Backspace in any box from the second on moves focus to the previous box. It runs
                // on keyup, after the browser has already removed the character, so one press
                // clears this box and steps back; the first box has no such handler.
                content.AddAttribute(48, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input1.FocusAsync();
                            }
                        }
                    ));
                content.AddAttribute(49, "class", "input-code-app");
                content.AddAttribute(50, "value", field2);
                content.AddAttribute(51, "onchange", EventCallback.Factory.CreateBinder<string>(
                        this, value => field2 = value, field2));
                content.AddAttribute(52, "b-bcqc3qz7f6");
                content.SetUpdatesAttributeName("value");
                content.AddElementReferenceCapture(53, (value) => { input2 = value; });
                content.CloseElement();
                content.AddMarkupContent(54, "\r\n                        ");
                content.OpenElement(55, "input");
                content.AddAttribute(56, "inputmode", "numeric");
                content.AddAttribute(57, "maxlength", "1");
                content.AddAttribute(58, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (e) =>
                        {
                            return FocusNextInput(e, input4);
                        }
                    ));
                content.AddAttribute(59, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input2.FocusAsync();
                            }
                        }
                    ));
                content.AddAttribute(60, "class", "input-code-app");
                content.AddAttribute(61, "value", field3);
                content.AddAttribute(62, "onchange", EventCallback.Factory.CreateBinder<string>(
                        this, value => field3 = value, field3));
                content.AddAttribute(63, "b-bcqc3qz7f6");
                content.SetUpdatesAttributeName("value");
                content.AddElementReferenceCapture(64, (value) => { input3 = value; });
                content.CloseElement();
                content.AddMarkupContent(65, "\r\n                        ");
                content.OpenElement(66, "input");
                content.AddAttribute(67, "inputmode", "numeric");
                content.AddAttribute(68, "maxlength", "1");
                content.AddAttribute(69, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (e) =>
                        {
                            return FocusNextInput(e, input5);
                        }
                    ));
                content.AddAttribute(70, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input3.FocusAsync();
                            }
                        }
                    ));
                content.AddAttribute(71, "class", "input-code-app");
                content.AddAttribute(72, "value", field4);
                content.AddAttribute(73, "onchange", EventCallback.Factory.CreateBinder<string>(
                        this, value => field4 = value, field4));
                content.AddAttribute(74, "b-bcqc3qz7f6");
                content.SetUpdatesAttributeName("value");
                content.AddElementReferenceCapture(75, (value) => { input4 = value; });
                content.CloseElement();
                content.AddMarkupContent(76, "\r\n                        ");
                content.OpenElement(77, "input");
                content.AddAttribute(78, "inputmode", "numeric");
                content.AddAttribute(79, "maxlength", "1");
                content.AddAttribute(80, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (e) =>
                        {
                            return FocusNextInput(e, input6);
                        }
                    ));
                content.AddAttribute(81, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input4.FocusAsync();
                            }
                        }
                    ));
                content.AddAttribute(82, "class", "input-code-app");
                content.AddAttribute(83, "value", field5);
                content.AddAttribute(84, "onchange", EventCallback.Factory.CreateBinder<string>(
                        this, value => field5 = value, field5));
                content.AddAttribute(85, "b-bcqc3qz7f6");
                content.SetUpdatesAttributeName("value");
                content.AddElementReferenceCapture(86, (value) => { input5 = value; });
                content.CloseElement();
                content.AddMarkupContent(87, "\r\n                        ");
                content.OpenElement(88, "input");
                content.AddAttribute(89, "inputmode", "numeric");
                content.AddAttribute(90, "maxlength", "1");
                // The last box has no oninput handler, so typing the sixth digit leaves focus in
                // this box.
                content.AddAttribute(91, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(
                        this, async (e) =>
                        {
                            if (e.Key == "Backspace")
                            {
                                await input5.FocusAsync();
                            }
                        }
                    ));
                content.AddAttribute(92, "class", "input-code-app");
                content.AddAttribute(93, "value", field6);
                content.AddAttribute(94, "onchange", EventCallback.Factory.CreateBinder<string>(
                        this, value => field6 = value, field6));
                content.AddAttribute(95, "b-bcqc3qz7f6");
                content.SetUpdatesAttributeName("value");
                content.AddElementReferenceCapture(96, (value) => { input6 = value; });
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(97, "\r\n                    ");
                content.OpenElement(98, "div");
                content.AddAttribute(99, "style", "display:flex; justify-content:center");
                content.AddAttribute(100, "b-bcqc3qz7f6");
                content.OpenElement(101, "button");
                content.AddAttribute(102, "class", "btn-success");
                // Clicking runs ConfirmCode with whatever the binders have stored so far.
                content.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmCode));
                content.AddAttribute(104, "b-bcqc3qz7f6");
                content.AddContent(105, "Confirmar");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(106, "\r\n\r\n                ");
                content.OpenElement(107, "div");
                content.AddAttribute(108, "class", "container-btn-create-user");
                content.AddAttribute(109, "b-bcqc3qz7f6");
                content.OpenElement(110, "p");
                content.AddAttribute(111, "class", "title-code");
                content.AddAttribute(112, "b-bcqc3qz7f6");
                content.AddMarkupContent(113, "Não recebeu o código? Tente novamente em ");
                // Formats the remaining seconds as m:ss, e.g. 180 gives 3:00 and 65 gives 1:05.
                // Once counter is null both lifted operations yield null, which string.Format
                // prints as empty, leaving only the colon.
                content.AddContent(114, string.Format("{0:0}:{1:00}", counter / 60, counter % 60));
                content.CloseElement();
                // The locked and unlocked variants use separate sequence numbers, so when disabled
                // changes the diff replaces the button instead of patching attributes across
                // branches.
                if (disabled == "disabled")
                {
                    content.OpenElement(115, "button");
                    content.AddAttribute(116, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResendEmail));
                    content.AddAttribute(117, "class", "btn-create-user btn-create-user-web " + (disabled));
                    content.AddAttribute(118, "disabled");
                    content.AddAttribute(119, "b-bcqc3qz7f6");
                    content.AddContent(120, "Reenviar por e-mail");
                    content.CloseElement();
                }
                else
                {
                    content.OpenElement(121, "button");
                    content.AddAttribute(122, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResendEmail));
                    content.AddAttribute(123, "class", "btn-create-user btn-create-user-web");
                    content.AddAttribute(124, "b-bcqc3qz7f6");
                    content.AddContent(125, "Reenviar por e-mail");
                    content.CloseElement();
                }
                // Same choice for the SMS button, again with its own sequence numbers per branch.
                if (disabled == "disabled")
                {
                    content.OpenElement(126, "button");
                    content.AddAttribute(127, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResendSms));
                    content.AddAttribute(128, "class", "btn-create-user btn-create-user-web " + (disabled));
                    content.AddAttribute(129, "disabled");
                    content.AddAttribute(130, "b-bcqc3qz7f6");
                    content.AddContent(131, "Reenviar por sms");
                    content.CloseElement();
                }
                else
                {
                    content.OpenElement(132, "button");
                    content.AddAttribute(133, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResendSms));
                    content.AddAttribute(134, "class", "btn-create-user btn-create-user-web " + (disabled));
                    content.AddAttribute(135, "b-bcqc3qz7f6");
                    content.AddContent(136, "Reenviar por sms");
                    content.CloseElement();
                }
                content.CloseElement();
                content.AddMarkupContent(137, "\r\n                ");
                content.OpenElement(138, "div");
                content.AddAttribute(139, "style", "display: flex; justify-content: center; margin-top: 35px;");
                content.AddAttribute(140, "b-bcqc3qz7f6");
                content.OpenElement(141, "div");
                content.AddAttribute(142, "style", "display: flex;color: #FF5601;font-weight: 500;");
                // The whole help block, icon and text, is the click target for HelpDesk.
                content.AddAttribute(143, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HelpDesk));
                content.AddAttribute(144, "b-bcqc3qz7f6");
                content.AddMarkupContent(145, "<span class=\"material-symbols-outlined icon-help-desk\" b-bcqc3qz7f6>contact_support</span>\r\n                        ");
                content.AddMarkupContent(146, "<h6 style=\"display: flex;margin: 2px 0 0;\" b-bcqc3qz7f6><u b-bcqc3qz7f6>Precisa de ajuda?</u></h6>");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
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

            // The timer is started before this check, so it runs even when the user is sent away.
            // A missing cascaded user or a blank e-mail navigates to "create", resolved against
            // the base URI.
            if (String.IsNullOrWhiteSpace(user?.Email))
            {
                navigator.NavigateTo("create");
            }
        }
    }

    /// <summary>
    /// Joins the six boxes; only exactly six characters go to the server, so a box left empty leads
    /// to the fill-in popup instead, e.g. digits 1 to 6 give "123456". The reply is matched by
    /// text: containing "OK" is success, starting with "Código inválido!" is a wrong code, and
    /// anything else is treated as a send failure. Each server outcome logs one analytic; the local
    /// length failure logs none.
    /// </summary>
    public async Task ConfirmCode()
    {
        await js.ShowLoading();

        string versionAppLog = info.Version;
        string code = field1 + field2 + field3 + field4 + field5 + field6;

        if (code.Length == 6)
        {
            var response = await obvavoService.CodeConfirmation(user.Email, code);

            // A Contains test, not equality, so any reply with OK in it counts, and it is checked
            // before the invalid-code prefix.
            if (response.Contains("OK"))
            {
                firebase.Log(user.Email, "create_user_validate", "method");

                // Success events on this page use ActionTypeId 3 and failure events use 14.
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

                // Navigation waits for the analytic call above to finish.
                navigator.NavigateTo("/createusercomplete");
            }
            else if (response.StartsWith("Código inválido!"))
            {
                // The popup opens before the analytic is awaited; the failure analytic records the
                // typed code in its detail.
                popup.Open("Atenção!", "O código inválido", "Revise o código digitado e tente novamente", "warning", PopStyle.Warning);
                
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
            // Reached when fewer than six characters were joined; no server call or analytic
            // happens here.
            popup.Open("Atenção!", "É necessario preencher os campos a cima", "Verifique sua caixa de entrada e preencha o código", "warning", PopStyle.Warning);
        }

        // Runs on every path that returns normally, including the incomplete-code branch.
        await js.HideLoading();
    }

    public void StartTimer()
    {
        // A 1000 ms interval gives one tick per second; AutoReset keeps its default of true, so
        // the timer fires repeatedly until disposed.
        aTimer = new System.Timers.Timer(1000);
        // Hook up the Elapsed event for the timer. 
        aTimer.Elapsed += CountDownTimer;
        aTimer.Enabled = true;
    }

    /// <summary>
    /// aTimer is still null if the component is disposed before its first render, hence the
    /// null-conditional.
    /// </summary>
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

            // Starting from 180, the 180th tick reaches 0: the resend buttons unlock and counter
            // becomes null.
            if (counter == 0)
            {
                disabled = "";
                counter = null;
            }

            // Called on every tick, also after counter is null, so the page re-renders once per
            // second while the timer lives.
            StateHasChanged();
        });
    }

    /// <summary>
    /// Moves focus only when the box now holds exactly one character; clearing a box gives length 0
    /// and leaves focus where it is.
    /// </summary>
    private async Task FocusNextInput(ChangeEventArgs e, ElementReference nextInput)
    {
        if (e.Value.ToString().Length == 1)
        {
            await nextInput.FocusAsync();
        }
    }

    /// <summary>
    /// Requests a resend to user.Email and logs the attempt whatever the reply, then relocks the
    /// buttons, restarts the countdown and sets sendType to "E-mail" so the heading and shown
    /// address follow. A reply containing "OK" shows the success popup, one starting with "Falha ao
    /// reenviar" the failure popup, and any other reply shows nothing. As an EventCallback it is
    /// followed by a re-render that shows 3:00 and the locked buttons.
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

        // Resetting counter is enough to restart the countdown: the running timer decrements it
        // from the next tick, and a null counter left by a finished countdown is replaced.
        disabled = "disabled";
        counter = 180;
        sendType = "E-mail";
        await js.HideLoading();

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

    /// <summary>
    /// Mirrors ResendEmail for SMS; the request is still keyed by user.Email, and setting sendType
    /// to "Sms" switches both the label and the shown address to the phone.
    /// </summary>
    async Task ResendSms()
    {
        await js.ShowLoading();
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

    /// <summary>
    /// Navigates to the login page, then awaits UpdateMasks.
    /// </summary>
    async Task Login()
    {
        navigator.NavigateTo("/login");
        await js.UpdateMasks();
    }

    /// <summary>
    /// Returns to the first sign-up step at /create, then awaits UpdateMasks.
    /// </summary>
    async Task ToFirstStep()
    {
        navigator.NavigateTo("/create");
        await js.UpdateMasks();
    }

    /// <summary>
    /// Requests navigation first and logs the analytic afterwards; unlike the code events, this
    /// analytic carries no e-mail.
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

    /// <summary>
    /// Logs the same helpdesk analytic as HelpDesk, under the same name, but targets the contact
    /// anchor of the help centre page.
    /// </summary>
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
