/*
 * Navigation menu handlers that share one SearchStatus and the MainLayout instance received as
 * cascading values. Home, help desk and logoff each reset the current page to Index, re-apply
 * input masks and refresh the layout. Home and the help desk link also record an analytic, and
 * Home ends with a full reload of the root. ShareApp passes a short message with a store link to
 * the JavaScript share call.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.Themes;

namespace BraroVo.Shared.Layout;

public partial class NavMenu
{
    [Inject]
    private ApplicationInfo info { get; set; } = null!;
    [Inject]
    private ThemeState themeState { get; set; } = null!;
    [CascadingParameter] 
    public SearchStatus SearchStatus { get; set; } = null!;
    [Inject]
    private Models.GoogleAnalytics.IFirebaseAnalyticsService firebase { get; set; } = null!;
    [Inject]
    private Blazored.LocalStorage.ILocalStorageService localStorage { get; set; } = null!;
    [Inject]
    private NavigationManager navigator { get; set; } = null!;
    [Inject]
    private Services.CepApiService cep { get; set; } = null!;

    [Inject]
    private JavaScriptWrapper js { get; set; } = null!;

    [Inject]
    private Services.ObvavoApiService api { get; set; } = null!;
    public bool closeModal;

    [CascadingParameter]
    public Popup popup { get; set; } = null!;

    [CascadingParameter]
    public MainLayout Layout { get; set; } = null!;

    /// <summary>
    /// Navigation uses forceLoad true, so the whole app reloads at the root; it comes last, once
    /// the analytic has been sent. The selectedPage argument is never read.
    /// </summary>
    private async Task Home(Models.Page selectedPage)
    {
        SearchStatus.CurrentPage = Models.Page.Index;
        await api.CreateAnalytic(new Models.ObvavoApi.Analytic(){ActionTypeId = 3, Detail =  new {screen ="initial_home"}.ToJson()});
        await js.UpdateMasks();

        Layout.Refresh();
        navigator.NavigateTo("/", true);
    }
    /// <summary>
    /// Logs the current page and returns the URI relative to the app's base; a current URI ending
    /// in /helpdesk under the base yields helpdesk.
    /// </summary>
    public string CurrentPath()
    {
        Console.WriteLine(SearchStatus.CurrentPage.ToString());
        return navigator.ToBaseRelativePath(navigator.Uri);
    }

    /// <summary>
    /// Unlike Home, this handler navigates first and without a reload, so the state reset, analytic
    /// and layout refresh run after the route has changed.
    /// </summary>
    private async Task HelpDesk()
    {
        navigator.NavigateTo("/helpdesk", false,false);
        SearchStatus.CurrentPage = Models.Page.Index;
        await api.CreateAnalytic(new Models.ObvavoApi.Analytic(){ActionTypeId = 3, Detail =  new {screen ="navBar", description ="heldesk"}.ToJson()});
        await js.UpdateMasks();

        Layout.Refresh();
    }
    private async Task Loggof()
    {
        navigator.NavigateTo("/logoff", false,false);
        SearchStatus.CurrentPage = Models.Page.Index;
        await js.UpdateMasks();
        Layout.Refresh();
    }
    /// <summary>
    /// The message is built as the invitation line, a blank line, the link and a trailing newline.
    /// It is shared under the title passed as the first argument.
    /// </summary>
    private async Task ShareApp(){
        await js.UpdateMasks();
        Layout.Refresh();
        var text = "Acesse o link e baixe o TelteZo!\n";
        
        text+="\n";
        
        text+="https://store.example/store";
        text+="\n";
        await js.Share("Compartilhar App",text);
    }

}
