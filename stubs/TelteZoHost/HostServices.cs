// Stand-in for the MAUI host's service registrations (MauiProgram.CreateMauiApp): the same
// services, with plain stand-ins for what only the device has (Google sign-in, the store, the
// browser, Firebase analytics, secure storage).
using Blazored.LocalStorage;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.Themes;
using BraroVo.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace TelteZoHost;

public static class HostServices
{
    public static IServiceCollection AddTelteZo(this IServiceCollection services, IConfiguration configuration)
    {
        string lastMessage = null;
        var info = new ApplicationInfo
        {
            Version = "1.0.0",
            IsMobile = true,
            IsAndroid = true,
            GetTrackingEnable = () => true,
            GetLastMessage = () => Task.FromResult(lastMessage),
            SetLastMessage = message => { lastMessage = message; return Task.CompletedTask; },
            ReviewApp = () => Opened("avaliação na loja", "com.obvavo.teltezo"),
            ShowStore = () => Opened("página da loja", "com.obvavo.teltezo"),
            OpenUrl = url => Opened("endereço", url.ToString()),
            CheckUpdate = () => Task.FromResult(false),
            // The account picker's answer: the account named in the settings.
            GetCredential = () => Task.FromResult(new UserGoogle
            {
                UserId = configuration["GoogleAccount:Email"],
                Email = configuration["GoogleAccount:Email"],
                Name = configuration["GoogleAccount:Name"],
                EmailVerified = true
            })
        };

        services.AddSingleton(info);
        services.AddBlazoredLocalStorage();
        services.AddScoped<JavaScriptWrapper>();
        services.AddScoped(provider => new ObvavoApiService(provider.GetRequiredService<JavaScriptWrapper>(),
            provider.GetRequiredService<NavigationManager>(), provider.GetRequiredService<ILocalStorageService>(),
            null, "tutorial", false, info.Version, configuration["VehicleApi"]));
        services.AddScoped(_ => new CepApiService(configuration["CepApi"]));
        services.AddScoped<LoginService>();
        services.AddScoped<IFirebaseAnalyticsService, ConsoleAnalytics>();
        services.AddSingleton(new ThemeState { Platform = Platform.Mobile });
        return services;
    }

    static Task Opened(string what, string target)
    {
        Console.WriteLine($"[stand-in] abriria {what}: {target}");
        return Task.CompletedTask;
    }

    /// <summary>
    /// Stand-in for Firebase analytics: writes each event to the console.
    /// </summary>
    class ConsoleAnalytics : IFirebaseAnalyticsService
    {
        public void Log(string value, string eventName = "screen_view", string paramName = "screen_name")
            => Log(eventName, new Dictionary<string, string> { { paramName, value } });

        public void Log(string eventName, IDictionary<string, string> parameters)
            => Console.WriteLine($"[stand-in] analytics {eventName}: {string.Join(", ", parameters.Select(p => $"{p.Key}={p.Value}"))}");
    }
}
