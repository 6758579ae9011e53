/*
 * Exercises the parts module after a vehicle search: browsing by set and nickname, keyword search,
 * and building, saving and printing a selected-parts list. OpenParts gives each test a newly
 * created account, so budgets saved by other tests cannot show up. It then searches one plate and
 * waits for the module's group list. Browse works through the two selects in order, because the
 * second one fills only after the first changes. Assertions read the rendered markup, the JS
 * interop log, the context's Storage and the revisions the fixture stored.
 */
using Bunit;
using Xunit;
using static BraroVo.Tests.MainExtensions;

namespace BraroVo.Tests;

public class PartsTests : IClassFixture<StandInApi>
{
    private readonly StandInApi api;
    public PartsTests(StandInApi api) => this.api = api;

    /// <summary>
    /// Logs in (a new account, so its budgets are its own), searches the full vehicle and opens
    /// the parts module.
    /// </summary>
    private async Task<(AppTestContext, IRenderedComponent<Main>)> OpenParts(string email = null)
    {
        var ctx = new AppTestContext(api);
        await ctx.LogInNewAccount(api, email);
        var main = ctx.Open("/");
        main.Search("ABC1D23");
        main.Click("Pesquisa de peças");
        main.WaitForAssertion(() => Assert.Contains("Freios", main.Markup), Wait);
        return (ctx, main);
    }

    /// <summary>
    /// Chooses the set in the first select and waits until the second select holds more than one
    /// option. It then chooses the nickname and waits for the add buttons to appear.
    /// </summary>
    private static void Browse(IRenderedComponent<Main> main, string setId, string nicknameId)
    {
        main.FindAll("select")[0].Change(setId);
        main.WaitForAssertion(() => Assert.True(main.FindAll("select")[1].QuerySelectorAll("option").Length > 1), Wait);
        main.FindAll("select")[1].Change(nicknameId);
        main.WaitForAssertion(() => Assert.Contains("Adicionar item", main.Markup), Wait);
    }

    [Fact]
    public async Task BrowseShowsGenuineAndAftermarketPartsWithTheirOffers()
    {
        var (ctx, main) = await OpenParts();
        using var _ = ctx;
        Browse(main, "1", "1");

        main.WaitForAssertion(() => Assert.Contains("W712", main.Markup), Wait);
        Assert.Contains("030115561AN", main.Markup);
        Assert.Contains("R$ 58,90", main.Markup);
        // Two logo images mean two offers are listed for this part, and their order decides which
        // offer each index below opens.
        main.WaitForAssertion(() => Assert.Equal(2, main.FindAll("img[src$='mercado-livre.png']").Count), Wait);

        // 2x R$ 16,00 for R$ 29,90 is not interest-free; 1x R$ 55,00 for R$ 55,00 is.
        main.WaitForAssertion(() => main.FindAll("img[src$='mercado-livre.png']")[1].ParentElement.Click(), Wait);
        main.WaitForAssertion(() => Assert.Contains("R$ 16,00", main.Find(".modal-infos").TextContent), Wait);
        Assert.DoesNotContain("sem juros", main.Find(".modal-infos").TextContent);
        main.WaitForAssertion(() => main.FindAll("img[src$='mercado-livre.png']")[0].ParentElement.Click(), Wait);
        // The first offer's modal shows its listing title and condition, and "Ver mais" then
        // brings up the longer description.
        main.WaitForAssertion(() => Assert.Contains("Filtro Óleo Gol 1.0 030115561AN Volkswagen", main.Markup), Wait);
        Assert.Contains("Peça Usada", main.Markup);
        Assert.Contains("R$ 55,00 sem juros", main.Find(".modal-infos").TextContent);
        main.Click("Ver mais");
        main.WaitForAssertion(() => Assert.Contains("Filtro De Óleo Original Volkswagen 030115561AN", main.Markup), Wait);
    }

    [Fact]
    public async Task KeywordSearchPicksTheGroupAndPartOrSaysNotRegistered()
    {
        var (ctx, main) = await OpenParts();
        using var _ = ctx;
        // A keyword that matches nothing shows the not-registered message. A matching keyword
        // lists the part, and choosing it shows both its genuine and aftermarket numbers.
        main.Find("input[placeholder='Pesquisar peça']").Change("xyz");
        main.Find("input[placeholder='Pesquisar peça']").KeyUp("Enter");
        main.WaitForAssertion(() => Assert.Contains("Peça não cadastrada.", main.Markup), Wait);

        main.Find("input[placeholder='Pesquisar peça']").Change("pastilha");
        main.Find("input[placeholder='Pesquisar peça']").KeyUp("Enter");
        main.WaitForAssertion(() => Assert.Contains("PASTILHA DE FREIO DIANTEIRA", main.Markup), Wait);
        main.Click("PASTILHA DE FREIO DIANTEIRA");
        main.WaitForAssertion(() => Assert.Contains("6RU698151", main.Markup), Wait);
        Assert.Contains("N1234", main.Markup);
    }

    [Fact]
    public async Task AddedPartsAreListedAndOneIsRemoved()
    {
        var (ctx, main) = await OpenParts();
        using var _ = ctx;
        Browse(main, "2", "3");
        // The index picks among buttons with the same text: 0 and 1 are the first two parts shown
        // for this nickname.
        main.ClickExact("Adicionar item", 0);
        main.ClickExact("Adicionar item", 1);
        main.WaitForAssertion(() => Assert.Contains("Ver Lista (2)", main.Markup), Wait);
        // The same part chosen again, as a new object from the API, is listed once.
        main.WaitForAssertion(() => main.FindAll("select")[1].Change("3"), Wait);
        main.WaitForAssertion(() => Assert.Contains("Adicionar item", main.Markup), Wait);
        main.ClickExact("Adicionar item", 0);
        // The count staying at 2, not rising to 3, is what proves the repeat was recognised.
        main.WaitForAssertion(() => Assert.Contains("Ver Lista (2)", main.Markup), Wait);

        var list = main.Find(".header-list-selecteds");
        Assert.Contains("6RU698151", list.TextContent);
        Assert.Contains("R$ 119,00", list.TextContent);
        // The aftermarket N1234 has the genuine part's Id: only the one clicked goes.
        main.ClickExact("delete", 1);
        main.WaitForAssertion(() => Assert.Contains("Ver Lista (1)", main.Markup), Wait);
        Assert.DoesNotContain("N1234", main.Find(".header-list-selecteds").TextContent);
        Assert.Contains("6RU698151", main.Find(".header-list-selecteds").TextContent);
    }

    [Fact]
    public async Task ASavedListComesBackWithItsPrices()
    {
        // A unique email lets the second OpenParts reach the same account that saved the list,
        // with no list left over from other runs.
        var email = $"lista{Guid.NewGuid():N}@teltezo.example";
        var (ctx, main) = await OpenParts(email);
        // The first context is disposed before the second one opens, so the list seen afterwards
        // has to come from what the fixture stored.
        using (ctx)
        {
            Browse(main, "2", "3");
            main.ClickExact("Adicionar item", 1);
            main.ClickExact("Salvar");
            main.WaitForAssertion(() => Assert.Contains("Lista salva.", main.Markup), Wait);
        }
        var revision = api.Store.Revisions.Last();
        // The saved revision keeps the price as a number: R$ 119,00 is stored as 119.
        Assert.Equal(119m, (decimal)revision["RevisionParts"][0]["OriginalPrice"]);

        var (ctx2, main2) = await OpenParts(email);
        using var _ = ctx2;
        main2.WaitForAssertion(() => Assert.Contains("Ver Lista (1)", main2.Markup), Wait);
        Assert.Contains("R$ 119,00", main2.Find(".header-list-selecteds").TextContent);
    }

    [Fact]
    public async Task PrintStoresTheListAndTheSearchForThePrintPage()
    {
        var (ctx, main) = await OpenParts();
        using var _ = ctx;
        Browse(main, "2", "3");
        main.ClickExact("Adicionar item", 1);
        main.ClickExact("Ocultar preços");
        main.ClickExact("Imprimir");

        // The route carries the hide-prices flag, then the brand, then "back". The flag is True
        // after Ocultar preços, so the price column is missing. With False, as further down, the
        // column returns with currency formatting.
        main.WaitForAssertion(() => Assert.EndsWith("/listadepecas/True/VOLKSWAGEN/back", ctx.Navigation.Uri), Wait);
        main.WaitForAssertion(() => Assert.Contains("Pastilha de freio N1234", main.Markup), Wait);
        Assert.Contains("ABC1D23", main.Markup);
        Assert.DoesNotContain("<th>Preço</th>", main.Markup);
        // Printing goes through the JS wrapper, and the search result is written to Storage for
        // the print page.
        ctx.JSInterop.VerifyInvoke("jsWrapperFunctions.printAndBack");
        Assert.True(ctx.Storage.Items.ContainsKey("SearchResult"));

        // With prices shown, the printed price is formatted as currency.
        ctx.Navigation.NavigateTo("/listadepecas/False/VOLKSWAGEN/back");
        main.WaitForAssertion(() => Assert.Contains("<td>R$ 119,00</td>", main.Markup), Wait);
    }
}
