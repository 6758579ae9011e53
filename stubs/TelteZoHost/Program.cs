// Stand-in for the MAUI app's host (001_TelteZo): an ASP.NET Core server that makes
// MauiProgram's registrations (HostServices) and renders BraroVo.Main on a host page like the
// app's wwwroot/index.html, with interactive server rendering.
using System.Globalization;
using TelteZoHost;
using TelteZoHost.Components;

// The app runs on a device set to Brazilian Portuguese.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("pt-BR");

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddTelteZo(builder.Configuration);

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(BraroVo.Main).Assembly);
app.Run();
