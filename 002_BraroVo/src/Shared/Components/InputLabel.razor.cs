using Microsoft.AspNetCore.Components;

namespace BraroVo.Shared.Components
{
    /// <summary>
    /// Text input with its error message. InputJsMask is a CSS class that the JS masks look for;
    /// RequeridField is "visible" or "invisible" and shows or hides Text. The value is written
    /// back on change and ValidField runs when the field loses focus.
    /// </summary>
    public partial class InputLabel : ComponentBase
    {
        [Parameter] public string InputJsMask { get; set; } = string.Empty;
        [Parameter] public string RequeridField { get; set; } = "invisible";
        [Parameter] public ushort MaxLength { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public EventCallback ValidField { get; set; }
        [Parameter] public string Text { get; set; } = "Campo obrigatório.";
        [Parameter] public string BindInput { get; set; }
        [Parameter] public EventCallback<string> BindInputChanged { get; set; }

        private Task OnChange(ChangeEventArgs e) => BindInputChanged.InvokeAsync(e.Value?.ToString());
    }
}
