/*
 * Code-behind for a layout block that takes a title, an icon and child content. Its one action
 * sends the user to the help desk, records that as an analytic tagged with the block's Title, and
 * then re-applies input masks through the JavaScript wrapper.
 */
using System;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;

namespace BraroVo.Shared.Layout
{
    public partial class BodyModules
    {
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public string Icon { get; set; }
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Inject]
        private ApplicationInfo info { get; set; } = null!;
    [Inject]
        private ThemeState themeState { get; set; } = null!;
    [Inject]
    private IFirebaseAnalyticsService firebase { get; set; } = null!;
    [Inject]
    private ILocalStorageService localStorage { get; set; } = null!;
    [Inject]
    private NavigationManager navigator { get; set; } = null!;
    [Inject]
    private CepApiService cep { get; set; } = null!;
    
    [Inject]
    private JavaScriptWrapper js { get; set; } = null!;
    
    [Inject]
    private ObvavoApiService api { get; set; } = null!;

    /// <summary>
    /// Navigation happens without a forced reload, so the analytic call and the mask update still
    /// run after the route changes. Title is spliced into the Detail string as it is.
    /// </summary>
    private async Task HelpDesk()
    {
        navigator.NavigateTo("/helpdesk", false,false);
            await api.CreateAnalytic(new Models.ObvavoApi.Analytic(){ActionTypeId = 3, Detail = @"{screen: '" + Title + "', description: helpdesk}"});
        await js.UpdateMasks();
    }
    }
}
