/*
 * Renders, at /comofuncionaapp, the BodyPages frame with a fixed title and a back button, with one
 * MoreInfosApp component inside it as the frame's ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BraroVo.Shared.HowItWorksTutorialApp;
using BraroVo.Shared.Layout;

namespace BraroVo.Pages.UserData
{
    /// <summary>
    /// "Conheça nosso Modelo de Consulta": the MoreInfosApp cards inside the page frame.
    /// </summary>
    [Route("/comofuncionaapp")]
    public class HowItWorksApp : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BodyPages>(0);
            builder.AddComponentParameter(1, "Title", "CONHEÇA NOSSO MODELO DE CONSULTA");
            builder.AddComponentParameter(2, "ButtonBack", true);
            // The child content is a nested render fragment with its own builder, so its sequence
            // numbers start again at 0 without clashing with the outer ones.
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MoreInfosApp>(0);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
