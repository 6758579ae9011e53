/*
 * Root layout that gates access on a stored token. After the first render it checks local storage
 * for a token and loads the current user from the API. It stores that user under the key user,
 * then either marks the layout authenticated or sends the browser to the API service's root path.
 * Components holding this instance call Refresh to re-render it.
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
    public partial class MainLayout
    {
        [Inject]
        private ObvavoApiService obvavoService { get; set; } = null!;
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

        User user = new User();
        SearchStatus searchStatus = new SearchStatus();
        private bool isAuthenticated;
        private void Logoff()
        {
            navigator.NavigateTo("/logoff", false,false);
        }
        
        /// <summary>
        /// Public so that components holding this layout, such as BodyPages and NavMenu, can
        /// trigger its re-render after they change SearchStatus.
        /// </summary>
        public void Refresh()
        {
            StateHasChanged();
        }

        /// <summary>
        /// StateHasChanged is called explicitly because state changed inside OnAfterRenderAsync
        /// does not trigger a new render by itself.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                var containsKey = await localStorage.ContainKeyAsync("token");
                if (containsKey)
                {
                    var Usuario = await obvavoService.GetUser();
                    // The result is written before the null check, so a null user is stored under
                    // user as well.
                    await localStorage.SetItemAsync("user", Usuario);
                    if (Usuario == null)
                    {
                        navigator.NavigateTo(obvavoService.RootPath, false, false);
                    }
                    else
                    {
                        isAuthenticated = true;
                        StateHasChanged();
                    }
                }
                else
                {
                    navigator.NavigateTo(obvavoService.RootPath, false, false);
                }    
            }
        }
    }
}
