/*
 * Holds one budget record: identifiers, creation date and number, the vehicle's details and value,
 * a client id that may be null, and the set of revisions recorded against it.
 */
namespace BraroVo.Models.BudgetingModels;

public class Budget
{
    /// <summary>
    /// Starts Revisions as an empty set, so callers can add revisions right after construction
    /// without checking for null.
    /// </summary>
    public Budget()
    {
        Revisions = new HashSet<Revision>();
    }

    public int Id { get; set; }

    public int ClientTokenId { get; set; }

    public int? ClientId { get; set; }

    public DateTime CreationDate { get; set; }

    public string Number { get; set; }

    public string Observations { get; set; }

    public int VersionId { get; set; }

    public int Year { get; set; }

    public string Plate { get; set; }

    public string Maker { get; set; }

    public string VehicleDescription { get; set; }

    public int ColorId { get; set; }

    public decimal VehicleValue { get; set; }

    public string Vin { get; set; }

    public int PaintingTypeId { get; set; }

    public int FuelTypeId { get; set; }

    public virtual Client Client { get; set; }

    public virtual ICollection<Revision> Revisions { get; set; }
}
