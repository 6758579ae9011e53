using System.Text.RegularExpressions;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared;
using System.Linq;
using BraroVo.Pages.Modules;
using BraroVo.Shared.Layout;

namespace BraroVo.Pages.Modules;

public class ModulesRoot : ComponentBase
{
    /// <summary>
    /// Atributo de escopo do CSS isolado do componente
    /// </summary>
    private const string CssScope = "b-pdx76gm1m4";

    [Inject] ApplicationInfo info { get; set; }
    [Inject] ThemeState themeState { get; set; }
    [Inject] IFirebaseAnalyticsService firebase { get; set; }
    [Inject] ILocalStorageService localStorage { get; set; }
    [Inject] NavigationManager navigator { get; set; }
    [Inject] CepApiService cep { get; set; }
    [Inject] JavaScriptWrapper js { get; set; }
    [Inject] ObvavoApiService api { get; set; }
    private ModalSelectVersion selectVersion;

    /// <summary>
    /// Remove o intervalo de anos entre parênteses da descrição do modelo
    /// </summary>
    private Regex yearRangeRemover = new Regex("\\([^()]+\\)");
    
    /// <summary>
    /// Data do resultado de pesquisa
    /// </summary>
    [CascadingParameter] public FullResult searchResult { get; set; }

    /// <summary>
    /// Estados de ciclo de vida da pesquisa
    /// </summary>
    [CascadingParameter] public SearchStatus SearchStatus { get; set; }
    /// <summary>
    /// Layout
    /// </summary>
    [CascadingParameter] public MainLayout Layout { get; set; }

    /// <summary>
    /// Janelas de pop-up
    /// </summary>
    [CascadingParameter] public Popup popup { get; set; }

    /// <summary>
    /// Pagina selecionada
    /// </summary>
    [Parameter] public Page SelectedPage { get; set; } = Page.VehicleInfo;

    [Parameter] public int SelectionVersionId { get; set; } = 0;

    [Parameter] public EventCallback<int> ShowModal { get; set; }

    private Dictionary<int, string> Versions { get; set; }

    /// <summary>
    /// The version whose data has finished loading; the selected module is keyed by it.
    /// </summary>
    private int loadedVersionId;

    /// <summary>
    /// Data requisição para pesquisa
    /// </summary>
    [CascadingParameter] public string searchTerm { get; set; }
    public async Task ChangeVersion(int versionId)
    {
        // The version is reloaded before the id is stored, so the summary shows the new version
        // only after the reload has finished.
        await SearchStatus.ReloadVersion(versionId);
        SelectionVersionId = versionId;
        loadedVersionId = versionId;
        StateHasChanged();
    }

    /// <summary>
    /// Executa logo após carregar a pagina
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The loading overlay is hidden only once the page has first been drawn.
            await js.HideLoading();

            //Lista de versões; without registration data there is none. The page is drawn again
            //so the version label and the change-version button appear.
            Versions = searchResult.DenatranData?.ObvavoDataCollection.ToDictionary(x => x.VersionId,
                x => yearRangeRemover.Replace(x.ModelDescription, "") + " / " + x.VersionDescription);
            StateHasChanged();
        }
    }

    /// <summary>
    /// ObvavoId null falls back to 0, so the modal opens with no version preselected. selectVersion
    /// is set only after the modal's first render, since its reference is captured there.
    /// </summary>
    private async Task SelectVersion()
    {
        selectVersion.Open(Versions, searchResult.ObvavoId ?? default);
    }

    /// <summary>
    /// O usuário clicou na página do modulo?
    /// </summary>
    private async Task selectModule(Page selectedPage)
    {
        // On success the page switches and the access is logged with the vehicle's references.
        // Otherwise a warning is shown and a Page.Wrong analytic is logged, carrying the requested
        // page and the problem as JSON.
        if (SearchStatus.Success)
        {
            //Navega para a página
            SearchStatus.CurrentPage = selectedPage;

            //Produto pesquisado com sucesso, registra analítico
            await api.CreateAnalytic(new Analytic
            {
                //Página acessada
                ActionTypeId = Convert.ToInt32(selectedPage),
                FipeReference =
                    SearchStatus?.FullResult?.FipeData?.FipeId, //Id da tabela FIPE consultado neste módulo
                Maker = SearchStatus?.FullResult?.DenatranData?.Maker, //Marca do veículo
                Model = SearchStatus?.FullResult?.DenatranData?.Model, //Nome do modelo do veículo
                ObvavoReference = SearchStatus?.FullResult?.VehicleData?.VersionId, //Id da versão do veículo
                VehicleReference = SearchStatus?.FullResult?.DenatranData?.Plate?.Contains("*") ?? false
                    ? SearchStatus?.FullResult?.DenatranData?.Vin
                    : SearchStatus?.FullResult?.DenatranData?.Plate
            });
            // The layout is refreshed so the new CurrentPage shows up outside this component as
            // well.
            Layout.Refresh();
        }
        else
        {
            //Caso não tenha uma placa ou chassi pesquisado
            popup.Open("Atenção!",
                "Para acessar os módulos, é necessario inserir a placa ou chassi do veículo, no campo de pesquisa acima.",
                "", "warning", PopStyle.Warning);

            //Produto pesquisado sem sucesso, registra analítico
            await api.CreateAnalytic(new Analytic
            {
                //Página acessada
                ActionTypeId = Convert.ToInt32(Page.Wrong), Detail = new
                {
                    PageName = selectedPage,
                    Problem = "wrongEmptyField"
                }.ToJson()
            });
        }
    }
    
    private async Task Home(Page selectedPage)
    {
        //Atualiza máscaras.
        await js.UpdateMasks();
        // forceLoad true reloads the whole application, which drops the current search state. The
        // masks are updated before leaving.
        navigator.NavigateTo("/", true);
        Layout.Refresh();
    }

    /// <summary>
    /// Monta a página de módulos conforme a plataforma
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Without registration data no layout is drawn at all. A platform other than Web or Mobile
        // also draws nothing but the modal.
        if (searchResult.DenatranData != null)
        {
            if (themeState.Platform == Platform.Web)
            {
                AddResultCascade(builder, 0, BuildWebLayout);
            }
            else if (themeState.Platform == Platform.Mobile)
            {
                AddResultCascade(builder, 1, BuildMobileLayout);
            }
        }

        //Janela de troca de versão
        builder.OpenComponent<ModalSelectVersion>(2);
        builder.AddComponentParameter(3, "SelectdVersion", EventCallback.Factory.Create<int>(this, ChangeVersion));
        builder.AddComponentReferenceCapture(4, value => selectVersion = (ModalSelectVersion)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Disponibiliza o resultado da pesquisa para os módulos
    /// </summary>
    private void AddResultCascade(RenderTreeBuilder builder, int sequence, RenderFragment content)
    {
        // Each helper opens its own region so its inner sequence numbers restart at 0 and cannot
        // collide with the caller's. The caller's numbers stay fixed literals, which lets the diff
        // match elements across renders even when conditional branches are skipped.
        builder.OpenRegion(sequence);
        builder.OpenComponent<CascadingValue<FullResult>>(0);
        builder.AddComponentParameter(1, "Value", searchResult);
        builder.AddComponentParameter(2, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Layout para navegador
    /// </summary>
    private void BuildWebLayout(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "submodules-web");
        // Isolated CSS matches only elements carrying the scope attribute, so every element and
        // every markup string built by hand must add it.
        builder.AddAttribute(2, CssScope);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "style", "padding: 20px 0 0 20px;height: 145vh;");
        builder.AddAttribute(5, CssScope);

        //Resumo do veículo
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "style", "display: grid;box-shadow: 0px 8px 16px 14px rgb(0 0 0 / 10%);border-radius: 10px;padding: 8px;width: 184px;margin-bottom: 10px;");
        builder.AddAttribute(8, CssScope);
        AddMakerLogo(builder, 9, "summary-logo", "position: relative;", "max-width: 110px;margin-top: -10px;margin-left: 20px");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "style", "display: grid;justify-content: center;margin-top: -9px;");
        builder.AddAttribute(12, CssScope);
        AddLabeledValue(builder, 13, "margin: 0;", "Marca: ", searchResult.DenatranData.Maker);
        AddLabeledValue(builder, 14, "margin-bottom: 0;margin-top: 5px;", "Modelo:  ",
            $"{searchResult.DenatranModel} {searchResult.DenatranVersion}");
        if (Versions != null && SelectionVersionId != 0)
        {
            AddLabeledValue(builder, 15, "margin-bottom: 0;margin-top: 5px;", "Versão:  ",
                Versions.GetValueOrDefault(SelectionVersionId));
        }
        AddLabeledValue(builder, 16, "margin-top: 5px;", "Ano: ",
            $"{searchResult.DenatranData.YearFab}/{searchResult.DenatranData.YearModel}");
        builder.CloseElement();
        builder.CloseElement();

        //Botões dos módulos
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, CssScope);
        // The change-version button appears only when more than one version exists.
        if (Versions != null && Versions.Count > 1)
        {
            AddChangeVersionButton(builder, 19);
        }
        AddModuleButtons(builder, 20, "btn-card-modules", "");
        AddModuleButton(builder, 21, "btn-card-modules", Page.Index, "plagiarism", "Consultar outra placa", "",
            () => Home(Page.Index));
        builder.CloseElement();
        builder.CloseElement();

        //Conteúdo do módulo
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "style", "width: 80%;");
        builder.AddAttribute(24, CssScope);
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, CssScope);
        AddSelectedModule(builder, 27);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Layout para celular
    /// </summary>
    private void BuildMobileLayout(RenderTreeBuilder builder)
    {
        var hasManyVersions = Versions != null && Versions.Count > 1;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "submodules-mobile");
        builder.AddAttribute(2, CssScope);

        //Resumo do veículo
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "style", "display: flex;justify-content: space-evenly;align-items: center;");
        builder.AddAttribute(5, CssScope);
        AddMakerLogo(builder, 6, "summary-logo-mobile", null, null);
        // Keeps the first 3 characters and pads with '*' to the plate's length, e.g. "ABC1234"
        // becomes "ABC****". A shorter plate, or none (an unplated vehicle), is kept as it is.
        var maskedPlate = searchResult.DenatranData.Plate.Substring(0, Math.Min(3, searchResult.DenatranData.Plate.Length))
            .PadRight(searchResult.DenatranData.Plate.Length, '*');
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "style", "width: 50%;");
        builder.AddAttribute(9, CssScope);
        AddLabeledValue(builder, 10, "margin: 18px 0 0 0;", "Placa: ",
            searchTerm.Length <= 8 ? searchResult.DenatranData.Plate : searchTerm.Length == 17 ? maskedPlate : "");
        AddLabeledValue(builder, 11, "margin: 0;", "Marca: ", searchResult.DenatranData.Maker);
        AddLabeledValue(builder, 12, "margin: 0;", "Modelo:  ",
            $"{searchResult.DenatranModel} {searchResult.DenatranVersion}");
        if (Versions != null && SelectionVersionId != 0)
        {
            AddLabeledValue(builder, 13, "margin: 0;", "Versão:  ", Versions.GetValueOrDefault(SelectionVersionId));
        }
        AddLabeledValue(builder, 14, "margin: 0 0 18px 0;", "Ano: ",
            $"{searchResult.DenatranData.YearFab}/{searchResult.DenatranData.YearModel}");
        builder.CloseElement();
        builder.CloseElement();

        //Troca de versão
        builder.OpenElement(15, "div");
        // With several versions the row is centred around the change button. Otherwise only the
        // arrow is shown at the end.
        builder.AddAttribute(16, "class", "end " + (hasManyVersions ? "center" : ""));
        builder.AddAttribute(17, CssScope);
        if (hasManyVersions)
        {
            AddChangeVersionButton(builder, 18);
        }
        builder.AddMarkupContent(19,
            $"<span style=\"font-size: x-large !important; color: #FF5601;\" class=\"material-symbols-outlined\" {CssScope}>arrow_right_alt</span>");
        builder.CloseElement();

        //Botões dos módulos
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "style", "display:flex;overflow-x: auto;");
        builder.AddAttribute(22, CssScope);
        AddModuleButtons(builder, 23, "btn-card-modules-mobile", " style=\"font-size: x-large !important\"");
        builder.CloseElement();

        //Conteúdo do módulo
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, CssScope);
        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "style", "overflow-y: auto;padding-bottom: 80px;");
        builder.AddAttribute(28, CssScope);
        AddSelectedModule(builder, 29);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Logo da marca do veículo
    /// </summary>
    private void AddMakerLogo(RenderTreeBuilder builder, int sequence, string cssClass, string divStyle, string imageStyle)
    {
        // Without summary data no logo element is emitted, and the caller's sequence slot stays
        // empty.
        if (searchResult.SummaryData == null)
        {
            return;
        }

        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);
        builder.AddAttribute(2, "style", divStyle);
        builder.AddAttribute(3, CssScope);
        builder.OpenElement(4, "img");
        builder.AddAttribute(5, "style", imageStyle);
        builder.AddAttribute(6, "src", searchResult.SummaryData.MakerLogoUrl);
        builder.AddAttribute(7, CssScope);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Parágrafo com rótulo e valor em negrito
    /// </summary>
    private static void AddLabeledValue(RenderTreeBuilder builder, int sequence, string style, string label, string value)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "p");
        builder.AddAttribute(1, "style", style);
        builder.AddAttribute(2, CssScope);
        builder.AddContent(3, label);
        builder.OpenElement(4, "b");
        builder.AddAttribute(5, CssScope);
        builder.AddContent(6, value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Botão que abre a janela de troca de versão
    /// </summary>
    private void AddChangeVersionButton(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "btn-card-modules");
        builder.AddAttribute(2, "style", "box-shadow: 0px 8px 16px 14px rgb(0 0 0 / 10%);background-color: white;color: #FF5601;");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectVersion));
        builder.AddAttribute(4, CssScope);
        builder.AddMarkupContent(5, $"<span class=\"material-symbols-outlined\" {CssScope}>info</span>\r\nTroque a versão\r\n");
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Botões dos módulos disponíveis para o veículo pesquisado
    /// </summary>
    private void AddModuleButtons(RenderTreeBuilder builder, int sequence, string buttonClass, string iconStyle)
    {
        builder.OpenRegion(sequence);
        if (SearchStatus.FullResult?.DenatranData != null)
        {
            AddModuleButton(builder, 0, buttonClass, Page.VehicleInfo, "list_alt", "Ficha Cadastral", iconStyle);
        }
        // The parts module is offered only when both the aftermarket and the genuine flags are
        // set. A null result counts as false.
        if ((SearchStatus.FullResult?.HasAfter ?? false) && (SearchStatus.FullResult?.HasGenuine ?? false))
        {
            AddModuleButton(builder, 1, buttonClass, Page.Parts, "settings", "Pesquisa de peças", iconStyle);
        }
        if (SearchStatus.FullResult?.FipeData != null)
        {
            AddModuleButton(builder, 2, buttonClass, Page.Fipe, "query_stats", "Tabela FIPE", iconStyle);
        }
        if (SearchStatus.FullResult?.TechnicalSpecsData != null)
        {
            AddModuleButton(builder, 3, buttonClass, Page.TechnicalSpecs, "swap_driving_apps_wheel", "Ficha Técnica", iconStyle);
        }
        if (SearchStatus.FullResult?.RevisionPlanData != null)
        {
            AddModuleButton(builder, 4, buttonClass, Page.RevisionPlan, "rule", "Plano de Revisão", iconStyle);
        }
        if (SearchStatus.FullResult?.BasicPackData != null)
        {
            AddModuleButton(builder, 5, buttonClass, Page.BasicPack, "shopping_basket", "Cesta Básica", iconStyle);
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// Default click action: opens the module through selectModule, which checks the search state
    /// and logs the access.
    /// </summary>
    private void AddModuleButton(RenderTreeBuilder builder, int sequence, string buttonClass, Page page, string icon,
        string title, string iconStyle)
    {
        AddModuleButton(builder, sequence, buttonClass, page, icon, title, iconStyle, () => selectModule(page));
    }

    private void AddModuleButton(RenderTreeBuilder builder, int sequence, string buttonClass, Page page, string icon,
        string title, string iconStyle, Func<Task> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        // The selected class is added only to the button whose page equals
        // SearchStatus.CurrentPage.
        builder.AddAttribute(1, "class", buttonClass + " " + (SearchStatus.CurrentPage == page ? "module-selected" : ""));
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddAttribute(3, CssScope);
        builder.AddMarkupContent(4, $"<span{iconStyle} class=\"material-symbols-outlined\" {CssScope}>{icon}</span>\r\n{title}\r\n");
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Componente do módulo selecionado
    /// </summary>
    private void AddSelectedModule(RenderTreeBuilder builder, int sequence)
    {
        // Picks the module from the SelectedPage parameter, while the button highlight follows
        // SearchStatus.CurrentPage. Pages not listed here, such as Index or Wrong, render nothing
        // in the content area.
        var moduleType = SelectedPage switch
        {
            Page.VehicleInfo => typeof(VehicleInfo),
            Page.TechnicalSpecs => typeof(TechnicalSpecs),
            Page.Equipments => typeof(Equipments),
            Page.BasicPack => typeof(BasicPack),
            Page.RevisionPlan => typeof(RevisionPlan),
            Page.Parts => typeof(Parts),
            Page.Fipe => typeof(Fipe),
            _ => null
        };

        if (moduleType != null)
        {
            builder.OpenComponent(sequence, moduleType);
            // Keyed by the searched version once its data has loaded, so a version switch starts
            // the module afresh with the new version's chart and revision plan.
            builder.SetKey(loadedVersionId);
            builder.CloseComponent();
        }
    }
}
