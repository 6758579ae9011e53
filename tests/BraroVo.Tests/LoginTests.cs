/*
 * Drives the app's login flows through rendered pages against the shared StandInApi fixture. Each
 * test builds its own AppTestContext, opens a route, fills inputs and presses buttons, then waits
 * for the next page to render. A live session shows up as a "token" entry in the context's
 * Storage, and Google sign-in shows up as an account in the fixture's store.
 */
using Bunit;
using Xunit;

namespace BraroVo.Tests;

public class LoginTests : IClassFixture<StandInApi>
{
    private readonly StandInApi api;
    public LoginTests(StandInApi api) => this.api = api;

    [Fact]
    public void TheStartWithoutASessionLandsOnTheLoginPageAndLogsIn()
    {
        using var ctx = new AppTestContext(api);
        var main = ctx.Open("/");
        // Rendering and any redirect finish asynchronously, so the check is retried for up to five
        // seconds rather than read from the markup once.
        main.WaitForAssertion(() => Assert.Contains("Entrar com Google", main.Markup), TimeSpan.FromSeconds(5));
        Assert.DoesNotContain("Pesquisar Agora", main.Markup);
        // Wrapping Change in WaitForAssertion retries it until the email input has rendered.
        main.WaitForAssertion(() => main.Find("input[type=email]").Change("cliente@teltezo.example"), TimeSpan.FromSeconds(5));
        main.Find("input[type=password]").Change("Senha123");
        // The exact text match picks the plain login button and not one whose text is longer, such
        // as the Google button.
        main.FindAll("button").First(b => b.TextContent == "Entrar").Click();

        main.WaitForAssertion(() => Assert.Contains("Pesquisar Agora", main.Markup), TimeSpan.FromSeconds(5));
        Assert.True(ctx.Storage.Items.ContainsKey("token"));
    }

    [Theory]
    [InlineData("cliente@teltezo.example", "errada", "E-mail ou senha inválidos.")]
    [InlineData("", "", "Preencha o e-mail e a senha.")]
    public void RefusedLogInWarnsAndStays(string email, string password, string warning)
    {
        using var ctx = new AppTestContext(api);
        var main = ctx.Open("/login");
        main.WaitForAssertion(() => main.Find("input[type=email]").Change(email), TimeSpan.FromSeconds(5));
        main.Find("input[type=password]").Change(password);
        main.FindAll("button").First(b => b.TextContent == "Entrar").Click();

        main.WaitForAssertion(() => Assert.Contains(warning, main.Markup), TimeSpan.FromSeconds(5));
        // A refused login must neither navigate away nor store a token.
        Assert.EndsWith("/login", ctx.Navigation.Uri);
        Assert.False(ctx.Storage.Items.ContainsKey("token"));
    }

    [Fact]
    public void GoogleLogInCreatesTheAccountAndShowsHome()
    {
        using var ctx = new AppTestContext(api);
        var main = ctx.Open("/tutorial");
        main.FindAll("button").First(b => b.TextContent == "Entrar com Google").Click();

        main.WaitForAssertion(() => Assert.Contains("Pesquisar Agora", main.Markup), TimeSpan.FromSeconds(5));
        // The Google path must have left an active account with this name in the fixture's store.
        Assert.Contains(api.Store.Accounts.Values, a => a.Name == "Conta Google" && a.Active);
    }

    [Fact]
    public async Task LogOffEndsTheSessionOnTheLoginPage()
    {
        using var ctx = new AppTestContext(api);
        await ctx.LogIn();
        var main = ctx.Open("/logoff");
        main.WaitForAssertion(() => Assert.Contains("SAIR", main.Markup), TimeSpan.FromSeconds(5));
        main.FindAll("button").First(b => b.TextContent.Contains("SAIR")).Click();

        main.WaitForAssertion(() => Assert.Contains("Entrar com Google", main.Markup), TimeSpan.FromSeconds(5));
        Assert.False(ctx.Storage.Items.ContainsKey("token"));
    }
}
