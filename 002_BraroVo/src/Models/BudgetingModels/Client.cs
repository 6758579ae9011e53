namespace BraroVo.Models.BudgetingModels;

/// <summary>
/// The client a budget belongs to; no member is read.
/// </summary>
public class Client
{
}
