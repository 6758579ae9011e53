/*
 * Renders a fixed, Portuguese-language block with a subtitle and three cards pointing to the basic
 * parts list, the revision plan and the FIPE price table. It takes no parameters and keeps no
 * state, so every render produces identical markup; rendering uses none of the injected services.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BraroVo.Shared.HowItWorksTutorialApp
{
    public class MoreInfosApp : ComponentBase
    {
        [Inject]
        private Models.ApplicationInfo info { get; set; }
        [Inject]
        private Models.Themes.ThemeState themeState { get; set; }
        [Inject]
        private Models.GoogleAnalytics.IFirebaseAnalyticsService firebase { get; set; }
        [Inject]
        private ILocalStorageService localStorage { get; set; }
        [Inject]
        private NavigationManager navigator { get; set; }
        [Inject]
        private Services.CepApiService cep { get; set; }
        [Inject]
        private Helper.JavaScriptWrapper js { get; set; }
        [Inject]
        private Services.ObvavoApiService api { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The whole block is one markup frame at sequence 0, so the diff never patches inside
            // it. Editing any card means editing this string, and the \n characters only add
            // whitespace text between elements.
            builder.AddMarkupContent(0,
                "<div>" +
                "<div class=\"content-modules\">" +
                "<b class=\"subtitle\">Além disso...</b>\n" +
                "<div class=\"align-cards\">" +
                "<div class=\"card\">" +
                "<p style=\"margin-top: 0;\">Confira as peças básicas e seus respectivos códigos e part number através da</p>\n" +
                "<b class=\"title-card\">Cesta Básica</b>" +
                "</div>\n" +
                "<div class=\"card\">" +
                "<p style=\"margin-top: 0;\">Planeje as próximas revisões veiculares do seu cliente, utilizando os dados do</p>\n" +
                "<b class=\"title-card\">Plano de Revisão</b>" +
                "</div>\n" +
                "<div class=\"card\">" +
                "<p style=\"margin-top: 0;\">Acompanhe o valor de referência/mês para o veículo consultado atráves da</p>\n" +
                "<b class=\"title-card\">Tabela FIPE</b>" +
                "</div>" +
                "</div>" +
                "</div>" +
                "</div>");
        }

        /// <summary>
        /// Client-side navigation to the /create route through NavigationManager.
        /// </summary>
        private void CreateAccount() => navigator.NavigateTo("/create");
    }
}
