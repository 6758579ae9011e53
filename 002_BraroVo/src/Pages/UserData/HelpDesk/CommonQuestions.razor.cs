/*
 * Loads the FAQ titles once when the page initializes and keeps them in a set. Each title can then
 * be expanded or collapsed in place by flipping a flag on the title object itself.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Shared;
using BraroVo.Services;
using System.Web;
using Blazored.LocalStorage;
using BraroVo.Models.GoogleAnalytics;

namespace BraroVo.Pages.UserData.HelpDesk
{
    [Route("/commonquestions")]
    public partial class CommonQuestions
    {
        private HashSet<FaqTitle> listAllFaq = new HashSet<FaqTitle>();
        private HashSet<FaqQuestion> openFaqs = new HashSet<FaqQuestion>();

        [CascadingParameter]
        public SearchStatus SearchStatus { get; set; }

        protected override async Task OnInitializedAsync()
        {
            var faqTitles = await obvavoService.GetFaq();

            // Building a HashSet drops any titles that FaqTitle's equality treats as duplicates,
            // so the page shows each one only once.
            this.listAllFaq = faqTitles.ToHashSet();

            // This needs the cascading SearchStatus to be supplied by an ancestor; if it is null,
            // initialization throws here.
            SearchStatus.Success = false;
            StateHasChanged();
        }

        private string temp = string.Empty;
        private string cookies = string.Empty;
        private bool question;

        public async Task ToggleQuestion(FaqTitle itemSelected)
        {
            // The expanded state lives on the FaqTitle instance, not in this component, so it
            // lasts as long as that object stays in listAllFaq.
            itemSelected.Expand = !itemSelected.Expand;
        }

    }
}
