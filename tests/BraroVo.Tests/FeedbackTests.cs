/*
 * Drives the feedback card end to end: each test logs the seeded account in, opens the card from
 * home, picks a score and checks what the page shows and what reached the StandInApi fixture's
 * message store. The fixture is shared by every test in the class, so checks look for a matching
 * message or compare counts rather than expect an empty store.
 */
using Bunit;
using BraroVo.Models;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static BraroVo.Tests.MainExtensions;

namespace BraroVo.Tests;

public class FeedbackTests : IClassFixture<StandInApi>
{
    private readonly StandInApi api;
    public FeedbackTests(StandInApi api) => this.api = api;

    /// <summary>
    /// The caller owns the returned context and disposes it with its using declaration.
    /// </summary>
    private async Task<(AppTestContext, IRenderedComponent<Main>)> FeedbackCard()
    {
        var ctx = new AppTestContext(api);
        await ctx.LogIn();
        var main = ctx.Open("/");
        // Last picks the innermost clickable element, and WaitForAssertion retries until home has
        // rendered the card.
        main.WaitForAssertion(() => main.FindAll("*").Last(e => e.HasAttribute("blazor:onclick") && e.TextContent.Contains("Avalie nosso Aplicativo")).Click(), Wait);
        return (ctx, main);
    }

    [Fact]
    public async Task FeedbackWithAScoreReachesTheStandIn()
    {
        var (ctx, main) = await FeedbackCard();
        using var _ = ctx;
        // ClickExact matches the whole trimmed text, so only the score button labelled 5 is
        // clicked.
        main.ClickExact("5");
        main.Find("textarea.field-description").Change("Falta a cesta básica de motos");
        main.ClickExact("ENVIAR");

        main.WaitForAssertion(() => Assert.Contains("Seu feedback foi enviado", main.Markup), Wait);
        Assert.Contains(api.Store.Messages, m => m.Kind == "avaliação" && (int)m.Body["Score"] == 5
                                                  && (string)m.Body["Description"] == "Falta a cesta básica de motos");
        // A score of 5 does not bring up the store-rating prompt that a 7 does.
        Assert.DoesNotContain("Avaliar agora", main.Markup);
    }

    [Fact]
    public async Task FeedbackWithoutAScoreIsRefused()
    {
        var (ctx, main) = await FeedbackCard();
        using var _ = ctx;
        // Messages from earlier tests stay in the shared store, so the count is taken now and must
        // not grow.
        var sent = api.Store.Messages.Count;
        main.ClickExact("ENVIAR");

        main.WaitForAssertion(() => Assert.Contains("É necessário selecionar uma nota", main.Markup), Wait);
        Assert.Equal(sent, api.Store.Messages.Count);
    }

    [Fact]
    public async Task AScoreOfSevenOpensTheStoreRating()
    {
        var (ctx, main) = await FeedbackCard();
        using var _ = ctx;
        main.ClickExact("7");
        main.ClickExact("ENVIAR");

        main.WaitForAssertion(() => Assert.Contains("Avaliar agora", main.Markup), Wait);
        var reviewed = false;
        // The ReviewApp delegate is replaced only after the prompt shows and before its button is
        // clicked, so the click calls this delegate.
        ctx.Services.GetRequiredService<ApplicationInfo>().ReviewApp = () => { reviewed = true; return Task.CompletedTask; };
        main.ClickExact("Avaliar agora");
        main.WaitForAssertion(() => Assert.True(reviewed), Wait);

        main.ClickExact("Agora não");
        main.WaitForAssertion(() => Assert.DoesNotContain("Avaliar agora", main.Markup), Wait);
    }
}
