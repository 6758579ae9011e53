/*
 * Signs users in and out by keeping the API client's token and the "token" and "user"
 * local-storage entries in step. Each login route ends in LoginWithToken. That method checks the
 * token with the API before storing anything, applies it to the client, then fetches and caches
 * the user. Logoff clears all three and returns to the login page.
 */
using System.Net;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using BraroVo.Models;
namespace BraroVo.Services
{
    public class LoginService
    {
        private NavigationManager _navigator;
        private ObvavoApiService _api;
        private ILocalStorageService _localStorage;
        public LoginService(
            ObvavoApiService api,
            NavigationManager navigator,
            ILocalStorageService localStorage
        )
        {
            _api = api;
            _navigator = navigator;
            _localStorage = localStorage;
        }
        public async Task<bool> LoginWithToken(string token)
        {
            // An empty or whitespace answer means the token was rejected. The method then returns
            // false without touching storage or the client.
            var tokenAssigned = await _api.TryLogin(token);
            if (string.IsNullOrWhiteSpace(tokenAssigned))
                return false;
            await _localStorage.SetItemAsStringAsync("token", token);
            // The token is applied to the client before GetUser is called.
            _api.Token = token;
            var u = await _api.GetUser();
            await _localStorage.SetItemAsync("user", u);
            return true;
        }
        public async Task<bool> LoginWithUsername(string username, string password)
        {
            // Only the password is URL-encoded before it is passed on; the username goes through
            // unchanged.
            var token = await _api.GetUserToken(username, WebUtility.UrlEncode(password));
            return await LoginWithToken(token);
        }
        public async Task<bool> LoginWithUsernameGoogle(string username, string name, UserGoogle user)
        {
            var token = await _api.GetUserTokenWithUsername(username, name);
            // Item1 is a flag that is written onto the caller's user object as IsNew. Item2 is the
            // token that is then validated.
            user.IsNew = token.Item1;
            return await LoginWithToken(token.Item2);
        }
        public async Task Logoff()
        {
            _api.Token = string.Empty;
            await _localStorage.RemoveItemAsync("token");
            await _localStorage.RemoveItemAsync("user");
            // With forceLoad false the app navigates client-side, and with replace false a new
            // history entry is added.
            _navigator.NavigateTo("/login", false, false);
        }
    }
}
