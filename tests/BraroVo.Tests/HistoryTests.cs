/*
 * Checks the history page against lookups made by a fresh account. Each test logs a new account
 * in, searches plates from home, then opens the history to see entries, repeat a lookup or open a
 * saved parts list. One test builds the saved list by calling the API service directly before
 * returning to the history.
 */
using Bunit;
using BraroVo.Models.BudgetingModels;
using BraroVo.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static BraroVo.Tests.MainExtensions;

namespace BraroVo.Tests;

public class HistoryTests : IClassFixture<StandInApi>
{
    private readonly StandInApi api;
    public HistoryTests(StandInApi api) => this.api = api;

    /// <summary>
    /// The search counts as done only once the FICHA CADASTRAL section appears, so later steps see
    /// a finished lookup.
    /// </summary>
    private static void Search(IRenderedComponent<Main> main, string term)
    {
        main.Search(term);
        main.WaitForAssertion(() => Assert.Contains("FICHA CADASTRAL", main.Markup), Wait);
    }

    /// <summary>
    /// A new account with a complete profile, logged in, on home.
    /// </summary>
    private async Task<(AppTestContext, IRenderedComponent<Main>)> Home()
    {
        // A new account per test keeps the history empty at the start, even though the API fixture
        // is shared.
        var ctx = new AppTestContext(api);
        await ctx.LogInNewAccount(api);
        return (ctx, ctx.Open("/"));
    }

    [Fact]
    public async Task HistoryListsTheAccountsLookUps()
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        main.Click("Histórico");
        main.WaitForAssertion(() => Assert.Contains("Você ainda não possui consultas no TelteZo.", main.Markup), Wait);

        main.Click("Início");
        Search(main, "ABC1D23");
        main.Click("Início");
        main.Click("Histórico");
        main.WaitForAssertion(() => Assert.Contains("VOLKSWAGEN GOL 1.0 MPI TOTAL FLEX", main.Markup), Wait);
        Assert.Contains("ABC1D23", main.Markup);
        // A plain lookup has no budget, so no saved-list link is offered.
        Assert.DoesNotContain("Ver Lista Salva", main.Markup);
    }

    [Fact]
    public async Task ReconsultarRunsTheSearchAgain()
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        Search(main, "DEF4G56");
        main.Click("Início");
        main.Click("Histórico");
        main.Click("Reconsultar Placa");

        main.WaitForAssertion(() => Assert.Contains("FICHA CADASTRAL", main.Markup), Wait);
        // Repeating the DEF4G56 lookup shows a CHEVROLET result again.
        Assert.Contains("CHEVROLET", main.Markup);
    }

    [Fact]
    public async Task VerListaSalvaOpensThePartsWithTheSavedList()
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        Search(main, "ABC1D23");
        var service = ctx.Services.GetRequiredService<ObvavoApiService>();
        // The budget is created for the plate already searched, so the history entry for ABC1D23
        // can reach it.
        var budget = await service.InsertBudget(new Budget { Plate = "ABC1D23", Year = 2020, VersionId = 1001, Number = "0001" });
        // The part is added to the last open revision and saved, giving the list one item at 119.
        var revision = await service.GetLastRevisionOpen(budget.Id);
        revision.RevisionParts.Add(new RevisionPart { PartId = 103, Description = "Pastilha de freio N1234", PartNumber = "N1234", OriginalMaker = "BOSCH", OriginalPrice = 119 });
        await service.UpdateRevision(revision);

        main.Click("Início");
        main.Click("Histórico");
        main.Click("Ver Lista Salva");
        // The list counter shows the single saved part, and the total is shown as R$ 119,00.
        main.WaitForAssertion(() => Assert.Contains("Ver Lista (1)", main.Markup), Wait);
        Assert.Contains("display-visible-show", main.Markup);
        Assert.Contains("R$ 119,00", main.Find(".header-list-selecteds").TextContent);
    }
}
