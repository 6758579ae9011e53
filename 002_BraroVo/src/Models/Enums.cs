/*
 * Declares shared enumerations for pages, registration source, visual theme, lookup result and
 * popup style.
 */
using BraroVo.Models.BudgetingModels;

namespace BraroVo.Models
{
    /// <summary>
    /// Explicit numbers from 4 to 17 keep each page's value fixed even if the members are
    /// reordered.
    /// </summary>
    public enum Page
    {
        VehicleInfo = 4,
        TechnicalSpecs = 5,
        Equipments = 6,
        BasicPack = 7,
        RevisionPlan = 8,
        Recall = 9,
        Ipva = 10,
        Parts = 11,
        PartsShared = 12,
        Fipe = 13,
        Index = 14,
        Budgeting = 15,
        History = 16,
        Wrong = 17
    }

    public enum RegistrationType
    {
        WebSite = 1,
        App = 2,
        Backoffice = 3
    }

    /// <summary>
    /// Numbered implicitly from zero with Default first, so order changes alter the stored values.
    /// </summary>
    public enum Theme
    {
        Default,
        BralaTor,
        ElraLio,
        Galmevan,
        Pitstop,
        TelteZo,
        Valderia
    }

    public enum FillResultStatus
    {
        NotFound,
        Found,
        UserIncomplete
    }

    public enum PopStyle
    {
        Warning,
        Success
    }

}
