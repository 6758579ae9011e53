using System.Text.Json;
using Blazored.LocalStorage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelteZoHost;
using Xunit;

namespace BraroVo.Tests;

/// <summary>
/// The stand-in vehicle API, started in the test process on a free loopback port.
/// </summary>
public sealed class StandInApi : IAsyncLifetime
{
    private Microsoft.AspNetCore.Builder.WebApplication app;
    public string Address { get; private set; }
    public VehicleApi.Store Store => app.Services.GetRequiredService<VehicleApi.Store>();

    public async Task InitializeAsync()
    {
        app = VehicleApi.Program.Build(new[] { "--urls=http://127.0.0.1:0" });
        await app.StartAsync();
        Address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First() + "/";
    }

    public async Task DisposeAsync() => await app.DisposeAsync();
}

/// <summary>
/// Renders the app's root component with the host's registrations, against the stand-in API.
/// Local storage is a dictionary, so a test starts with or without a session.
/// </summary>
public class AppTestContext : BunitContext
{
    public DictionaryLocalStorage Storage { get; } = new();
    public NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    public AppTestContext(StandInApi api)
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["VehicleApi"] = api.Address,
            ["CepApi"] = api.Address,
            ["GoogleAccount:Email"] = $"google{Guid.NewGuid():N}@teltezo.example",
            ["GoogleAccount:Name"] = "Conta Google",
        }).Build();
        Services.AddTelteZo(configuration);
        Services.AddSingleton<ILocalStorageService>(Storage);
    }

    /// <summary>
    /// Renders Main at the given address.
    /// </summary>
    public IRenderedComponent<Main> Open(string uri)
    {
        Navigation.NavigateTo(uri);
        var main = Render<Main>();
        // Main renders a second time to hand the popup and the modals down.
        main.WaitForState(() => main.RenderCount >= 2);
        return main;
    }

    /// <summary>
    /// Logs in a new account with a complete profile, through Google as the login page does.
    /// </summary>
    public async Task<string> LogInNewAccount(StandInApi api, string email = null)
    {
        email ??= $"conta{Guid.NewGuid():N}@teltezo.example";
        var login = Services.GetRequiredService<BraroVo.Services.LoginService>();
        Assert.True(await login.LoginWithUsernameGoogle(email, "Conta Nova", new BraroVo.Models.UserGoogle()));
        api.Store.Find(email).Document = "529.982.247-25";
        return email;
    }

    /// <summary>
    /// Logs the seeded account in, as the login page does.
    /// </summary>
    public async Task LogIn(string email = "cliente@teltezo.example", string password = "Senha123")
    {
        var login = Services.GetRequiredService<BraroVo.Services.LoginService>();
        Assert.True(await login.LoginWithUsername(email, password));
    }
}

public static class MainExtensions
{
    public static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Clicks the innermost clickable element whose text contains text, once the page has settled.
    /// </summary>
    public static void Click(this IRenderedComponent<Main> main, string text)
        => main.WaitForAssertion(() => main.FindAll("*").Last(e => e.HasAttribute("blazor:onclick") && e.TextContent.Contains(text)).Click(), Wait);

    /// <summary>
    /// Types the term in home's search box and runs the search.
    /// </summary>
    public static void Search(this IRenderedComponent<Main> main, string term)
    {
        main.WaitForAssertion(() => main.Find("input.input-search").Change(term), Wait);
        main.Click("Pesquisar Agora");
    }

    /// <summary>
    /// Clicks the index-th clickable element whose whole text is text.
    /// </summary>
    public static void ClickExact(this IRenderedComponent<Main> main, string text, int index = 0)
        => main.WaitForAssertion(() => main.FindAll("*").Where(e => e.HasAttribute("blazor:onclick") && e.TextContent.Trim() == text).ElementAt(index).Click(), Wait);
}

public class DictionaryLocalStorage : ILocalStorageService
{
    public Dictionary<string, string> Items { get; } = new();

    public event EventHandler<ChangingEventArgs> Changing { add { } remove { } }
    public event EventHandler<ChangedEventArgs> Changed { add { } remove { } }

    public ValueTask ClearAsync(CancellationToken cancellationToken = default) { Items.Clear(); return default; }
    public ValueTask<T> GetItemAsync<T>(string key, CancellationToken cancellationToken = default)
        => ValueTask.FromResult(Items.TryGetValue(key, out var value) ? JsonSerializer.Deserialize<T>(value) : default);
    public ValueTask<string> GetItemAsStringAsync(string key, CancellationToken cancellationToken = default)
        => ValueTask.FromResult(Items.GetValueOrDefault(key));
    public ValueTask<string> KeyAsync(int index, CancellationToken cancellationToken = default)
        => ValueTask.FromResult(Items.Keys.ElementAtOrDefault(index));
    public ValueTask<IEnumerable<string>> KeysAsync(CancellationToken cancellationToken = default)
        => ValueTask.FromResult<IEnumerable<string>>(Items.Keys.ToList());
    public ValueTask<bool> ContainKeyAsync(string key, CancellationToken cancellationToken = default)
        => ValueTask.FromResult(Items.ContainsKey(key));
    public ValueTask<int> LengthAsync(CancellationToken cancellationToken = default) => ValueTask.FromResult(Items.Count);
    public ValueTask RemoveItemAsync(string key, CancellationToken cancellationToken = default) { Items.Remove(key); return default; }
    public ValueTask RemoveItemsAsync(IEnumerable<string> keys, CancellationToken cancellationToken = default)
    {
        foreach (var key in keys) Items.Remove(key);
        return default;
    }
    public ValueTask SetItemAsync<T>(string key, T data, CancellationToken cancellationToken = default)
    {
        Items[key] = JsonSerializer.Serialize(data);
        return default;
    }
    public ValueTask SetItemAsStringAsync(string key, string data, CancellationToken cancellationToken = default)
    {
        Items[key] = data;
        return default;
    }
}
