/*
 * Walks the multi-step sign-up through the rendered pages and checks the account the fixture
 * stores. FillStepOne and FillStepTwo fill the first two steps as a user would, waiting wherever
 * the page loads data: the segment options and the address found from the CEP. The full test then
 * picks e-mail delivery, types the six code digits read from the store and logs in. The other
 * tests check that a wrong CPF, an unknown CEP or a taken email keeps the user on the same step.
 */
using AngleSharp.Dom;
using Bunit;
using Xunit;

namespace BraroVo.Tests;

public class RegistrationTests : IClassFixture<StandInApi>
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
    private readonly StandInApi api;
    public RegistrationTests(StandInApi api) => this.api = api;

    /// <summary>
    /// Blur follows Change so that handlers bound to leaving the field run too.
    /// </summary>
    private static void Type(IElement input, string value)
    {
        input.Change(value);
        input.Blur();
    }

    private static IElement Input(IRenderedComponent<Main> main, string placeholder) => main.Find($"input[placeholder='{placeholder}']");

    /// <summary>
    /// The match is exact after trimming, so surrounding whitespace is ignored but a longer text
    /// does not match.
    /// </summary>
    private static void Button(IRenderedComponent<Main> main, string text) => main.FindAll("button").First(b => b.TextContent.Trim() == text).Click();

    /// <summary>
    /// Fills the first step as a user would and presses Avançar.
    /// </summary>
    private static void FillStepOne(IRenderedComponent<Main> main, string document = "529.982.247-25")
    {
        main.WaitForElement("input.cpf", Wait);
        Type(main.Find("input.cpf"), document);
        Type(Input(main, "Digite seu Nome Completo*"), "Maria Teste");
        // Waits until the segment options have loaded before choosing "1".
        main.WaitForAssertion(() => Assert.Contains("Oficina mecânica", main.Find("select").TextContent), Wait);
        main.Find("select").Change("1");
        Type(main.Find("input.phone"), "(11) 98765-4321");
        Type(main.Find("input.cep"), "01310-100");
        // Waits for the CEP lookup to fill the address before going on.
        main.WaitForAssertion(() => Assert.Equal("Avenida Paulista", Input(main, "Endereço").GetAttribute("value")), Wait);
        Type(Input(main, "N°"), "12");
        Button(main, "Avançar");
    }

    private static void FillStepTwo(IRenderedComponent<Main> main, string email)
    {
        main.WaitForElement("input[placeholder='Digite seu email']", Wait);
        Input(main, "Digite seu email").Change(email);
        Input(main, "Digite novamente seu email").Change(email);
        Input(main, "Senha").Change("Senha456");
        Input(main, "Confirme sua senha").Change("Senha456");
        main.Find("input[type=checkbox]").Change(true);
        Button(main, "Cadastrar");
    }

    [Fact]
    public void RegistrationInFourStepsThenTheNewAccountLogsIn()
    {
        using var ctx = new AppTestContext(api);
        var email = $"maria{Guid.NewGuid():N}@teltezo.example";
        var main = ctx.Open("/create");
        FillStepOne(main);
        FillStepTwo(main, email);

        main.WaitForAssertion(() => Assert.Contains("Receber por e-mail", main.Markup), Wait);
        Button(main, "Receber por e-mail");
        main.WaitForAssertion(() => Assert.EndsWith("/createuserfourthstep/E-mail", ctx.Navigation.Uri), Wait);

        var account = api.Store.Find(email);
        // After step two the account exists but stays inactive until the code is confirmed, and
        // its city comes from the CEP.
        Assert.False(account.Active);
        Assert.Equal("529.982.247-25", account.Document);
        Assert.Equal(3550308, account.CityId);
        for (var i = 0; i < 6; i++)
            main.WaitForAssertion(() => main.FindAll("input[maxlength='1']")[i].Change(account.Code[i].ToString()), Wait);
        Button(main, "Confirmar");

        main.WaitForAssertion(() => Assert.Contains("Entrar com Google", main.Markup), Wait);
        // The same account object read before confirming now shows it as active.
        Assert.True(account.Active);
        main.Find("input[type=email]").Change(email);
        main.Find("input[type=password]").Change("Senha456");
        Button(main, "Entrar");
        main.WaitForAssertion(() => Assert.Contains("Pesquisar Agora", main.Markup), Wait);
    }

    [Fact]
    public void StepOneRejectsWrongCheckDigitsAndAnUnknownCep()
    {
        using var ctx = new AppTestContext(api);
        var main = ctx.Open("/create");
        main.WaitForElement("input.cpf", Wait);

        Type(main.Find("input.cpf"), "529.982.247-24");
        // The warning after the CPF field must carry "visible" outside the word "invisible": a
        // class of just "invisible" becomes empty and fails.
        main.WaitForAssertion(() => Assert.Contains("visible", main.Find("input.cpf + p").ClassName.Replace("invisible", "")), Wait);
        Type(main.Find("input.cep"), "99999-999");
        main.WaitForAssertion(() => Assert.Contains("CEP não encontrado.", main.Markup), Wait);

        Button(main, "Avançar");
        main.WaitForAssertion(() => Assert.Contains("Todos os campos devem ser preenchidos para continuar.", main.Markup), Wait);
        Assert.EndsWith("/create", ctx.Navigation.Uri);

        // Every other field right: the wrong check digits alone keep the step.
        using var ctx2 = new AppTestContext(api);
        var main2 = ctx2.Open("/create");
        FillStepOne(main2, "529.982.247-24");
        main2.WaitForAssertion(() => Assert.Contains("Todos os campos devem ser preenchidos para continuar.", main2.Markup), Wait);
        Assert.EndsWith("/create", ctx2.Navigation.Uri);
    }

    [Fact]
    public void ATakenEmailIsRefused()
    {
        using var ctx = new AppTestContext(api);
        var main = ctx.Open("/create");
        FillStepOne(main);
        FillStepTwo(main, "cliente@teltezo.example");

        main.WaitForAssertion(() => Assert.Contains("Este e-mail já foi cadastrado", main.Markup), Wait);
        // A taken email leaves the user on the second step.
        Assert.EndsWith("/createusersecondstep", ctx.Navigation.Uri);
    }
}
