using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace BraroVo.Shared.Components
{
    /// <summary>
    /// Text box with a search button; Enter or the button runs OnSearch with the bound Value.
    /// </summary>
    public partial class SearchInput : ComponentBase
    {
        [Parameter] public string Width { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public EventCallback OnSearch { get; set; }
        [Parameter] public string Value { get; set; }
        [Parameter] public EventCallback<string> ValueChanged { get; set; }

        private Task OnChange(ChangeEventArgs e) => ValueChanged.InvokeAsync(e.Value?.ToString());

        private async Task OnKeyUp(KeyboardEventArgs e)
        {
            if (e.Key == "Enter")
                await OnSearch.InvokeAsync();
        }
    }
}
