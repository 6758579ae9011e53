/*
 * Code-behind for the profile edit page at /editRegister, where the user record kept in browser
 * local storage can be viewed and changed. After the first render it loads the segment list from
 * the API and the stored user, and derives the selected state from the user's city. The fields
 * stay locked until EnableEdit runs. The CEP change handler fills street, neighborhood and city
 * from a postal-code lookup, and the valid* methods toggle the required-field markers. SaveChanges
 * sends the edited user to the API, reads it back, stores it locally again and relocks the form.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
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
    [Route("/editRegister")]
    public partial class Profile : ComponentBase
    {
        #region Puxando os services

        [Inject] private ObvavoApiService obvavoService { get; set; }
        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ThemeState themeState { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }  
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private NavigationManager navigator { get; set; }
        [Inject] private CepApiService cep { get; set; }
        /// <summary>
        /// These three values cascade from an ancestor component: popup shows the messages,
        /// Layout.Refresh redraws the layout, and SearchStatus.CurrentPage is reset when leaving
        /// this page.
        /// </summary>
        [CascadingParameter] public Popup popup { get; set; }
        [CascadingParameter] public MainLayout Layout { get; set; }
        [CascadingParameter] public SearchStatus SearchStatus { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }
        [Inject] private ObvavoApiService api { get; set; }

        #endregion
        #region Components Globais

        /// <summary>
        /// Holds the StateId of the user's city, read from City.AllCities, and is set only when the
        /// city id is above 0.
        /// </summary>
        private int selectedState = 0;
        private List<Segment> Segments = new();
        /// <summary>
        /// True keeps the form read-only; EnableEdit clears it and a successful save sets it again.
        /// </summary>
        private bool isdisable = true;
        private bool sending = false;
        private bool acceptTerms = false;
        private TrialClient user = new TrialClient();
        /// <summary>
        /// Each marker holds "visible" or "invisible"; validPhone, validAddress and SearchCep
        /// switch them.
        /// </summary>
        private string requeridPhone = "invisible";
        private string requeridAddess = "invisible";
        private string requeridCEP = "invisible";
        #endregion

        #region funções uteis

        private void EnableEdit()
        {
            isdisable = false;
        }

        private void validPhone()
        {
            // A phone of 12 characters shows the marker, one of 13 or more hides it, and null also
            // shows it.
            if (user.Phone == null || user.Phone.Count() < 13)
            {
                requeridPhone = "visible";
            }
            else
            {
                requeridPhone = "invisible";
            }
        }

        private async Task ExclusionAccount()
        {
            // Even when leaving for the exclusion page, the current page is reset to Index and the
            // input masks are reapplied before the layout redraws.
            navigator.NavigateTo("/exclusion");
            SearchStatus.CurrentPage = Page.Index;
            await js.UpdateMasks();
            Layout.Refresh();
        }

        private async Task selectModule(Page selectedPage)
        {
            navigator.NavigateTo("/");
            SearchStatus.CurrentPage = Page.Index;             
            Layout.Refresh();
        }
#endregion
        
        private void validAddress()
        {
            // Street, number and neighborhood must all have non-blank text, and any blank one
            // shows the marker.
            if (string.IsNullOrWhiteSpace(user.Address) ||
                string.IsNullOrWhiteSpace(user.Number) ||
                string.IsNullOrWhiteSpace(user.Neighborhood))
            {
                requeridAddess = "visible";
            }
            else
            {
                requeridAddess = "invisible";
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {            
                // Masks and segments share one try whose failure is ignored, so the stored user
                // still loads; a throw from UpdateMasks also skips GetSegments.
                try
                {
                    await js.UpdateMasks();
                    Segments = await api.GetSegments();

                    // Changes made in OnAfterRenderAsync do not re-render by themselves, so each
                    // batch of new data is followed by StateHasChanged.
                    StateHasChanged();
                }
                catch (Exception) { }
                SearchStatus.Success = false;
                // The form's user is replaced by the copy stored under "user", the same key
                // SaveChanges writes.
                user = await localStorage.GetItemAsync<TrialClient>("user");

                if (user.CityId != null && user.CityId > 0)
                    selectedState = City.AllCities[user.CityId.Value].StateId;
                StateHasChanged();
            }
        }

        private async Task SearchCep(ChangeEventArgs c)
        {
            var zipCode = c.Value.ToString();

            if (string.IsNullOrWhiteSpace(zipCode))
            {
                requeridCEP = "visible";
                return;
            }
            else
            {
                requeridCEP = "invisible";
            }

            // Example: "01310-100" becomes "01310100", 8 characters that parse as an integer, so
            // the lookup runs; "01310-10" stops at the length check with the marker already
            // hidden.
            var normalizeCep = zipCode.Replace("-", "");

            if (normalizeCep.Length != 8)
                return;

            if (!Int32.TryParse(normalizeCep, out int zipCodeInt)) //verificando se o CEP tem apenas números
                return;

            AddressResult address;
            try
            {
                // Cep is set before the lookup and again in the catch, so the typed code is kept
                // even when the lookup fails; the lookup receives the code with its hyphen.
                user.Cep = zipCode;
                address = await cep.GetAddress(zipCode);
                if (address == null || string.IsNullOrWhiteSpace(address.Logradouro))
                {
                    popup.Open("Atenção!", "Endereço não encontrado.", "Digite os campos de endereço a baixo manualmente ou entre em contato pelo fale conosco", "warning", PopStyle.Warning);
                }

                // On a null result the address fields are left blank for manual entry.
                user.Address = address?.Logradouro;
                user.Neighborhood = address?.Bairro;
                // Convert.ToInt32 of a null Ibge gives 0, which the check below treats as no city,
                // so selectedState keeps its previous value.
                user.CityId = Convert.ToInt32(address?.Ibge);
            }
            catch (Exception)
            {
                // Any throw ends here, including a non-numeric Ibge in the conversion, and it
                // returns before selectedState or the re-render is updated.
                user.Cep = zipCode;
                popup.Open("Atenção!", "CEP inválido.", "Revise as informações e tente novamente ou entre em contato pelo fale conosco", "warning", PopStyle.Warning);
                return;
            }

            if (user.CityId != null && user.CityId > 0)
                selectedState = City.AllCities[user.CityId.Value].StateId;

            StateHasChanged();
        }

        /// <summary>
        /// The button's handler awaits this. Only an edit that the back end accepts, read back
        /// through GetUser, counts as saved; a refused edit, a failed read or a call that fails on
        /// the way shows the error and leaves the form as the user typed it.
        /// </summary>
        private async Task SaveChanges()
        {
            await js.ShowLoading();

            if (user != null)
            {
                TrialClient savedUser;
                try
                {
                    // GetUser runs only when EditUser returns true; a false result gives null, the
                    // same outcome as a throw.
                    savedUser = await api.EditUser(user) ? await api.GetUser() : null;
                }
                catch (Exception)
                {
                    savedUser = null;
                }
                if (savedUser == null)
                {
                    popup.Open("Atenção!", "Ocorreu um erro.", "Entre em contato com o suporte", "warning", PopStyle.Warning);
                    firebase.Log(user?.Email, "wrong_profile", "method");
                    await api.CreateAnalytic(new Analytic() { ActionTypeId = 14, Detail = "{screen: profile, description: wrong_profile}" });
                }
                else
                {
                    user = savedUser;
                    popup.Open("Sucesso!", "Suas alterações foram salvas", "", "check_circle", PopStyle.Success);
                    firebase.Log(user.Email, "profile", "method");
                    await api.CreateAnalytic(new Analytic() { ActionTypeId = 3, Detail = "{screen: profile}" });

                    // The saved copy is written to local storage and read back, so the form shows
                    // exactly what OnAfterRenderAsync will load next time.
                    await localStorage.SetItemAsync("user", user);
                    user = await localStorage.GetItemAsync<TrialClient>("user");

                    isdisable = true;

                    StateHasChanged();
                }
            }
            else
            {
                // A null user gets the same popup and the same logging as a failed save.
                popup.Open("Atenção!", "Ocorreu um erro.", "Entre em contato com o suporte", "warning", PopStyle.Warning);
                firebase.Log(user?.Email, "wrong_profile", "method");
                await api.CreateAnalytic(new Analytic() { ActionTypeId = 14, Detail = "{screen: profile, description: wrong_profile}" });
            }

            // This closes the loading indicator opened at the start of SaveChanges.
            await js.HideLoading();
        }
    }
}
