using Microsoft.AspNetCore.Components;
using BraroVo.Shared;

namespace BraroVo
{
    /// <summary>
    /// Root component: the router, with the popup and the modals that pages take as cascading
    /// parameters. They are captured by reference during the first render, so a second render
    /// hands them down.
    /// </summary>
    public partial class Main : ComponentBase
    {
        private Popup popup;
        private ModalCompleteUser modalCompleteUser;
        private ModalPolicy modalPolicy;
        private ModalLicenceTerms modalLicenceTerms;

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                StateHasChanged();
            }
        }
    }
}
