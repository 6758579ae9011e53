using Microsoft.AspNetCore.Components;

namespace BraroVo.Shared
{
    /// <summary>
    /// Asks a user whose free requests are used up to complete the profile, and leads there.
    /// </summary>
    public partial class ModalCompleteUser : ComponentBase
    {
        [Inject]
        private NavigationManager navigator { get; set; } = default!;

        private bool show;

        /// <summary>
        /// Called by the parent through a component reference.
        /// </summary>
        public void Open()
        {
            show = true;
            StateHasChanged();
        }

        private void Close() => show = false;

        private void CompleteUser()
        {
            show = false;
            navigator.NavigateTo("/editRegister");
        }
    }
}
