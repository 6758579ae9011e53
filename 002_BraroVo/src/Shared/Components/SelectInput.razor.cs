using Microsoft.AspNetCore.Components;

namespace BraroVo.Shared.Components
{
    /// <summary>
    /// Drop-down over Items (key: value sent back, value: text shown) with Label as its "0"
    /// option. It stays rendered while hidden, so a reference to it keeps working.
    /// </summary>
    public partial class SelectInput : ComponentBase
    {
        [Parameter] public string Style { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public Dictionary<string, string> Items { get; set; }
        [Parameter] public bool IsVisible { get; set; } = true;
        [Parameter] public EventCallback<KeyValuePair<string, string>> SelectionChanged { get; set; }

        private string selectedValue = "0";

        private async Task OnChange(ChangeEventArgs e)
        {
            selectedValue = e.Value?.ToString() ?? "0";
            var text = Items != null && Items.TryGetValue(selectedValue, out var value) ? value : string.Empty;
            await SelectionChanged.InvokeAsync(new KeyValuePair<string, string>(selectedValue, text));
        }

        public Task SetSelectedValue(string value)
        {
            selectedValue = value;
            return InvokeAsync(StateHasChanged);
        }

        public void Clear()
        {
            selectedValue = "0";
            StateHasChanged();
        }
    }
}
