/*
 * Tests profile editing and account deletion. Each account is created through the registration
 * service calls, confirmed with the code the fixture stored, and then logged in. Editing checks
 * two things: a CEP fills in the address, and saved data reaches the fixture's store and reappears
 * on a freshly opened page. Failure cases are forced from the server side, either by removing the
 * account's sessions from the store or by disposing the server. The page must then report an error
 * without losing what was typed.
 */
using Bunit;
using BraroVo.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static BraroVo.Tests.MainExtensions;

namespace BraroVo.Tests;

public class ProfileTests : IClassFixture<StandInApi>
{
    private readonly StandInApi api;
    public ProfileTests(StandInApi api) => this.api = api;

    /// <summary>
    /// A new account made through registration's own endpoints, active and logged in.
    /// </summary>
    private async Task<(AppTestContext, string)> NewAccount(StandInApi api = null)
    {
        // Without an argument the class fixture is used. A test that will dispose its server
        // passes its own instead.
        api ??= this.api;
        var ctx = new AppTestContext(api);
        var email = $"perfil{Guid.NewGuid():N}@teltezo.example";
        var service = ctx.Services.GetRequiredService<ObvavoApiService>();
        await service.CreateUserTeltezo(new BraroVo.Models.TrialClient
        {
            Email = email, Password = "Senha123", Name = "Perfil Teste", Document = "529.982.247-25", Phone = "(11) 98765-4321",
            Cep = "01310-100", Address = "Avenida Paulista", Number = "1", Neighborhood = "Bela Vista", CityId = 3550308, SegmentId = 1, AcceptTerms = true
        });
        // The account becomes active only after the code held in the store for this email is
        // confirmed, and that call must answer "OK".
        Assert.Equal("OK", await service.CodeConfirmation(email, api.Store.Find(email).Code));
        await ctx.LogIn(email, "Senha123");
        return (ctx, email);
    }

    [Fact]
    public async Task EditAndSaveKeepsTheNewDataWithTheCepsAddress()
    {
        var (ctx, email) = await NewAccount();
        using var _ = ctx;
        var main = ctx.Open("/editRegister");
        main.WaitForAssertion(() => Assert.Contains("Perfil Teste", main.Find("input[placeholder='Digite seu nome']").GetAttribute("value")), Wait);
        main.Click("Editar");
        main.WaitForAssertion(() => main.Find("input[placeholder='Digite seu nome']").Change("Perfil Alterado"), Wait);
        main.Find("input[placeholder='Digite seu CEP']").Input("13012-100");
        main.WaitForAssertion(() => Assert.Equal("Avenida Francisco Glicério", main.Find("input[placeholder='Digite seu endereço']").GetAttribute("value")), Wait);
        main.WaitForAssertion(() => main.Find("input.input-checkbox").Change(true), Wait);
        main.Click("Salvar alterações");

        main.WaitForAssertion(() => Assert.Contains("Suas alterações foram salvas", main.Markup), Wait);
        var account = api.Store.Find(email);
        Assert.Equal("Perfil Alterado", account.Name);
        // The city follows the new CEP: 3550308 at creation becomes 3509502.
        Assert.Equal(3509502, account.CityId);

        // A newly opened page reads the name back, which shows the save did not live only in the
        // first page's state.
        var reopened = ctx.Open("/editRegister");
        reopened.WaitForAssertion(() => Assert.Equal("Perfil Alterado", reopened.Find("input[placeholder='Digite seu nome']").GetAttribute("value")), Wait);
    }

    /// <summary>
    /// Ends the account's sessions on the server, as when the server no longer knows the token.
    /// </summary>
    private static void DropSessions(StandInApi api, string email)
    {
        // Only this email's sessions are removed, so other tests' accounts sharing the fixture
        // keep theirs.
        foreach (var session in api.Store.Sessions.Where(s => s.Value.Email == email))
            api.Store.Sessions.TryRemove(session.Key, out _);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task AFailedSaveSaysSoAndKeepsWhatWasTyped(bool serverGone)
    {
        // This test gets its own server, since one case disposes it and the class fixture is
        // shared with the other tests.
        var server = new StandInApi();
        await server.InitializeAsync();
        var (ctx, email) = await NewAccount(server);
        using var _ = ctx;
        var main = ctx.Open("/editRegister");
        main.WaitForAssertion(() => Assert.Contains("Perfil Teste", main.Find("input[placeholder='Digite seu nome']").GetAttribute("value")), Wait);
        main.Click("Editar");
        main.WaitForAssertion(() => main.Find("input[placeholder='Digite seu nome']").Change("Perfil Alterado"), Wait);
        main.WaitForAssertion(() => main.Find("input.input-checkbox").Change(true), Wait);
        if (serverGone)
            await server.DisposeAsync();
        else
            DropSessions(server, email);
        // The hide-loading calls are counted before the click. That lets the check below prove the
        // failed save called it again, rather than counting calls made earlier.
        var hidden = ctx.JSInterop.Invocations["jsWrapperFunctions.hideLoading"].Count;
        main.Click("Salvar alterações");

        main.WaitForAssertion(() => Assert.Contains("Ocorreu um erro.", main.Markup), Wait);
        Assert.Equal("Perfil Alterado", main.Find("input[placeholder='Digite seu nome']").GetAttribute("value"));
        Assert.True(ctx.JSInterop.Invocations["jsWrapperFunctions.hideLoading"].Count > hidden);
        // Disposed here only when the branch above had not already done so.
        if (!serverGone)
            await server.DisposeAsync();
    }

    [Fact]
    public async Task DeletionDeactivatesTheAccountAndLogsOff()
    {
        var (ctx, email) = await NewAccount();
        using var _ = ctx;
        var main = ctx.Open("/editRegister");
        main.Click("Cancelar cadastro");
        main.WaitForAssertion(() => Assert.EndsWith("/exclusion", ctx.Navigation.Uri), Wait);
        main.WaitForAssertion(() => main.Find("input.input-checkbox").Change(true), Wait);
        main.Click("Solicitar cancelamento da conta");

        main.WaitForAssertion(() => Assert.Contains("Entrar com Google", main.Markup), Wait);
        Assert.False(api.Store.Find(email).Active);
        Assert.False(ctx.Storage.Items.ContainsKey("token"));
        // A deactivated account can no longer log in with its password.
        Assert.False(await ctx.Services.GetRequiredService<LoginService>().LoginWithUsername(email, "Senha123"));
    }

    [Fact]
    public async Task ARefusedDeletionSaysSoAndKeepsTheSession()
    {
        var (ctx, email) = await NewAccount();
        using var _ = ctx;
        var main = ctx.Open("/exclusion");
        main.WaitForAssertion(() => main.Find("input.input-checkbox").Change(true), Wait);
        // With its sessions gone the deletion request is refused, so the account must stay active
        // and keep its token.
        DropSessions(api, email);
        main.Click("Solicitar cancelamento da conta");

        main.WaitForAssertion(() => Assert.Contains("Ocorreu um erro.", main.Markup), Wait);
        Assert.True(api.Store.Find(email).Active);
        Assert.True(ctx.Storage.Items.ContainsKey("token"));
    }
}
