/*
 * Dialog listing marketplace offers for one part. The caller passes an already fetched
 * MercadoLivreResult to Search, which keeps the part's details and the offers that FilterResults
 * accepts, ordered by price, and then re-renders. Choosing an offer opens its permalink through
 * the app on Android mobile, and otherwise in a new browser tab through window.open.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BraroVo.Helper;
using BraroVo.Models;

namespace BraroVo.Shared
{
    /// <summary>
    /// Lists the marketplace offers that match one part, cheapest first.
    /// </summary>
    public partial class ModalMercadoLivre : ComponentBase
    {
        [Inject]
        private ApplicationInfo info { get; set; } = default!;

        [Inject]
        private JavaScriptWrapper js { get; set; } = default!;

        [Parameter]
        public EventCallback Close { get; set; }

        private Result[] results = Array.Empty<Result>();
        private string maker;
        private string partNumber;
        private bool isGenuine;
        private string nicknameDescription;

        /// <summary>
        /// Keeps the offers of mercadoLivreResult that pass FilterResults for the part; listing
        /// them needs no nicknameId.
        /// </summary>
        public Task Search(string maker, string partNumber, bool isGenuine, string nicknameDescription, int nicknameId, MercadoLivreResult mercadoLivreResult)
        {
            this.maker = maker;
            this.partNumber = partNumber;
            this.isGenuine = isGenuine;
            this.nicknameDescription = nicknameDescription;
            // A null result or a null Results list leaves an empty array, so results is never
            // null.
            results = mercadoLivreResult?.Results?.Where(x => x.FilterResults(partNumber, maker)).OrderBy(x => x.Price).ToArray()
                ?? Array.Empty<Result>();
            // InvokeAsync lets Search be called from outside the component's own render context.
            return InvokeAsync(StateHasChanged);
        }

        private async Task OpenUrl(Result item)
        {
            if (info.IsMobile && info.IsAndroid)
            {
                await info.OpenUrl(item.Permalink);
            }
            else
            {
                await js.Runtime.InvokeVoidAsync("open", item.Permalink, "_blank");
            }
        }
    }
}
