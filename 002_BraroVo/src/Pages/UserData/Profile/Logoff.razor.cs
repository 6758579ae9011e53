/*
 * Shows a logoff confirmation page at /logoff, with its markup built by hand through a
 * RenderTreeBuilder inside a BodyPages wrapper. The layout depends on themeState.Platform: the
 * default value gets a scoped div and desktop sizing, Mobile gets the bare body, and any other
 * value renders nothing. SAIR awaits LoginService.Logoff, then logs a Firebase event and posts an
 * analytic record. CANCELAR navigates to the root and sets the cascaded SearchStatus page to
 * Index.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared.Layout;

namespace BraroVo.Pages.UserData.Profile;

[Route("/logoff")]
public class Logoff : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to each element, including those inside the raw markup
    /// strings, so that CSS scoped to this attribute matches the hand-built markup.
    /// </summary>
    private const string CssScope = "b-stt9zv5obc";

    /// <summary>
    /// Comes from an ancestor component and is written in OnInitializedAsync and goToHome, so a
    /// missing cascade throws a NullReferenceException there.
    /// </summary>
    [CascadingParameter]
    public SearchStatus SearchStatus { get; set; }

    [Inject] LoginService loginService { get; set; }
    [Inject] ApplicationInfo info { get; set; }
    [Inject] ThemeState themeState { get; set; }
    [Inject] IFirebaseAnalyticsService firebase { get; set; }
    [Inject] Blazored.LocalStorage.ILocalStorageService localStorage { get; set; }
    [Inject] NavigationManager navigator { get; set; }
    [Inject] CepApiService cep { get; set; }
    [Inject] Helper.JavaScriptWrapper js { get; set; }
    [Inject] ObvavoApiService api { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // An unset Platform is treated as desktop.
        if (themeState.Platform == default(Platform))
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, CssScope);
            RenderBody(builder, true);
            builder.CloseElement();
        }
        else if (themeState.Platform == Platform.Mobile)
        {
            RenderBody(builder, false);
        }
    }

    private void RenderBody(RenderTreeBuilder builder, bool desktop)
    {
        // Both branches reuse sequence numbers 2 to 6, which works because only one branch runs in
        // a given render.
        builder.OpenComponent<BodyPages>(2);
        if (desktop)
        {
            builder.AddComponentParameter(3, "Style", "width: 70vw");
            builder.AddComponentParameter(4, "Align", "display: flex;justify-content: center;");
        }
        builder.AddComponentParameter(5, "Title", "LOGOFF");
        // The method group is cast to RenderFragment so that BodyPages renders the confirmation
        // content as its child.
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)RenderConfirmation);
        builder.CloseComponent();
    }

    private void RenderConfirmation(RenderTreeBuilder content)
    {
        content.OpenElement(10, "div");
        content.AddAttribute(11, "style", "margin: 0px 20px 20px;");
        content.AddAttribute(12, CssScope);
        content.AddMarkupContent(13, $"<div style=\"display:flex; justify-content: center;\" {CssScope}><span class=\"material-symbols-outlined\" style=\"font-size: 26px;\" {CssScope}>sentiment_dissatisfied</span></div>");
        content.AddMarkupContent(14, $"<div class=\"atention\" {CssScope}><p {CssScope}><b {CssScope}>Você tem certeza que deseja sair?</b></p></div>");

        content.OpenElement(15, "div");
        content.AddAttribute(16, "class", "content-button");
        content.AddAttribute(17, CssScope);

        content.OpenElement(18, "button");
        // Creating the callback with this as the receiver makes the component re-render once the
        // async handler completes.
        content.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, MakeLogoff));
        content.AddAttribute(20, "class", "logoff-button");
        content.AddAttribute(21, CssScope);
        content.AddContent(22, "SAIR");
        content.CloseElement();

        content.AddMarkupContent(23, "\n");

        content.OpenElement(24, "button");
        content.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => goToHome(Page.Index)));
        content.AddAttribute(26, "class", "cancel-button");
        content.AddAttribute(27, CssScope);
        content.AddContent(28, "CANCELAR");
        content.CloseElement();

        content.CloseElement();
        content.CloseElement();
    }

    private async Task MakeLogoff()
    {
        // Awaited first, so the Firebase event and analytic record are only sent if logoff
        // completes without throwing.
        await loginService.Logoff();        
        firebase.Log("", "user_logoff","method");
        await api.CreateAnalytic(new Models.ObvavoApi.Analytic { 
            ActionTypeId = 2
        });
    }
    
    protected override async Task OnInitializedAsync()
    {
        // This method contains no await, so it runs synchronously before the first render
        // completes.
        SearchStatus.Success = false;
        StateHasChanged();
    }
    
    private async Task goToHome(Page selectedPage)
    {
        // With forceLoad false the navigation stays client-side, and with replace false it adds a
        // history entry.
        navigator.NavigateTo("/",false,false);
        SearchStatus.CurrentPage = Page.Index;
    }
    
}
