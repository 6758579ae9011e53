/*
 * Shows a mobile-only card that asks the user to rate the app in the store and offers two buttons.
 * "Agora não" does not hide the card itself but raises the parent's Close callback, so the parent
 * decides when the modal goes away. "Avaliar agora" shows and hides the JavaScript loading
 * overlay, then asks ApplicationInfo to start the store review. On any platform other than Mobile
 * the component renders no markup at all.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared;

namespace BraroVo.Pages.UserData
{
    public class ModalRateExternal : ComponentBase
    {
        [Parameter]
        public EventCallback Close { get; set; }

        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ObvavoApiService obvavoService { get; set; }
        [Inject] private ThemeState themeState { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private NavigationManager navigator { get; set; }
        [Inject] private CepApiService cep { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }
        [Inject] private ObvavoApiService api { get; set; }
        [CascadingParameter] public Popup popup { get; set; }

        private FeedBack feedBack = new FeedBack() { Score = -1 };

        private bool disableButton = false;
        private bool showModalFeedback;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Only the Mobile platform gets markup; every other platform value leaves the render
            // tree empty.
            if (themeState.Platform == Platform.Mobile)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "card-feedback-mobile");
                builder.AddMarkupContent(2, "<div><p class=\"title-card-feedback\">AVALIE O TELTEZO:</p><p class=\"font-small\">Deseja avaliar o app na loja? Isso é muito importante para nós!</p></div>");

                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "container-btn");

                builder.OpenElement(5, "button");
                builder.AddAttribute(6, "class", "btn-send-feedback");
                builder.AddAttribute(7, "style", "background: #bbb !important");
                // This button closes nothing by itself; CloseModal forwards the click to the
                // parent through Close.
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
                builder.AddMarkupContent(9, "Agora não");
                builder.CloseElement();

                builder.OpenElement(10, "button");
                builder.AddAttribute(11, "class", "btn-send-feedback");
                // Clicking here leaves the card on screen; it only triggers the store review, so
                // the parent must close the modal if needed.
                builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToFeedbackExtenal));
                builder.AddContent(13, "Avaliar agora");
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// The overlay is shown and hidden around the flag change, and only then is ReviewApp
        /// awaited, so the overlay is already gone while the review runs.
        /// </summary>
        private async void GoToFeedbackExtenal()
        {
            await js.ShowLoading();
            showModalFeedback = false;
            await js.HideLoading();

            await info.ReviewApp();
        }
        private async void BackFeedbackExtenal()
        {
            await js.ShowLoading();
            showModalFeedback = false;
            await js.HideLoading();
        }
        /// <summary>
        /// If the parent bound no handler to Close, the default EventCallback's InvokeAsync
        /// completes without doing anything and the card stays visible.
        /// </summary>
        private async Task CloseModal()
        {
            await Close.InvokeAsync();
        }
    }
}
