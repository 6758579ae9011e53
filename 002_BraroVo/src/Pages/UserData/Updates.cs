/*
 * Serves the /updates page. The notification list is fetched once, when the component initializes.
 * Each entry renders as a row with its image, title, description and creation date. A null or
 * empty list shows a "Sem notificações" placeholder instead. After every render, JavaScript mask
 * updates are run.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Models;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Layout;
using BraroVo.Helper;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;

namespace BraroVo.Pages.UserData
{
    /// <summary>
    /// Notifications page. Its items come from the Update list, loaded from the API.
    /// </summary>
    [Route("/updates")]
    public class Updates : ComponentBase
    {
        [CascadingParameter] public Popup popup { get; set; }
        [CascadingParameter] public SearchStatus SearchStatus { get; set; }
        [CascadingParameter] public MainLayout Layout { get; set; }

        [Inject] private ObvavoApiService obvavoService { get; set; }
        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ThemeState themeState { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }
        [Inject] private ILocalStorageService localStorage { get; set; }
        [Inject] private NavigationManager navigator { get; set; }
        [Inject] private CepApiService cep { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }
        [Inject] private ObvavoApiService api { get; set; }

        /// <summary>
        /// Starts as an empty list, not null, so the render that happens before the API answers
        /// shows the placeholder.
        /// </summary>
        private List<Update> Update = new();

        /// <summary>
        /// Loads the notifications; a failed call leaves the empty list.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // If GetUpdates returns null, Update becomes null; the null check in the render
                // covers that case.
                Update = await api.GetUpdates();
            }
            catch (Exception) { }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BodyPages>(0);
            builder.AddComponentParameter(1, "Title", "NOTIFICAÇÕES");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, "style", "margin: 0px 20px; overflow-y: auto;max-height: 100vh;");
                content.OpenElement(5, "div");

                // This test covers both a null result and an empty list, and both lead to the
                // placeholder.
                if (Update != null && Update.Any())
                {
                    foreach (var item in Update)
                    {
                        // The same sequence numbers are reused on every pass and no keys are set,
                        // so the diff matches rows by position in the list.
                        content.OpenElement(6, "div");
                        content.AddAttribute(7, "class", "container-notifications");

                        content.OpenElement(8, "div");
                        content.AddAttribute(9, "style", "display: flex;justify-content: space-around;background: #ececec;align-items: center;");

                        content.OpenElement(10, "div");
                        content.OpenElement(11, "img");
                        content.AddAttribute(12, "class", "img-mobile");
                        // ImageUrl goes into src exactly as received.
                        content.AddAttribute(13, "src", item.ImageUrl);
                        content.CloseElement();
                        content.CloseElement();

                        content.OpenElement(14, "div");
                        content.OpenElement(15, "p");
                        content.AddContent(16, item.Title);
                        content.CloseElement();
                        content.OpenElement(17, "p");
                        content.AddContent(18, item.Description);
                        content.CloseElement();
                        content.CloseElement();

                        content.OpenElement(19, "div");
                        content.OpenElement(20, "p");
                        // CreationDate is added as content without any formatting applied here.
                        content.AddContent(21, item.CreationDate);
                        content.CloseElement();
                        content.CloseElement();

                        content.CloseElement();
                        content.CloseElement();
                    }
                }
                else
                {
                    content.AddMarkupContent(22, "<div style=\"height: 65vh;\" class=\"container-notifications\"><p>Sem notificações</p></div>");
                }

                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// On the first render UpdateMasks runs, then StateHasChanged forces a second render. Every
        /// call, including that one, ends with UpdateMasksNoDelay.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await js.UpdateMasks();
                StateHasChanged();
            }

            await js.UpdateMasksNoDelay();
        }

        /// <summary>
        /// The selectedPage argument is ignored; the method always returns to "/", sets the shared
        /// page to Index and refreshes the layout.
        /// </summary>
        private async Task selectModule(Page selectedPage)
        {
            navigator.NavigateTo("/");
            SearchStatus.CurrentPage = Page.Index;
            Layout.Refresh();
        }
    }
}
