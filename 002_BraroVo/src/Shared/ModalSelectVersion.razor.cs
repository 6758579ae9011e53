/*
 * A modal component that lists the versions handed to Open as buttons and reports the chosen key
 * through the SelectdVersion callback. Nothing renders until Open sets show. Each button click, or
 * OkClicked after ChangeSelectVersion, sends the pending version to the callback when it is
 * nonzero, then clears it and hides the modal. Rendering depends on the theme's platform.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraroVo.Shared
{
    public class ModalSelectVersion : ComponentBase
    {
        private const string HeaderMarkup =
            "<div style=\"margin-bottom: 4px; border-bottom: 1px solid #bbb;padding: 0px 10px;\">" +
            "<p style=\"font-size: medium;\">Por favor, selecione a versão do seu veículo.</p></div>";

        /// <summary>
        /// Key is the id sent to the callback and value is the button label; when null, only the
        /// header is drawn.
        /// </summary>
        private Dictionary<int, string> Versions;
        /// <summary>
        /// Pending choice, where 0 means none and suppresses the callback.
        /// </summary>
        private int version;
        private bool show;
        /// <summary>
        /// Key whose button gets the "selected" class.
        /// </summary>
        private int selectedVersionId;
        private string _icon = "";

        [Inject] private ApplicationInfo info { get; set; }
        [Inject] private ThemeState themeState { get; set; }
        [Inject] private IFirebaseAnalyticsService firebase { get; set; }
        [Inject] private Blazored.LocalStorage.ILocalStorageService localStorage { get; set; }
        [Inject] NavigationManager navigator { get; set; }
        [Inject] CepApiService cep { get; set; }
        [Inject] private JavaScriptWrapper js { get; set; }
        [Inject] private ObvavoApiService api { get; set; }
        [Parameter] public EventCallback<int> SelectdVersion { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!show)
            {
                return;
            }

            // Platforms other than Web and Mobile render nothing, even while shown.
            if (themeState.Platform == Platform.Web)
            {
                RenderDialog(builder, "pop-web", null,
                    "display: flex; flex-direction: column;overflow: auto;max-height: 50%;min-height: 33%;padding: 10px;");
            }
            else if (themeState.Platform == Platform.Mobile)
            {
                // On Mobile the popup gets its own style and the list a viewport-based height cap.
                RenderDialog(builder, "pop-mobile", "max-height: 50%;min-height: 29%;",
                    "display: flex; flex-direction: column;overflow: auto;max-height: 23vh;padding: 10px;");
            }
        }

        private void RenderDialog(RenderTreeBuilder builder, string popupClass, string popupStyle, string listStyle)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "backdrop-web");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", popupClass);
            // On Web popupStyle is null, so no style attribute is added.
            if (popupStyle != null)
            {
                builder.AddAttribute(4, "style", popupStyle);
            }

            builder.OpenElement(5, "div");
            builder.AddMarkupContent(6, HeaderMarkup);

            if (Versions != null)
            {
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "style", listStyle);

                // Every button reuses sequence numbers 9 to 12, since they mark source positions
                // and not items.
                foreach (var item in Versions)
                {
                    builder.OpenElement(9, "button");
                    // For example, key 3 with selectedVersionId 3 gives "btn-select-version
                    // selected"; otherwise the class ends with a trailing space.
                    builder.AddAttribute(10, "class", "btn-select-version " + (selectedVersionId == item.Key ? "selected" : ""));
                    // The lambda captures this iteration's pair, so each button passes its own
                    // entry.
                    builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ButtonSelectVersion(item)));
                    builder.AddContent(12, item.Value);
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            // These close the header container, the popup and the backdrop; the list was closed
            // above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The default selectedVersion of 0 highlights nothing unless some key is 0.
        /// </summary>
        public void Open(Dictionary<int, string> versions, int selectedVersion = 0)
        {
            selectedVersionId = selectedVersion;
            Versions = versions;
            show = true;
            // A re-render is requested explicitly because this is a plain method call and not a
            // component event.
            StateHasChanged();
        }

        void close()
        {
            show = false;
            version = 0;
            StateHasChanged();
        }

        public async Task OkClicked()
        {
            await js.ShowLoading();
            if (version != 0)
            {
                await SelectdVersion.InvokeAsync(version);
            }
            version = 0;
            show = false;
            await js.HideLoading();
        }

        private async Task ButtonSelectVersion(KeyValuePair<int, string> item)
        {
            await js.ShowLoading();
            // A key of 0 counts as no choice, so that button only closes the modal.
            version = item.Key;
            if (version != 0)
            {
                await SelectdVersion.InvokeAsync(version);
            }
            version = 0;
            show = false;
            await js.HideLoading();
        }

        async Task ChangeSelectVersion(ChangeEventArgs args)
        {
            // Null or non-numeric values leave the previous pending version in place.
            if (int.TryParse(args.Value?.ToString(), out var i))
            {
                version = i;
            }
        }
    }
}
