using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using BraroVo.Models.ObvavoApi;

namespace BraroVo.Shared
{
    /// <summary>
    /// The parts list of the parts module. Removing, hiding prices, sharing and saving are the
    /// module's own methods, handed in as callbacks; printing stores the list and the search for
    /// PDFParts and goes there.
    /// </summary>
    public partial class ModalListParts : ComponentBase
    {
        [Inject]
        private ILocalStorageService localStorage { get; set; } = default!;

        [Inject]
        private NavigationManager navigator { get; set; } = default!;

        [CascadingParameter]
        public FullResult searchResult { get; set; }

        [Parameter] public EventCallback Close { get; set; }
        [Parameter] public HashSet<AftermarketPart> SelectedParts { get; set; } = new();
        [Parameter] public EventCallback ListUpdated { get; set; }
        [Parameter] public EventCallback<AftermarketPart> RemoveItem { get; set; }
        [Parameter] public EventCallback RemovePrices { get; set; }
        [Parameter] public bool PricesRemoved { get; set; }
        [Parameter] public EventCallback ShareToWhatsApp { get; set; }
        [Parameter] public EventCallback SaveRevision { get; set; }

        private async Task Remove(AftermarketPart part)
        {
            await RemoveItem.InvokeAsync(part);
            await ListUpdated.InvokeAsync();
        }

        private async Task Print()
        {
            await localStorage.SetItemAsync("ListAftermarketPart", SelectedParts.ToList());
            await localStorage.SetItemAsync("SearchResult", searchResult);
            navigator.NavigateTo($"/listadepecas/{PricesRemoved}/{Uri.EscapeDataString(searchResult.VehicleData.MakerDescription)}/back");
        }
    }
}
