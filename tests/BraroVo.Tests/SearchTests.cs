/*
 * Covers the vehicle search from the home page. It tests lookups by plate and by chassis, and the
 * warnings for empty, malformed and unknown terms. It also tests the version picker shown when one
 * plate matches two versions, and the data modules of the result page. Home logs in with
 * ctx.LogIn's default account and opens the root route; each test then searches and waits for the
 * result markup. Chart checks read the first argument passed to generateFipeChart, an array of
 * nullable ints. The last test uses its own account to hit the request limit and then lift it.
 */
using Bunit;
using Xunit;
using static BraroVo.Tests.MainExtensions;

namespace BraroVo.Tests;

public class SearchTests : IClassFixture<StandInApi>
{
    private readonly StandInApi api;
    public SearchTests(StandInApi api) => this.api = api;

    /// <summary>
    /// Home with the seeded account's session.
    /// </summary>
    private async Task<(AppTestContext, IRenderedComponent<Main>)> Home()
    {
        var ctx = new AppTestContext(api);
        await ctx.LogIn();
        return (ctx, ctx.Open("/"));
    }

    [Fact]
    public async Task PlateShowsTheRegistrationDataAndTheRecallList()
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        // The plate is given with a dash and still finds the vehicle.
        main.Search("ABC-1D23");

        main.WaitForAssertion(() => Assert.Contains("FICHA CADASTRAL", main.Markup), Wait);
        Assert.Contains("9BWAA05U0LP000001", main.Markup);
        Assert.Contains("AVISO DE RECALL (1)", main.Markup);
        main.Click("AVISO DE RECALL");
        main.WaitForAssertion(() => Assert.Contains("Possível falha no airbag do motorista.", main.Markup), Wait);
    }

    [Fact]
    public async Task ChassisShowsTheSameResultPage()
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        // The first select switches the search to chassis before the term is typed.
        main.WaitForElement("select", Wait).Change("chassi");
        main.Search("9BGKS48U0MG000003");

        main.WaitForAssertion(() => Assert.Contains("FICHA CADASTRAL", main.Markup), Wait);
        Assert.Contains("CHEVROLET", main.Markup);
        // The chassis result shows the plate masked after its first three characters.
        Assert.Contains("DEF****", main.Markup);
    }

    [Fact]
    public async Task AnUnplatedNewVehicleShowsItsPageAndAnEmptyPriceHistory()
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        main.WaitForElement("select", Wait).Change("chassi");
        main.Search("9BWBJ6BF0T4000004");

        main.WaitForAssertion(() => Assert.Contains("FICHA CADASTRAL", main.Markup), Wait);
        Assert.Contains("T-CROSS", main.Markup);
        // Its only price is a prediction, so the table lists no month and the chart is empty.
        main.Click("Tabela FIPE");
        main.WaitForAssertion(() => Assert.Contains("R$ 149.900,00", main.Markup), Wait);
        main.WaitForAssertion(() => Assert.Empty((int?[])ctx.JSInterop.VerifyInvoke("jsWrapperFunctions.generateFipeChart").Arguments[0]), Wait);
        Assert.DoesNotContain("12/2026", main.Markup);
    }

    /// <summary>
    /// Empty input, a malformed plate and a well-formed but unknown plate each give their own
    /// warning and no result page.
    /// </summary>
    [Theory]
    [InlineData("", "é necessario inserir a placa ou chassi")]
    [InlineData("AB-12CD3", "Placa inválida.")]
    [InlineData("ZZZ9Z99", "Veículo não encontrado")]
    public async Task PlateRuleBranchesWarn(string term, string warning)
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        main.Search(term);

        main.WaitForAssertion(() => Assert.Contains(warning, main.Markup), Wait);
        Assert.DoesNotContain("FICHA CADASTRAL", main.Markup);
    }

    [Fact]
    public async Task TwoVersionsOpenThePickerAndTheModulesFollowTheChoice()
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        main.Search("XYZ9876");

        main.WaitForAssertion(() => Assert.Contains("Por favor, selecione a versão do seu veículo.", main.Markup), Wait);
        // Clicking one version closes the picker and offers to change it, and the FIPE table then
        // follows that version.
        main.Click("/ TREKKING 1.3");
        main.WaitForAssertion(() => Assert.Contains("Troque a versão", main.Markup), Wait);
        main.Click("Tabela FIPE");
        main.WaitForAssertion(() => Assert.Contains("Trekking 1.3 8V Flex", main.Markup), Wait);

        main.Click("Troque a versão");
        main.WaitForAssertion(() => Assert.Contains("Por favor, selecione a versão do seu veículo.", main.Markup), Wait);
        main.Click("/ DRIVE 1.3");
        main.WaitForAssertion(() => Assert.Contains("Drive 1.3 8V Flex", main.Markup), Wait);
        // The chart is drawn again with Drive's history (last real value 68.900), not Trekking's.
        main.WaitForAssertion(() => Assert.Equal(68900, ((int?[])ctx.JSInterop.Invocations["jsWrapperFunctions.generateFipeChart"].Last().Arguments[0]).Last()), Wait);
    }

    [Fact]
    public async Task ModulesShowTheVehicleData()
    {
        var (ctx, main) = await Home();
        using var _ = ctx;
        main.Search("ABC1D23");
        // Waiting for this module's name shows the result page is ready before any module is
        // opened.
        main.WaitForAssertion(() => Assert.Contains("Cesta Básica", main.Markup), Wait);

        main.Click("Ficha Técnica");
        main.WaitForAssertion(() => Assert.Contains("Comprimento", main.Markup), Wait);
        main.Click("Filtrar especificação");
        // Input fires the handler as on typing, so the filter runs at once. Only specifications
        // matching the text remain, so Comprimento goes and Porta-malas stays.
        main.Find("input.input-compact").Input("porta");
        main.WaitForAssertion(() => Assert.DoesNotContain("Comprimento", main.Markup), Wait);
        Assert.Contains("Porta-malas", main.Markup);

        main.Click("Plano de Revisão");
        // Revision blocks start closed. Clicking a mileage opens its checklist and price.
        main.WaitForAssertion(() => Assert.Contains("revision-plan-block-closed", main.Markup), Wait);
        main.Click("10.000Km");
        main.WaitForAssertion(() => Assert.Contains("Verificar freios", main.Markup), Wait);
        Assert.Contains("R$ 450,00", main.Markup);
        // 2 x R$ 360,00 makes the R$ 720,00 exactly: interest-free.
        main.Click("20.000Km");
        main.WaitForAssertion(() => Assert.Contains("ou R$ 360,00 em 2 vezes sem juros", main.Markup), Wait);

        main.Click("Tabela FIPE");
        main.WaitForAssertion(() => Assert.Contains("R$ 52.340,00", main.Markup), Wait);
        // Here the table lists months, and the chart is drawn for a vehicle with real values.
        Assert.Contains("11/2026", main.Markup);
        main.WaitForAssertion(() => ctx.JSInterop.VerifyInvoke("jsWrapperFunctions.generateFipeChart"), Wait);

        main.Click("Cesta Básica");
        main.WaitForAssertion(() => Assert.Contains("030115561AN", main.Markup), Wait);
        Assert.Contains("BOSCH", main.Markup);
        Assert.Contains("R$ 119,00", main.Markup);
    }

    [Fact]
    public async Task RequestLimitAsksForTheProfileAndLiftsOnceADocumentIsSaved()
    {
        using var ctx = new AppTestContext(api);
        // A separate account, created through Google login with no document, keeps the lookups
        // added below from affecting other tests.
        var login = ctx.Services.GetService(typeof(BraroVo.Services.LoginService)) as BraroVo.Services.LoginService;
        var email = $"limite{Guid.NewGuid():N}@teltezo.example";
        Assert.True(await login.LoginWithUsernameGoogle(email, "Conta Sem Documento", new BraroVo.Models.UserGoogle()));
        var account = api.Store.Find(email);
        // Filling Lookups up to RequestLimit entries puts the next search over the limit. With a
        // limit of 3, three records are added and the following search is refused.
        for (var i = 0; i < api.Store.RequestLimit; i++)
            account.Lookups.Add(new VehicleApi.Lookup(DateTime.Now, "", "ABC1D23"));

        var main = ctx.Open("/");
        main.Search("ABC1D23");
        main.WaitForAssertion(() => Assert.Contains("Não autorizado.", main.Markup), Wait);
        main.Click("Completar cadastro");
        // The refusal links to the profile page, where saving a CPF lifts the limit.
        main.WaitForAssertion(() => Assert.EndsWith("/editRegister", ctx.Navigation.Uri), Wait);

        main.WaitForAssertion(() => Assert.Contains("Conta Sem Documento", main.Markup), Wait);
        main.Click("Editar");
        main.WaitForAssertion(() => main.Find("input.cpf").Change("529.982.247-25"), Wait);
        main.WaitForAssertion(() => main.Find("input.input-checkbox").Change(true), Wait);
        main.Click("Salvar alterações");
        // Waits until the saved CPF reaches the stored account object.
        main.WaitForAssertion(() => Assert.Equal("529.982.247-25", account.Document), Wait);

        // Back on home, the same search now reaches the result page, even though the earlier
        // lookups are still there.
        ctx.Navigation.NavigateTo("/");
        main.Search("ABC1D23");
        main.WaitForAssertion(() => Assert.Contains("FICHA CADASTRAL", main.Markup), Wait);
    }
}
