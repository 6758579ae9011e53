/*
 * Feedback form component that collects a score and an optional description. setScore records the
 * user's choice, and SendFeedback validates it and posts it through the API. After a successful
 * send the form is reset, then the parent's Close and FeedbackScore callbacks are invoked, the
 * latter with the submitted score. GetColor maps each score to a red-to-green shade.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Layout;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Models.GoogleAnalytics;

namespace BraroVo.Pages.UserData
{
    public partial class Feedback
    {
        [Inject] ApplicationInfo info { get; set; }
        [Inject] ObvavoApiService obvavoService { get; set; }
        [Inject] ThemeState themeState { get; set; }
        [Inject] IFirebaseAnalyticsService firebase { get; set; }
        [Inject] ILocalStorageService localStorage { get; set; }
        [Inject] NavigationManager navigator { get; set; }
        [Inject] CepApiService cep { get; set; }
        [Inject] JavaScriptWrapper js { get; set; }
        [Inject] ObvavoApiService api { get; set; }
        /// <summary>
        /// Score -1 means no choice yet. SendFeedback rejects any negative score, and the form is
        /// reset to -1 after each send.
        /// </summary>
        FeedBack feedBack = new() { Score = -1 };
        bool disableButton;
        bool showModalFeedback;
        bool rateApp;
        [CascadingParameter] public Popup popup { get; set; }
        [Parameter]
        public EventCallback Close { get; set; }
        [Parameter]
        public EventCallback<int> FeedbackScore { get; set; }
        /// <summary>
        /// Both external-feedback handlers only clear showModalFeedback between showing and hiding
        /// loading.
        /// </summary>
        private async void GoToFeedbackExtenal()
        {
            await js.ShowLoading();
            showModalFeedback = false;
            await js.HideLoading();
        }
        private async void BackFeedbackExtenal()
        {
            await js.ShowLoading();
            showModalFeedback = false;
            await js.HideLoading();
        }
        private async Task SendFeedback()
        {
            int scoreTemp = 0;
            // The button is disabled and a render is forced before any await, so repeated clicks
            // during the send are blocked. Both branches re-enable it at the end.
            disableButton = true;
            StateHasChanged();
            if (feedBack.Score < 0)
            {
                popup.Open("Atenção!", "", "É necessário selecionar uma nota", "warning", PopStyle.Warning);
            }
            else
            {
                await js.ShowLoading();
                if (string.IsNullOrWhiteSpace(feedBack.Description))
                {
                    // A blank or whitespace-only description is sent as null rather than as empty
                    // text.
                    feedBack.Description = null;
                }
                // The score is copied before the form is replaced, so FeedbackScore still receives
                // the value that was sent.
                scoreTemp = feedBack.Score;
                await api.InsertFeedback(feedBack);

                feedBack = new() { Score = -1 };
                // The parent is asked to close before loading is hidden and the success popup
                // opens.
                await CloseModal();

                await js.HideLoading();
                popup.Open("Enviado!", "", "Seu feedback foi enviado", "check_circle", PopStyle.Success);
                await FeedbackScore.InvokeAsync(scoreTemp);
            }


            disableButton = false;
        }
        /// <summary>
        /// Stores the chosen score and logs it to the console. The forced render shows the new
        /// score at once.
        /// </summary>
        void setScore(int score)
        {
            feedBack.Score = score;
            Console.WriteLine(score);
            StateHasChanged();
        }
        private async Task CloseModal()
        {
            await Close.InvokeAsync();
        }      

        /// <summary>
        /// Green rises while val is at most 200, then red falls. Score 0 gives rgb(200, 0, 0).
        /// Score 5 gives val 200 and rgb(200, 200, 0). Score 10 gives val 400, red 200 - 200 = 0,
        /// and rgb(0, 200, 0).
        /// </summary>
        private string GetColor(int score)
        {
            int val = score * 40;
            int red = 200;
            int green = 0;

            if (val <= 200)
            {
                green = val;
            }
            if (val > 200)
            {
                green = 200;
                red = 200 - (val - 200); // O vermelho diminui em relação ao val
            }

            int blue = 0;

            return $"rgb({red}, {green}, {blue})";
        }
    }
}
