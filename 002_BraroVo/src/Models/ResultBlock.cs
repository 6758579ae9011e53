/*
 * Blazor base component that receives the full search result as a cascading parameter. Callers can
 * swap its CSS class, and the component then queues a re-render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BraroVo.Models.ObvavoApi;
using BraroVo.Shared;

namespace BraroVo.Models
{
    public class ResultBlock : ComponentBase
    {
        [CascadingParameter] public FullResult SearchResult { get; set; } = null;
        public string CssClass { get; set; } = "start";

        public void SetCssClass(string css)
        {
            CssClass = css;
            this.StateHasChanged();
        }
    }
}
