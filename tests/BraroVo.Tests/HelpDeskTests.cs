/*
 * Covers the help desk pages, the home cards that lead to help content, sharing and the contact
 * form. Most tests log the seeded account in and open an address; the contact tests fill the form
 * at /helpdeskexternal and read the result from the page and from the message store that the
 * class's tests share. One test starts its own API server and stops it after the form is filled,
 * so sending fails.
 */
using Bunit;
using Xunit;
using static BraroVo.Tests.MainExtensions;

namespace BraroVo.Tests;

public class HelpDeskTests : IClassFixture<StandInApi>
{
    private readonly StandInApi api;
    public HelpDeskTests(StandInApi api) => this.api = api;

    /// <summary>
    /// Logs the seeded account in and opens the address.
    /// </summary>
    private async Task<(AppTestContext, IRenderedComponent<Main>)> LoggedIn(string uri)
    {
        // The context is returned undisposed; each test disposes it with a using declaration.
        var ctx = new AppTestContext(api);
        await ctx.LogIn();
        return (ctx, ctx.Open(uri));
    }

    [Fact]
    public async Task FaqTitlesOpenTheirAnswers()
    {
        var (ctx, main) = await LoggedIn("/helpdesk");
        using var _ = ctx;
        main.Click("PERGUNTAS FREQUENTES");
        main.WaitForAssertion(() => Assert.Contains("Como consultar um veículo?", main.Markup), Wait);
        // Both questions start closed before any is expanded.
        Assert.Equal(2, main.FindAll(".faq-block.close").Count);

        // Click takes the last clickable element whose text contains the icon name, so exactly one
        // block should open.
        main.Click("expand_more");
        main.WaitForAssertion(() => Assert.Single(main.FindAll(".faq-block.open")), Wait);
        Assert.Contains("Abra Meu Cadastro", main.Find(".faq-block.open").TextContent);
    }

    /// <summary>
    /// The selector depends on the inline style written exactly as margin-bottom: 240px; a change
    /// in spacing or format breaks the match.
    /// </summary>
    private static string PageText(IRenderedComponent<Main> main) => main.Find("div[style='margin-bottom: 240px;'] > p").TextContent;

    [Fact]
    public async Task TermsAndPrivacyShowTheirTexts()
    {
        var (ctx, main) = await LoggedIn("/helpdesk");
        using var _ = ctx;
        main.Click("TERMOS E CONDIÇÕES");
        // Read as JSON: the quotation marks show as such, not as escapes (the page's text, not the
        // hidden dialog's).
        main.WaitForAssertion(() => Assert.Contains("Ao tocar em \"Aceito\", você aceita estes termos.", PageText(main)), Wait);
        // The terms text is served at /helpdeskinternalLicence, which the test checks by the end
        // of the URI.
        Assert.EndsWith("/helpdeskinternalLicence", ctx.Navigation.Uri);

        // Navigating on the same context lets the already rendered Main move back to the help desk
        // without calling Open again.
        ctx.Navigation.NavigateTo("/helpdesk");
        main.Click("POLÍTICA DE PRIVACIDADE");
        main.WaitForAssertion(() => Assert.Contains("Seus dados são usados apenas para prestar o \"serviço\".", PageText(main)), Wait);
        Assert.EndsWith("/helpdeskPrivacy", ctx.Navigation.Uri);
    }

    [Fact]
    public async Task HowItWorksCardShowsTheModelOfConsultation()
    {
        var (ctx, main) = await LoggedIn("/");
        using var _ = ctx;
        main.Click("Conheça nosso Modelo de Consulta");

        main.WaitForAssertion(() => Assert.Contains("Além disso...", main.Markup), Wait);
        Assert.EndsWith("/comofuncionaapp", ctx.Navigation.Uri);
    }

    [Fact]
    public async Task NotificationsCardListsTheNotifications()
    {
        var (ctx, main) = await LoggedIn("/");
        using var _ = ctx;
        main.Click("Notificações e Atualizações");

        main.WaitForAssertion(() => Assert.Contains("Histórico de preço FIPE", main.Markup), Wait);
        Assert.Contains("Salve sua lista de peças e retome quando quiser.", main.Markup);
        Assert.DoesNotContain("Sem notificações", main.Markup);
    }

    [Fact]
    public async Task ShareMenuHandsOnTheStoreLink()
    {
        var (ctx, main) = await LoggedIn("/");
        using var _ = ctx;
        main.Click("Compartilhar");

        // JSInterop runs in loose mode, so the share call is recorded rather than failing, and its
        // second argument carries the text that must include the store link.
        main.WaitForAssertion(() => Assert.Contains("https://store.example/store",
            (string)ctx.JSInterop.VerifyInvoke("jsWrapperFunctions.share").Arguments[1]), Wait);
    }

    /// <summary>
    /// Fills the contact form, as registration's help link opens it.
    /// </summary>
    private IRenderedComponent<Main> FillContact(AppTestContext ctx, string email)
    {
        // No login is needed here, since the contact test without a session renders this page.
        var main = ctx.Open("/helpdeskexternal");
        // Waiting on the first field lets the page finish rendering; the other fields are then
        // found directly.
        main.WaitForAssertion(() => main.Find("input[placeholder='Digite seu nome']").Change("Maria Contato"), Wait);
        main.Find("input[placeholder='Digite seu e-mail']").Change(email);
        main.Find("input[placeholder='Digite aqui o assunto de sua solicitação']").Change("Dúvida");
        main.Find("textarea").Change("Como consulto pelo chassi?");
        // The checkbox is ticked as well, so the only difference in the invalid-email test is the
        // address.
        main.Find("input.input-checkbox").Change(true);
        return main;
    }

    [Fact]
    public void ContactMessageReachesTheStandIn()
    {
        using var ctx = new AppTestContext(api);
        var main = FillContact(ctx, "maria.contato@teltezo.example");
        main.Click("Enviar");

        main.WaitForAssertion(() => Assert.Contains("Em breve, você receberá retorno", main.Markup), Wait);
        // The store is shared with other tests, so the message is matched by its email and body.
        Assert.Contains(api.Store.Messages, m => m.Kind == "contato" && (string)m.Body["Email"] == "maria.contato@teltezo.example"
                                                  && (string)m.Body["Body"] == "Como consulto pelo chassi?");
    }

    [Fact]
    public void ContactWithAnInvalidEmailIsNotSent()
    {
        using var ctx = new AppTestContext(api);
        var main = FillContact(ctx, "maria-sem-arroba");
        main.Click("Enviar");

        main.WaitForAssertion(() => Assert.Contains("Todos os campos são obrigatórios!", main.Markup), Wait);
        // Filtering by this address keeps contact messages sent by other tests from affecting the
        // result.
        Assert.DoesNotContain(api.Store.Messages, m => m.Kind == "contato" && (string)m.Body["Email"] == "maria-sem-arroba");
    }

    [Fact]
    public async Task ContactThatCannotReachTheServerSaysSo()
    {
        // A separate server is used because stopping the class fixture would break the other tests
        // that share it.
        var server = new StandInApi();
        await server.InitializeAsync();
        using var ctx = new AppTestContext(server);
        // Login happens while the server is still running; only the send must fail.
        await ctx.LogIn();
        var main = FillContact(ctx, "maria.contato@teltezo.example");
        // The server is stopped after the form is filled and before the click, so the request
        // cannot reach it.
        await server.DisposeAsync();
        main.Click("Enviar");

        main.WaitForAssertion(() => Assert.Contains("Ocorreu um erro. Confira todos os campos e tente novamente.", main.Markup), Wait);
    }
}
