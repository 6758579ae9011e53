using Bunit;
using Xunit;

namespace BraroVo.Tests;

public class FeedbackTests : IClassFixture<StandInApi>
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
    private readonly StandInApi api;
    public FeedbackTests(StandInApi api) => this.api = api;

    private static void Click(IRenderedComponent<Main> main, string text)
        => main.WaitForAssertion(() => main.FindAll("*").Last(e => e.HasAttribute("blazor:onclick") && e.TextContent.Trim() == text).Click(), Wait);

    private async Task<(AppTestContext, IRenderedComponent<Main>)> FeedbackCard()
    {
        var ctx = new AppTestContext(api);
        await ctx.LogIn();
        var main = ctx.Open("/");
        main.WaitForAssertion(() => main.FindAll("*").Last(e => e.HasAttribute("blazor:onclick") && e.TextContent.Contains("Avalie nosso Aplicativo")).Click(), Wait);
        return (ctx, main);
    }

    [Fact]
    public async Task FeedbackWithAScoreReachesTheStandIn()
    {
        var (ctx, main) = await FeedbackCard();
        using var _ = ctx;
        Click(main, "5");
        main.Find("textarea.field-description").Change("Falta a cesta básica de motos");
        Click(main, "ENVIAR");

        main.WaitForAssertion(() => Assert.Contains("Seu feedback foi enviado", main.Markup), Wait);
        Assert.Contains(api.Store.Messages, m => m.Kind == "avaliação" && (int)m.Body["Score"] == 5
                                                  && (string)m.Body["Description"] == "Falta a cesta básica de motos");
        Assert.DoesNotContain("Avaliar agora", main.Markup);
    }

    [Fact]
    public async Task FeedbackWithoutAScoreIsRefused()
    {
        var (ctx, main) = await FeedbackCard();
        using var _ = ctx;
        var sent = api.Store.Messages.Count;
        Click(main, "ENVIAR");

        main.WaitForAssertion(() => Assert.Contains("É necessário selecionar uma nota", main.Markup), Wait);
        Assert.Equal(sent, api.Store.Messages.Count);
    }

    [Fact]
    public async Task AScoreOfSevenOpensTheStoreRating()
    {
        var (ctx, main) = await FeedbackCard();
        using var _ = ctx;
        Click(main, "7");
        Click(main, "ENVIAR");

        main.WaitForAssertion(() => Assert.Contains("Avaliar agora", main.Markup), Wait);
        Click(main, "Agora não");
        main.WaitForAssertion(() => Assert.DoesNotContain("Avaliar agora", main.Markup), Wait);
    }
}
