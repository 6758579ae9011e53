/*
 * Sign-up data for a trial client; CalculateValue prices the selected products against the
 * requested volume and returns zero when there is no product list.
 */
using System.Collections.Generic;
using System.Linq;
using BraroVo.Models.ObvavoApi;
using System.ComponentModel.DataAnnotations;

namespace BraroVo.Models;

public class TrialClient
{
    public string Name { get; set; }
    public string Company { get; set; }
    public string Email { get; set; }
    public string Document { get; set; }
    public int? CityId { get; set; } = 0;
    public int Requests { get; set; }
    public string Phone { get; set; }
    public string Password { get; set; }
    public string Neighborhood { get; set; }
    public string Address { get; set; }
    public string Cep { get; set; }
    public string Number { get; set; }
    public string Captcha { get; set; }
    public int Type { get; set; }
    public bool AcceptTerms { get; set; }
    public List<Product> Product { get; set; }

    public int? SegmentId { get; set; }
    public string SegmentObservation { get; set; }
    public bool Active { get; set; }

    public decimal CalculateValue()
    {
        decimal total = 0m;
        if (Product == null)
        {
            return total;
        }
        foreach (var item in Product.Where(p => p.Selected))
        {
            // Takes the first tier where StartRange ≤ Requests ≤ EndRange, with an open EndRange
            // counted as int.MaxValue. For example, tiers 1–100 at 0.50 and 101 and up at 0.40,
            // with 150 requests, give 150 × 0.40 = 60.
            var range = item.Values.FirstOrDefault(x => x.StartRange <= this.Requests && (x.EndRange ?? int.MaxValue) >= this.Requests);
            if (range != null)
            {
                // The whole request count is billed at the matched tier's unit price and not split
                // across tiers; a product with no matching tier adds nothing.
                total += (range.Value * this.Requests);
            }
        }
        return total;
    }
}
