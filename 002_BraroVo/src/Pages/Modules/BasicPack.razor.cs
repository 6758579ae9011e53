using Microsoft.AspNetCore.Components;
using BraroVo.Models.ObvavoApi;

namespace BraroVo.Pages.Modules
{
    /// <summary>
    /// "Cesta Básica" module: the basic pack parts of the searched version.
    /// </summary>
    public partial class BasicPack : ComponentBase
    {
        [CascadingParameter]
        public FullResult searchResult { get; set; }
    }
}
