/*
 * Builds the MAUI app as a Blazor WebView host. A singleton ApplicationInfo carries delegates that
 * give shared code access to platform features: secure storage, Google sign-in through Firebase,
 * the browser, store rating, and an update check against the Play Store listing. The same info
 * instance is registered as a service, its Version is passed into the API service, and it is
 * handed to RegisterFirebase. RegisterFirebase hooks Firebase initialization into Android activity
 * creation.
 */
using Android.App;
using Plugin.Firebase.Auth;
using Plugin.Firebase.Bundled.Shared;
using Plugin.Firebase.CloudMessaging;
using TelteZo.Services;
using BraroVo.Models.GoogleAnalytics;
using Android.Gms.SafetyNet;
using Firebase;
using Plugin.Firebase.Bundled.Platforms.Android;
using Maui.CredentialManagers.Extensions;
using Android.OS;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Models;
using BraroVo.Helper;

using Plugin.Firebase.Crashlytics;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.Maui.LifecycleEvents;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using Android.Gms.Auth.Api.SignIn;
using AndroidX.Credentials;
using Maui.CredentialManagers.Models;
using System;
using Maui.CredentialManagers.Extensions.Enums;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Storage;
using System.Text.RegularExpressions;
using Plugin.Maui.AppRating;
using Microsoft.Maui.ApplicationModel;

namespace TelteZo;

public static class MauiProgram
{
    /// <summary>
    /// Serves as the server client id of the Google ID request and is also passed to the credential
    /// manager service registration, so both use the same value.
    /// </summary>
    private static string googleClientId = "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
            });

        builder.Services.AddMauiBlazorWebView();

        var info = new ApplicationInfo
        {
            Version = Microsoft.Maui.ApplicationModel.AppInfo.VersionString,
            IsMobile = true,
            IsAndroid = true,

            GetTrackingEnable = () =>
            {
                // Tracking is always reported as enabled on this platform.
                return true;
            },
        };

        var appRating = Plugin.Maui.AppRating.AppRating.Default;

        info.GetLastMessage = async () =>
        {
            // Reads the value saved by SetLastMessage under the same key; SecureStorage returns
            // null when nothing has been stored yet.
            return await SecureStorage.Default.GetAsync("lastMessage");
        };

        info.SetLastMessage = async (message) =>
        {
            await SecureStorage.Default.SetAsync("lastMessage", message);
        };

        info.ReviewApp = async () =>
        {
            await appRating.PerformRatingOnStoreAsync("com.obvavo.teltezo", "", "");
        };

        // The sign-in chain runs in order: credential manager prompt, conversion of the response
        // to a user credential, Firebase sign-in, then a UserGoogle carrying a fresh ID token.
        // None of these awaited calls is wrapped in a catch, so any failure propagates to the
        // caller.
        info.GetCredential = async () =>
        {
            // Setting FilterByAuthorizedAccounts to false lets the prompt offer any Google account
            // on the device, not only accounts that authorized the app before.
            var googleIdOption = new Plugin.Firebase.Auth.GetGoogleIdOption
            {
                FilterByAuthorizedAccounts = false, 
                ServerClientId = googleClientId // ClientId para Android
            };

            var requestBuilder = new GetCredentialRequest.Builder();



            requestBuilder.AddCredentialOption(googleIdOption);

            GetCredentialRequest getCredRequest = requestBuilder.Build();

            var credResponse = await CrossFirebaseAuth.Current.GetCredentialManager().GetCredentialAsync(getCredRequest);



            var user = CrossFirebaseAuth.Current.GetCredentialManager().HandleResponse(credResponse);

            var credential = await CrossFirebaseAuth.Current.SignInWithAsync(user);

            // An account without a photo has no PhotoUrl; ImageUrl then stays null.
            return new UserGoogle
            {
                UserId = credential.User.Uid,
                Name = credential.User.DisplayName,
                Email = credential.User.Email,
                ImageUrl = credential.User.PhotoUrl?.AbsoluteUri,
                IdToken = await credential.User.GetIdTokenAsync()
            };
        };

        info.OpenUrl = async (url) =>
        {
            await Browser.Default.OpenAsync(url);
        };

        // The update check and the store page both point at this app's Play Store listing.
        info.CheckUpdate = NeedUpdateAsync;
        info.ShowStore = ShowStore;

        // This is one shared instance: the same object is also captured by the API service factory
        // below and passed to RegisterFirebase.
        builder.Services.AddSingleton(info);
        builder.Services.AddBlazoredLocalStorage();
        builder.Services.AddScoped<JavaScriptWrapper>();


        builder.Services.AddScoped(serviceProvider =>
        {
            var javascript = serviceProvider.GetRequiredService<JavaScriptWrapper>();
            var nav = serviceProvider.GetRequiredService<NavigationManager>();
            var localStorage = serviceProvider.GetRequiredService<ILocalStorageService>();

            // A factory is needed because the constructor takes fixed extra arguments alongside
            // the injected services; the app version comes from info.
            return new ObvavoApiService(javascript, nav, localStorage, null, "tutorial", false, info.Version);
        });


        builder.Services.AddScoped<CepApiService>();
        builder.Services.AddScoped<LoginService>();

        builder.Services.AddSingleton(appRating);

        builder.RegisterFirebase(info);

        builder.Services.AddScoped<IFirebaseAnalyticsService, FirebaseAnalyticsService>();

        //Theme
        builder.Services.AddSingleton((s) => new ThemeState()
        {
            Platform = BraroVo.Models.Themes.Platform.Mobile
        });

        builder.Services.AddCredentialManagerService(googleClientId);

        return builder.Build();
    }

    /// <summary>
    /// Adds two Android OnCreate lifecycle handlers. The first initializes the native FirebaseApp
    /// with the creating activity; the second initializes the plugin with auth, messaging and
    /// analytics enabled. The Crashlytics collection switch runs once, while lifecycle events are
    /// being configured, not on each activity creation. IFirebaseAuth resolves to the plugin's
    /// current instance.
    /// </summary>
    public static MauiAppBuilder RegisterFirebase(this MauiAppBuilder builder, ApplicationInfo info)
    {
        builder.ConfigureLifecycleEvents(events =>
        {
            events.AddAndroid(android =>
                     android.OnCreate((activity, bundle) =>
                      {
                          FirebaseApp.InitializeApp(activity);
                      }));

            events.AddAndroid(android =>
                                   android.OnCreate((activity, _) =>
                CrossFirebase.Initialize(activity, CreateCrossFirebaseSettings())));

            CrossFirebaseCrashlytics.Current.SetCrashlyticsCollectionEnabled(true);
        });

        builder.Services.AddSingleton<IFirebaseAuth>(_ => CrossFirebaseAuth.Current);

        return builder;
    }

    private static CrossFirebaseSettings CreateCrossFirebaseSettings()
    {
        return new CrossFirebaseSettings(isAuthEnabled: true, isCloudMessagingEnabled: true, isAnalyticsEnabled: true);
    }

    private static async Task<bool> NeedUpdateAsync()
    {
        // The local version string, e.g. 1.9.9; if it cannot be parsed as a Version, the catch
        // answers false as well.
        var version = AppInfo.VersionString;

        try
        {
            // Downloads the whole listing page as HTML; a network failure also ends in the catch
            // and returns false.
            using var http = new System.Net.Http.HttpClient();

            var storeHtml = await http.GetStringAsync(new Uri("https://play.google.com/store/apps/details?id=com.obvavo.teltezo"));

            // Matches a three-part version such as "[[[\"1.10.3\"]]"; with no match,
            // storeVersion becomes empty and the result is false.
            var value = Regex.Match(storeHtml, @"\[\[\[\""\d+[.]\d+[.]\d+\""\]\]").Value;

            // Strips the brackets and quotes, so [[["1.10.3"]] becomes 1.10.3.
            var storeVersion = value.Replace("[[[\"", "").Replace("\"]]", "");

            // Compared part by part as numbers: 1.9.9 is older than 1.10.0. An empty store version
            // throws, and the catch below answers false.
            return new System.Version(version) < new System.Version(storeVersion);
        }
        catch
        { //Caso de exceção, retorna false para não ficar direcitando a return store.
        }

        return false;

    }

    private static Task ShowStore()
    {
        // Uses the same listing URL as the update check.
        return Browser.Default.OpenAsync("https://play.google.com/store/apps/details?id=com.obvavo.teltezo");
    }
}
