/*
 * Runs the contact form: the user fills in name, e-mail, subject and description, and per-field
 * validators warn through the cascaded Popup. On submit, sendEmail calls isValid, which normalizes
 * the fields and checks them again. It then sends a Contact through api.SendContact and treats any
 * response containing "OK" as success. In both outcomes it shows a popup and records an analytic,
 * using action type 3 for success and 13 for failure. The sending flag and the StateHasChanged
 * calls wrap the request so the page re-renders while the send is in progress and again after it
 * ends.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System.Web;
using System.Text.RegularExpressions;
using System.Text.Json;
using BraroVo.Models;
using BraroVo.Services;
using BraroVo.Shared.Layout;
using BraroVo.Models.ObvavoApi;
using BraroVo.Shared;
using Microsoft.JSInterop;
using BraroVo.Helper;
using System.Linq;
using System.Net.Http.Headers;
using BraroVo.Models.Themes;
using BraroVo.Models.GoogleAnalytics;
using Blazored.LocalStorage;

namespace BraroVo.Pages.UserData.HelpDesk
{
    [Layout(typeof(RawLayout))]
    [Route("/contactUs")]
    [Route("/helpdeskexternal")]
    public partial class ContactUs
    {
        [CascadingParameter]
        public MainLayout Layout { get; set; }
        [CascadingParameter]
        public SearchStatus SearchStatus { get; set; }
        [CascadingParameter]
        public Popup popup { get; set; }

        /// <summary>
        /// The form fields start as empty strings so isValid can call Trim and Replace on them even
        /// if the user never typed in a field.
        /// </summary>
        private string name = string.Empty;
        private string body = string.Empty;
        private string email = string.Empty;
        private string subject = string.Empty;
        private bool sending;
        private Contact contact;
        private FullResult searchResult;
        private string requeridName = "invisible";
        private TrialClient user = new TrialClient();
        /// <summary>
        /// This only warns when the name is blank or shorter than 3 characters; "Al" (length 2)
        /// triggers it. Sending is still blocked later by isValid.
        /// </summary>
        private void validName()
        {
            if (string.IsNullOrWhiteSpace(name) || name.Length < 3)
            {
                popup.Open("Atenção!", "Campo obrigatório.", "Revise as informações de e-mail", "warning", PopStyle.Warning);
            }
        }
        private void validSubject()
        {
            if (string.IsNullOrWhiteSpace(subject) || subject.Length < 3)
            {
                popup.Open("Atenção!", "Campo obrigatório.", "Revise as informações do campp assunto", "warning", PopStyle.Warning);
            }
        }
        /// <summary>
        /// The description needs at least 5 characters, so "Olá!" (4) is rejected.
        /// </summary>
        private void validDescription()
        {
            if (string.IsNullOrWhiteSpace(body) || body.Length < 5)
            {
                popup.Open("Atenção!", "Campo obrigatório.", "Revise as informações do campo descrição", "warning", PopStyle.Warning);
            }
        }

        /// <summary>
        /// The button's handler awaits this. A send that fails on the way, such as a network
        /// failure, is reported like a refused one.
        /// </summary>
        private async Task sendEmail()
        {
            // isValid checks every field, so one submit can open up to four warning popups, one
            // for each failing field.
            if (isValid())
            {
                // sending is set and the page re-rendered before the await, so the UI reflects the
                // pending request while SendContact runs.
                sending = true;
                StateHasChanged();
                contact = new Contact();

                contact.Name = name;
                contact.Email = email;
                contact.Body = body;
                contact.Subject = subject;

                string response;
                try
                {
                    response = await api.SendContact(contact);
                }
                catch (Exception)
                {
                    response = "";
                }

                // Success is an ordinal, case-sensitive substring test: a reply containing "OK"
                // anywhere passes, while "ok" or the empty string set on an exception does not.
                if (response.Contains("OK"))
                {
                    popup.Open("Solicitação enviada!", "Em breve, você receberá retorno de sua, solicitação em seu e-mail", "", "check_circle", PopStyle.Success);
                    
                    var version = info.Version;
                    await api.CreateAnalytic(new Analytic()
                    {
                        ActionTypeId = 3,
                        Detail = "{contact_us, versionApp: '"+ version + "', Android}"
                    });
                }
                else
                {
                    popup.Open("Atenção!", "Ocorreu um erro. Confira todos os campos e tente novamente.", "", "warning", PopStyle.Warning);

                    var version = info.Version;
                    await api.CreateAnalytic(new Analytic()
                    {
                        ActionTypeId = 13,
                        Detail = "{wrong_contact_us, versionApp: '" + version + "', Android}"
                    });
                }
            }
            else
            {
                popup.Open("Atenção!", "Todos os campos são obrigatórios!", "Revise as informações e tente novamente", "warning", PopStyle.Warning);
            }
            // Both the valid and the invalid paths reach this point, so sending is cleared and the
            // form re-rendered after each attempt.
            sending = false;
            StateHasChanged();
        }
        Regex emailRegex = new Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$", RegexOptions.Compiled);
        /// <summary>
        /// Unlike isValid, this leaves email unchanged, so surrounding spaces make the regex check
        /// fail here.
        /// </summary>
        private void emailValidation()
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                popup.Open("Atenção!", "Campo obrigatório.", "Revise as informações de e-mail", "warning", PopStyle.Warning);
                return;
            }
            if (emailRegex.IsMatch(email) == false)
                popup.Open("Atenção!", "O e-mail que você está digitando esta fora do padrão!", "Revise as informações e tente novamente ou entre em contato pelo fale conosco", "warning", PopStyle.Warning);

        }
        private bool isValid()
        {
            bool isValid = true;
            name = name.Trim();
            if (string.IsNullOrWhiteSpace(name) || name.Length < 3)
            {
                popup.Open("Atenção!", "Campo nome é obrigatório.", "Revise as informações e tente novamente", "warning", PopStyle.Warning);

                isValid = false;
            }
            email = email.Replace(" ", "").Trim();

            if (String.IsNullOrWhiteSpace(email) || email.Count() < 3 || !emailRegex.IsMatch(email))
            {
                popup.Open("Atenção!", "O formato do e-mail esta incorreto!", "Revise as informações e tente novamente ou entre em contato pelo fale conosco", "warning", PopStyle.Warning);

                isValid = false;
            }
            // Subject and body are not trimmed, so "  a" passes: it is not all whitespace and its
            // length is 3.
            if (String.IsNullOrWhiteSpace(subject) || subject.Count() < 3)
            {
                popup.Open("Atenção!", "Campo assunto é obrigatório.", "Revise as informações e tente novamente", "warning", PopStyle.Warning);
                isValid = false;
            }
            if (String.IsNullOrWhiteSpace(body) || body.Count() < 5)
            {
                popup.Open("Atenção!", "Campo descrição é obrigatório.", "Revise as informações e tente novamente", "warning", PopStyle.Warning);

                isValid = false;
            }
            return isValid;
        }
    }
}
