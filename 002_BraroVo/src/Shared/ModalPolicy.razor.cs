using Microsoft.AspNetCore.Components;
using BraroVo.Services;

namespace BraroVo.Shared
{
    /// <summary>
    /// The privacy policy in a dialog, the twin of ModalLicenceTerms: the text loads once while
    /// hidden, and Open only shows it.
    /// </summary>
    public partial class ModalPolicy : ComponentBase
    {
        [Inject]
        private ObvavoApiService obvavoService { get; set; } = default!;

        private string statusPolicy = "none;";
        private string privacy = string.Empty;

        protected override async Task OnInitializedAsync()
        {
            var temp = await obvavoService.GetPrivacy();
            privacy = System.Text.Json.JsonDocument.Parse(temp).RootElement.GetProperty("privacy").GetString().Replace("\n\n", "<br/> <br/>");
        }

        /// <summary>
        /// Called by the parent through a component reference.
        /// </summary>
        public void Open()
        {
            statusPolicy = "";
            StateHasChanged();
        }

        private void Close() => statusPolicy = "none;";
    }
}
