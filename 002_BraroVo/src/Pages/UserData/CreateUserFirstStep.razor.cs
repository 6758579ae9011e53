/*
 * Runs the first step of user sign-up on mobile: a form built by hand in the render tree whose
 * inputs write straight into the cascaded TrialClient, with checks on blur and a full check on
 * submit. On any other platform the page renders nothing. The requerid* fields hold the CSS class,
 * "visible" or "invisible", that shows each field's error text. DocumentMask switches between the
 * CPF and CNPJ masks, and each render re-applies the JavaScript masks to the inputs. A CEP lookup
 * fills the address, city and state, and the "Avançar" button moves to the second step only when
 * isValid passes.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Layout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BraroVo.Shared.Components;
using BraroVo.Models.GoogleAnalytics;
namespace BraroVo.Pages.UserData
{
    /// <summary>
    /// Serves the /create route inside NewUserLayout.
    /// </summary>
    [Route("/create")]
    [Layout(typeof(NewUserLayout))]

    public class CreateUserFirstStep : ComponentBase
    {


        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ObvavoApiService obvavoService { get; set; }
        [Inject] private ThemeState themeState { get; set; }

        [CascadingParameter] public Popup popup { get; set; }

        [CascadingParameter] public SearchStatus SearchStatus { get; set; }
        /// <summary>
        /// Every input writes its value into this cascaded object rather than into local fields,
        /// and isValid trims the accepted values in place on it.
        /// </summary>
        [CascadingParameter] public TrialClient user { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }

        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private NavigationManager navigator { get; set; }
        [Inject] private CepApiService cep { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }


        [Inject] private ObvavoApiService api { get; set; }


        /// <summary>
        /// Starts empty, so the first render lists only the placeholder option. OnAfterRenderAsync
        /// fills it from the API and then re-renders.
        /// </summary>
        private List<Segment> Segments = new List<Segment>();

        /// <summary>
        /// The first branch takes the CNPJ shape (2.3.3/4-2 digits) and the second the CPF shape
        /// (3.3.3-2). Each separator is optional. The pattern has no anchors, so a match anywhere
        /// in the text is enough.
        /// </summary>
        private Regex documentRegex = new Regex(@"([0-9]{2}[\.]?[0-9]{3}[\.]?[0-9]{3}[\/]?[0-9]{4}[-]?[0-9]{2})|([0-9]{3}[\.]?[0-9]{3}[\.]?[0-9]{3}[-]?[0-9]{2})", RegexOptions.Compiled);

        /// <summary>
        /// Passed to InputLabel as InputJsMask. CpfChanged rewrites it as the user types, and
        /// validaCPF and validaCnpj also rewrite it as a side effect.
        /// </summary>
        private string DocumentMask = "cpf";
        private string PhoneMask = "phone";
        private string CepMask = "cep";


        /// <summary>
        /// Each requerid* field below is a CSS class name, not a flag. It is joined onto the error
        /// text's class so the message shows or hides.
        /// </summary>
        private string title = "REALIZE SEU CADASTRO";
        private bool disableButton = false;
        private bool isRequired = false;
        private string requeridName = "invisible";
        private string requeridSegment = "invisible";
        private string requeridPhone = "invisible";
        private string requeridCPF = "invisible";
        private string requeridSegmentObservation = "invisible";
        private string requeridAddess = "invisible";
        private string requeridCEP = "invisible";

        /// <summary>
        /// Holds the state picked in the form, or the one derived from the CEP lookup. It only
        /// filters the city list and is never stored on user.
        /// </summary>
        private int selectedState;

        private bool sending;
        private bool sendSuccess;


        private string firstPassword;

        private string password;
        private string emailVerify;
        private string cpf;

        #region LAYOUT

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returns before adding any frame, so on other platforms the page is blank.
            if (themeState.Platform != Platform.Mobile)
                return;

            builder.AddMarkupContent(0, "<div class=\"content-logo\"><img style=\"max-width: 230px;\" src=\"_content/BraroVo/images/logos/TelteZo_Logo.png\" alt=\"logo\"></div>");
            builder.OpenComponent<BodyPages>(1);
            builder.AddComponentParameter(2, "Title", title);
            // The form is handed to BodyPages as its ChildContent, so it renders inside that
            // component under the title.
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildForm);
            builder.CloseComponent();
        }

        private void BuildForm(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "margin: 0px 20px; overflow-y: auto;max-height: 100vh;");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "style", "margin-bottom: 340px;");

            builder.AddMarkupContent(4,
                "<div class=\"content-description\"><p style=\"margin: 0; font-size:12px\">" +
                "Preencha as informações abaixo e tenha acesso a <b>consultas ilimitadas</b> no aplicativo <b>mais poderoso </b> do mercado automotivo <b>gratuitamente</b>." +
                "</p></div>");

            builder.AddMarkupContent(5,
                "<div style=\"display: flex;justify-content: center;\">" +
                "<p class=\"create-user-pagination\"><span class=\"material-symbols-outlined\">receipt_long</span></p>" +
                "<p class=\"trace\"></p>" +
                "<p class=\"create-user-pagination\"><span class=\"material-symbols-outlined\">person</span></p>" +
                "<p class=\"trace\"></p>" +
                "<p class=\"create-user-pagination\"><span class=\"material-symbols-outlined\">lock_open</span></p>" +
                "</div>");

            builder.AddMarkupContent(6,
                "<div style=\"display: flex;justify-content: center;align-items: center;\">" +
                "<p style=\"font-weight:900;align-items: center; display: flex;margin-bottom: 0;\">Seu Perfil " +
                "<span style=\"color: #ff9d1d;margin-left: 5px;\" class=\"material-symbols-outlined\">verified</span></p>" +
                "</div>");

            // The class "form" div opened here is closed after the buttons block, before the help
            // link.
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "form");

            // documento
            AddInputLabel(builder, 9, DocumentMask, requeridCPF, 18, "Insira seu CPF ou CNPJ*",
                EventCallback.Factory.Create(this, validDocument),
                "CPF ou CNPJ inválido. Tente novamente.", user.Document,
                EventCallback.Factory.Create<string>(this, CpfChanged));

            // nome
            AddInputLabel(builder, 10, null, requeridName, 50, "Digite seu Nome Completo*",
                EventCallback.Factory.Create(this, validName),
                "O campo nome é obrigatório. Verifique a digitação.", user.Name,
                EventCallback.Factory.Create<string>(this, value => user.Name = value));

            // segmento
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "style", "margin-bottom: 8px; display:grid");
            builder.OpenElement(13, "select");
            builder.AddAttribute(14, "style", "background-color: #FF5601; text-transform: inherit; margin-top: 10px !important; margin-bottom: 0;");
            // BindConverter formats the current value for the select. CreateBinder parses the
            // chosen option back into user.SegmentId's type.
            builder.AddAttribute(15, "value", BindConverter.FormatValue(user.SegmentId));
            builder.AddAttribute(16, "onchange", EventCallback.Factory.CreateBinder(this, value => user.SegmentId = value, user.SegmentId));
            // Tells the renderer that onchange updates "value", so the browser's selection is kept
            // in step with the bound field.
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(17, "option");
            builder.AddAttribute(18, "selected");
            builder.AddAttribute(19, "value", "0");
            builder.AddContent(20, "Selecione o segmento que você atua");
            builder.CloseElement();
            // The option frames in this loop reuse sequence numbers 21 to 23 on each pass. That is
            // how the render tree describes repeated content, since the numbers mark source
            // positions and not items.
            foreach (var segment in Segments)
            {
                builder.OpenElement(21, "option");
                builder.AddAttribute(22, "value", segment.Id);
                builder.AddContent(23, segment.Description);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(24, "p");
            builder.AddAttribute(25, "style", "margin-top:9px");
            builder.AddAttribute(26, "class", requeridSegment + " requerid-text");
            builder.AddContent(27, "O campo Segmento é obrigatório. Verifique a seleção.");
            builder.CloseElement();

            // Segment 9 is the one that asks for a free-text description. isValid then needs at
            // least 5 characters in it.
            if (user.SegmentId == 9)
            {
                builder.OpenElement(28, "input");
                builder.AddAttribute(29, "style", "margin: 10px 0 0 0;text-transform: inherit !important;");
                builder.AddAttribute(30, "class", "input-field-edit " + (requeridSegmentObservation == "visible" ? "requerid-input" : ""));
                builder.AddAttribute(31, "maxlength", "50");
                builder.AddAttribute(32, "placeholder", "Descreva seu segmento");
                builder.AddAttribute(33, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, validSegmentObservation));
                builder.AddAttribute(34, "value", BindConverter.FormatValue(user.SegmentObservation));
                builder.AddAttribute(35, "onchange", EventCallback.Factory.CreateBinder(this, value => user.SegmentObservation = value, user.SegmentObservation));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();

                builder.OpenElement(36, "p");
                builder.AddAttribute(37, "style", "margin-top: 9px;");
                builder.AddAttribute(38, "class", requeridSegmentObservation + " requerid-text");
                builder.AddContent(39, "O campo de descrição de segmento é obrigatórios");
                builder.CloseElement();
            }
            builder.CloseElement();

            // telefone
            AddInputLabel(builder, 40, PhoneMask, requeridPhone, 20, "Digite seu Telefone*",
                EventCallback.Factory.Create(this, validPhone),
                "O campo telefone é obrigatório. Verifique a digitação.", user.Phone,
                EventCallback.Factory.Create<string>(this, value => user.Phone = value));

            // cep e número
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "style", "display: flex");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "style", "min-width: 78%; margin-right: 9px");
            // The masked form "12345-678" is 9 characters, which getCep and the address block
            // below both require.
            AddInputLabel(builder, 45, CepMask, requeridCEP, 9, "Digite seu CEP*",
                EventCallback.Factory.Create(this, getCep),
                "O campo CEP é obrigatório. Verifique a digitação.", user.Cep,
                EventCallback.Factory.Create<string>(this, value => user.Cep = value));
            builder.CloseElement();
            builder.OpenElement(46, "div");
            AddInputLabel(builder, 47, null, null, 5, "N°",
                EventCallback.Factory.Create(this, validAddress),
                null, user.Number,
                EventCallback.Factory.Create<string>(this, value => user.Number = value));
            builder.CloseElement();
            builder.CloseElement();

            // The state, city and address inputs only appear once the CEP has more than 8
            // characters and document, name and phone are filled. A masked CEP such as "01310-100"
            // has 9 characters.
            if (!string.IsNullOrWhiteSpace(user.Cep) && user.Cep.Count() > 8 && !string.IsNullOrWhiteSpace(user.Document) && !string.IsNullOrWhiteSpace(user.Name) && !string.IsNullOrWhiteSpace(user.Phone))
            {
                // estado e cidade
                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "style", "margin-top: 12px; display: flex; flex-direction: row; justify-content: center;");

                builder.OpenElement(50, "select");
                builder.AddAttribute(51, "style", "text-transform: inherit; background-color: #FF5601; margin-right: 12px;");
                builder.AddAttribute(52, "value", BindConverter.FormatValue(selectedState));
                // Changing the state re-renders the city select below with that state's cities.
                builder.AddAttribute(53, "onchange", EventCallback.Factory.CreateBinder(this, value => selectedState = value, selectedState));
                builder.SetUpdatesAttributeName("value");
                builder.OpenElement(54, "option");
                builder.AddAttribute(55, "selected");
                builder.AddAttribute(56, "value", "0");
                builder.AddContent(57, "Selecione o estado");
                builder.CloseElement();
                foreach (var state in State.AllStates)
                {
                    builder.OpenElement(58, "option");
                    builder.AddAttribute(59, "value", state.LegalId);
                    builder.AddContent(60, state.FullName);
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(61, "select");
                builder.AddAttribute(62, "style", "background-color: #FFA723; text-transform: inherit;");
                builder.AddAttribute(63, "value", BindConverter.FormatValue(user.CityId));
                builder.AddAttribute(64, "onchange", EventCallback.Factory.CreateBinder(this, value => user.CityId = value, user.CityId));
                builder.SetUpdatesAttributeName("value");
                builder.OpenElement(65, "option");
                builder.AddAttribute(66, "selected");
                builder.AddAttribute(67, "value", "0");
                builder.AddContent(68, "Selecione a cidade");
                builder.CloseElement();
                // While selectedState is still 0, only cities whose StateId is 0 are listed.
                // City.AllCities is keyed by the city id, and that key becomes the option value
                // stored in user.CityId.
                foreach (var city in City.AllCities.Where(x => x.Value.StateId == selectedState))
                {
                    builder.OpenElement(69, "option");
                    builder.AddAttribute(70, "value", city.Key);
                    builder.AddContent(71, city.Value.FullName);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();

                // endereço e bairro
                builder.OpenElement(72, "div");
                builder.AddAttribute(73, "style", "margin-bottom: 0px;");
                builder.OpenElement(74, "div");
                builder.AddAttribute(75, "class", "display-grid");
                builder.OpenElement(76, "div");
                builder.AddAttribute(77, "style", "display: flex; flex-direction: row; justify-content: center;");
                builder.OpenElement(78, "input");
                // The address and neighborhood inputs share requeridAddess and validAddress, so
                // one error line covers both, along with the number field.
                builder.AddAttribute(79, "class", "input-field-edit " + (requeridAddess == "visible" ? "requerid-input" : ""));
                builder.AddAttribute(80, "maxlength", "250");
                builder.AddAttribute(81, "placeholder", "Endereço");
                builder.AddAttribute(82, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, validAddress));
                builder.AddAttribute(83, "value", BindConverter.FormatValue(user.Address));
                builder.AddAttribute(84, "onchange", EventCallback.Factory.CreateBinder(this, value => user.Address = value, user.Address));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(85, "input");
                builder.AddAttribute(86, "class", "input-field-edit " + (requeridAddess == "visible" ? "requerid-input" : ""));
                builder.AddAttribute(87, "placeholder", "Bairro");
                builder.AddAttribute(88, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, validAddress));
                builder.AddAttribute(89, "value", BindConverter.FormatValue(user.Neighborhood));
                builder.AddAttribute(90, "onchange", EventCallback.Factory.CreateBinder(this, value => user.Neighborhood = value, user.Neighborhood));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();

                builder.OpenElement(91, "p");
                builder.AddAttribute(92, "class", requeridAddess + " requerid-text");
                builder.AddContent(93, "Os campos de endereço e número são obrigatórios");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // botões
            builder.OpenElement(94, "div");
            builder.OpenElement(95, "div");
            builder.AddAttribute(96, "style", "display: flex; flex-direction: row; align-items: center;justify-content: center;");
            builder.OpenElement(97, "button");
            // The button only triggers ToSecondStep, which checks every field before it navigates.
            builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToSecondStep));
            builder.AddContent(99, "Avançar");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(100, "<div><p>Já possui conta? <a href=\"/login\" style=\"color:black;font-weight:900\">Clique aqui</a></p></div>");
            builder.CloseElement();

            // fecha o form
            builder.CloseElement();

            // ajuda
            builder.OpenElement(101, "div");
            builder.AddAttribute(102, "style", "display: flex; justify-content:center; margin-top: 35px;");
            builder.OpenElement(103, "div");
            builder.AddAttribute(104, "style", "display: flex;color: #FF5601;font-weight: 500;");
            builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HelpDesk));
            builder.AddMarkupContent(106, "<span class=\"material-symbols-outlined icon-help-desk\">contact_support</span>");
            builder.AddMarkupContent(107, "<h6 style=\"display: flex;margin: 2px 0 0;\"><u>Precisa de ajuda?</u></h6>");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Adds one InputLabel. The sequence argument places the component in the parent tree,
        /// while 1 to 8 number its parameters. A null mask, required class or text leaves that
        /// parameter out, so InputLabel keeps its own value for it. BindInputChanged is how typed
        /// values reach user.
        /// </summary>
        private void AddInputLabel(RenderTreeBuilder builder, int sequence, string inputJsMask, string requeridField, ushort maxLength, string placeholder, EventCallback validField, string text, string bindInput, EventCallback<string> bindInputChanged)
        {
            builder.OpenComponent<InputLabel>(sequence);
            if (inputJsMask != null)
                builder.AddComponentParameter(1, "InputJsMask", inputJsMask);
            if (requeridField != null)
                builder.AddComponentParameter(2, "RequeridField", requeridField);
            builder.AddComponentParameter(3, "MaxLength", maxLength);
            builder.AddComponentParameter(4, "Placeholder", placeholder);
            builder.AddComponentParameter(5, "ValidField", validField);
            if (text != null)
                builder.AddComponentParameter(6, "Text", text);
            builder.AddComponentParameter(7, "BindInput", bindInput);
            builder.AddComponentParameter(8, "BindInputChanged", bindInputChanged);
            builder.CloseComponent();
        }

        #endregion

        /// <summary>
        /// The first render applies the masks, loads the segments and calls StateHasChanged so the
        /// options appear. That re-render runs this method again with firstRender false. Every
        /// render ends with UpdateMasksNoDelay, so inputs that appear later, such as the address
        /// block, also get masks.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {


            if (firstRender)
            {
                await js.UpdateMasks();
                Segments = await api.GetSegments();

                StateHasChanged();
            }
            await js.UpdateMasksNoDelay();
        }

        #region VALIDAÇÕES DOS CAMPOS

        /// <summary>
        /// Length is read before trimming, so " ab" passes with 3 characters. isValid trims only
        /// after a value is accepted.
        /// </summary>
        private void validName()
        {

            if (string.IsNullOrWhiteSpace(user.Name) || user.Name.Length < 3)
                requeridName = "visible";
            else
                requeridName = "invisible";
        }


        private async Task validDocument()
        {

            // The checks short-circuit, so the check-digit tests only run on text of 11 or more
            // characters that matches the pattern. A valid CPF passes even if validaCnpj would
            // fail. The CNPJ test is only tried when the CPF one fails. Both branches refresh the
            // masks, because the two validators may have changed DocumentMask.
            if (string.IsNullOrWhiteSpace(user.Document) || user.Document.Count() < 11 || !documentRegex.IsMatch(user.Document) || (!validaCPF(user.Document) && !validaCnpj(user.Document)))
            {
                requeridCPF = "visible";
                await js.UpdateMasksNoDelay();
            }
            else
            {
                requeridCPF = "invisible";
                await js.UpdateMasksNoDelay();
            }
        }

        /// <summary>
        /// Stores the raw text first, then counts what remains after dropping dots and dashes.
        /// "123.456.789-09" leaves 11 characters and keeps the CPF mask. "12.345.678/0001" leaves
        /// "12345678/0001", 13 characters, since the slash is kept, and switches to the CNPJ mask.
        /// Declared async void so it can await the mask refresh as a plain callback.
        /// </summary>
        public async void CpfChanged(string cpf)
        {
            user.Document = cpf;
            // Remover pontos e traços
            cpf = cpf.Trim();
            cpf = cpf.Replace(".", "").Replace("-", "");

            // Verificar se o CPF tem 11 dígitos
            if (cpf.Length > 11)
                DocumentMask = "cnpj";
            else
                DocumentMask = "cpf";
            await js.UpdateMasksNoDelay();
        }

        /// <summary>
        /// Computes the two CPF check digits from the first nine and compares them with the last
        /// two. For 123456789: the weighted sum is 210, and 210 % 11 is 1, which is below 2, so the
        /// first digit is 0. Then 1234567890 gives 255, and 255 % 11 is 2, so the second is 11 - 2
        /// = 9. So "12345678909" is accepted.
        /// </summary>
        public bool validaCPF(string cpf)
        {
            // Pesos do CPF
            int[] pesos1 = { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] pesos2 = { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };

            // Remover pontos e traços
            cpf = cpf.Trim();
            cpf = cpf.Replace(".", "").Replace("-", "");

            // Verificar se o CPF tem 11 dígitos
            if (cpf.Length != 11)
            {
                return false;
            }

            // Verificar se o CPF é composto por todos os dígitos iguais
            char firstChar = cpf[0];
            // Rejected up front because such numbers pass the arithmetic. For "11111111111" both
            // digits work out to 1.
            if (cpf.All(c => c == firstChar))
            {
                return false;
            }

            // Verificar o primeiro dígito verificador
            string tempCpf = cpf.Substring(0, 9);
            int soma = 0;
            for (int i = 0; i < 9; i++)
            {
                soma += int.Parse(tempCpf[i].ToString()) * pesos1[i];
            }
            int resto = soma % 11;
            resto = resto < 2 ? 0 : 11 - resto;
            string digito1 = resto.ToString();
            tempCpf += digito1;

            // Verificar o segundo dígito verificador
            soma = 0;
            for (int i = 0; i < 10; i++)
            {
                soma += int.Parse(tempCpf[i].ToString()) * pesos2[i];
            }
            resto = soma % 11;
            resto = resto < 2 ? 0 : 11 - resto;
            digito1 += resto.ToString();
            // Reached whenever the input has 11 digits that are not all alike, whether or not the
            // check digits match.
            DocumentMask = "cpf";
            // Verificar se os dígitos verificadores são os esperados
            return cpf.EndsWith(digito1);
        }

        /// <summary>
        /// Same scheme as validaCPF, with 14 digits and the slash also removed. For
        /// 11.222.333/0001-81: the first twelve weigh to 102, and 102 % 11 is 3, so the first digit
        /// is 11 - 3 = 8. With the 8 appended, the sum is 120, and 120 % 11 is 10, so the second
        /// digit is 1. The computed "81" matches the ending.
        /// </summary>
        public bool validaCnpj(string cnpj)
        {
            // Pesos do CNPJ
            int[] pesos1 = { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            int[] pesos2 = { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

            // Remover pontos, traçoes e barras
            cnpj = cnpj.Trim();
            cnpj = cnpj.Replace(".", "").Replace("-", "").Replace("/", "");

            // Verificar se o CNPJ tem 14 dígitos
            if (cnpj.Length != 14)
            {
                return false;
            }

            // Verificar se o CNPJ é composto por todos os dígitos iguais
            char firstChar = cnpj[0];
            if (cnpj.All(c => c == firstChar))
            {
                return false;
            }

            // Verificar o primeiro dígito verificador
            string tempCnpj = cnpj.Substring(0, 12);
            int soma = 0;
            for (int i = 0; i < 12; i++)
            {
                soma += int.Parse(tempCnpj[i].ToString()) * pesos1[i];
            }
            int resto = soma % 11;
            resto = resto < 2 ? 0 : 11 - resto;
            string digito1 = resto.ToString();
            tempCnpj += digito1;

            // Verificar o segundo dígito verificador
            soma = 0;
            for (int i = 0; i < 13; i++)
            {
                soma += int.Parse(tempCnpj[i].ToString()) * pesos2[i];
            }
            resto = soma % 11;
            resto = resto < 2 ? 0 : 11 - resto;
            digito1 += resto.ToString();

            // Verificar se os dígitos verificadores são os esperados
            DocumentMask = "cnpj";
            return cnpj.EndsWith(digito1);
        }

        /// <summary>
        /// Counts every character, including the mask's brackets, spaces and dashes, so a masked
        /// number needs at least 11 characters in total.
        /// </summary>
        private void validPhone()
        {

            if (user.Phone == null || user.Phone.Count() < 11)
                requeridPhone = "visible";
            else
                requeridPhone = "invisible";
        }

        /// <summary>
        /// Runs when any of the number, address or neighborhood fields loses focus. Unlike isValid,
        /// it does not require a city.
        /// </summary>
        private void validAddress()
        {

            if (string.IsNullOrWhiteSpace(user.Address) || string.IsNullOrWhiteSpace(user.Number) || string.IsNullOrWhiteSpace(user.Neighborhood))
                requeridAddess = "visible";
            else
                requeridAddess = "invisible";
        }

        /// <summary>
        /// Here only a negative SegmentId shows the error, and null compares as not below 0.
        /// isValid is stricter and treats null and 0 as missing.
        /// </summary>
        private void validSegment()
        {
            if (user.SegmentId < 0)
            {
                requeridSegment = "visible";

            }
            else
            {
                requeridSegment = "invisible";
            }
        }

        /// <summary>
        /// Needs at least 5 characters, counting surrounding spaces, since the text is not trimmed
        /// here.
        /// </summary>
        private void validSegmentObservation()
        {
            if (string.IsNullOrWhiteSpace(user.SegmentObservation) || user.SegmentObservation.Count() < 5)
            {
                requeridSegmentObservation = "visible";
            }
            else
            {
                requeridSegmentObservation = "invisible";
            }
        }

        /// <summary>
        /// Checks every field without stopping at the first failure, so all error messages update
        /// together on submit. Accepted document, name, phone, address and neighborhood values are
        /// trimmed on user as a side effect.
        /// </summary>
        private bool isValid()
        {
            bool valid = true;

            if (user.SegmentId == 9)
            {
                if (string.IsNullOrWhiteSpace(user.SegmentObservation) || user.SegmentObservation.Count() < 5)
                {
                    requeridSegmentObservation = "visible";
                    valid = false;
                }
                else
                {
                    requeridSegmentObservation = "invisible";
                }
            }

            // The same checks as validDocument: length, pattern and the CPF or CNPJ check digits.
            if (string.IsNullOrWhiteSpace(user.Document) || user.Document.Length < 11 || !documentRegex.IsMatch(user.Document!) || (!validaCPF(user.Document) && !validaCnpj(user.Document)))
            {
                requeridCPF = "visible";
                valid = false;
            }
            else
            {
                requeridCPF = "invisible";
                // Only the surrounding spaces go. The dots, dashes and slash stay in the stored
                // document.
                user.Document = user.Document.Trim();
            }

            if (string.IsNullOrWhiteSpace(user.Name) || user.Name.Length < 3)
            {
                requeridName = "visible";
                valid = false;
            }
            else
            {
                requeridName = "invisible";
                user.Name = user.Name.Trim();
            }

            // Null (never chosen) and the placeholder value 0 both count as missing.
            if (user.SegmentId is null or 0)
            {
                requeridSegment = "visible";
                valid = false;
            }

            else
            {
                requeridSegment = "invisible";
            }

            if (user.Phone == null || user.Phone.Count() < 11)
            {
                requeridPhone = "visible";
                valid = false;
            }
            else
            {
                requeridPhone = "invisible";
                user.Phone = user.Phone.Trim();
            }

            // The city belongs to the address: an address typed by hand needs one picked too.
            if (string.IsNullOrWhiteSpace(user.Address) || string.IsNullOrWhiteSpace(user.Number) || string.IsNullOrWhiteSpace(user.Neighborhood) || user.CityId is null or 0)
            {
                requeridAddess = "visible";
                valid = false;
            }
            else
            {
                requeridAddess = "invisible";
                user.Address = user.Address.Trim();
                user.Neighborhood = user.Neighborhood.Trim();

            }

            return valid;
        }

        /// <summary>
        /// Needs the masked 9-character form, then exactly 8 numeric characters once the dash is
        /// removed. "01310-100" becomes "01310100", which TryParse accepts, leading zero included.
        /// If the lookup finds no street, the popup asks for manual entry, and the fields are still
        /// overwritten with whatever came back.
        /// </summary>
        private async Task getCep()
        {
            var zipCode = user.Cep;

            if (string.IsNullOrWhiteSpace(zipCode) || zipCode.Length <= 8)
            {
                requeridCEP = "visible";
                popup.Open("Atenção!", $"CEP inválido.", "Revise as informações e tente novamente", "warning", PopStyle.Warning);
                return;
            }

            requeridCEP = "invisible";

            var cepValue = zipCode.Replace("-", "");

            // Text longer than 9 characters can leave more than 8 after the dash is removed. It
            // then returns quietly, with no error shown.
            if (cepValue.Length != 8)

                return;

            int cepNumber;

            if (!int.TryParse(cepValue, out cepNumber))

                return;

            try
            {
                user.Cep = zipCode;
                var address = await cep.GetAddress(zipCode);

                if (address == null || string.IsNullOrWhiteSpace(address.Logradouro))
                {
                    // The popup asks for manual entry; with no address at all the fields below
                    // are left blank for it.
                    popup.Open("Atenção!", $"CEP não encontrado.", "Digite os campos de endereço a baixo manualmente", "warning", PopStyle.Warning);
                }


                user.Address = address?.Logradouro;
                user.Neighborhood = address?.Bairro;
                // Convert.ToInt32 turns a null IBGE code into 0, and a CityId of 0 leaves the
                // state untouched below.
                user.CityId = Convert.ToInt32(address?.Ibge);
            }
            catch (Exception)
            {
                user.Cep = zipCode;
                popup.Open("Atenção!", $"CEP inválido.", "Revise as informações e tente novamente", "warning", PopStyle.Warning);
                return;
            }

            if (user.CityId != null)
            {
                if (user.CityId > 0)
                {
                    // The IBGE code returned by the lookup is used as the key into City.AllCities,
                    // so the state select can match the city.
                    selectedState = City.AllCities[(int)user.CityId].StateId;
                }
            }
            // Needed because this runs as a callback from InputLabel. The re-render shows the
            // filled address, the chosen state and its city list.
            StateHasChanged();
        }

        #endregion

        #region acoes do submit

        /// <summary>
        /// isValid runs first so that on failure every error message is already set when the popup
        /// opens.
        /// </summary>
        private async Task ToSecondStep()
        {
            if (isValid())
            {
                // With forceLoad false, the app stays loaded and only the route changes. With
                // replace false, a new history entry is added.
                navigator.NavigateTo("/createusersecondstep", false, false);
            }
            else
            {
                popup.Open("Atenção!", $"Todos os campos devem ser preenchidos para continuar.", "Revise as informações e tente novamente", "warning", PopStyle.Warning);
            }
        }

        /// <summary>
        /// Navigates to the login page, then re-applies the input masks.
        /// </summary>
        private async Task Login()
        {
            navigator.NavigateTo("/login", false, false);
            await js.UpdateMasks();
        }

        private void HomeLanding()
        {
            navigator.NavigateTo("/home", false, false);
        }

        /// <summary>
        /// Navigates right away, then logs the help-desk visit twice: a Firebase event, and an
        /// analytic posted without login that carries the app version and a fixed platform label
        /// serialized to JSON.
        /// </summary>
        private async Task HelpDesk()
        {

            navigator.NavigateTo("/helpdeskexternal", false, false);
            firebase.Log("create_user_helpdesk_enter", "screen_view", "create_user");
            string version = info.Version;

            await api.CreateAnalyticWithoutLogin(new Analytic { ActionTypeId = 3, Detail = new { action = "create_user", storage = "helpdesk", version, platform = "android" }.ToJson() });
            await js.UpdateMasks();
        }

        #endregion
    }
}
