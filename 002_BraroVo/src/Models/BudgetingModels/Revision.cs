/*
 * Models a budget revision with its part and service lines, and computes its financial summary.
 * Revision, RevisionPart and RevisionService hold stored values, linked by RevisionId and
 * navigation properties. Totals takes a Revision and walks its parts once. It accumulates labor
 * ticks per trade, plus gross and discounted part values split by part type and by owner or
 * workshop supply, then sums the services. Its get-only properties derive hours, per-trade labor
 * prices, labor percentages and grand totals from those sums and the revision's rates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraroVo.Models.BudgetingModels
{
	/// <summary>
	/// A revision of a budget: an int Status, an open flag, its own per-trade labor rate fields,
	/// and the part and service lines that Totals aggregates.
	/// </summary>
	public class Revision
    {
        /// <summary>
        /// Starts both collections empty, so a newly built Revision can be handed to Totals without
        /// null checks. Totals' foreach and Sum enumerate these collections.
        /// </summary>
        public Revision()
        {
            RevisionParts = new HashSet<RevisionPart>(); 
            RevisionServices = new HashSet<RevisionService>();
        }

        public int Id { get; set; }
        public int BudgetId { get; set; }
		public int Status { get; set; }
        public bool IsOpen { get; set; }
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Totals multiplies each rate by hours, so each one is a price per hour of that trade's
        /// work. FunnelLaborPrice is paired with the parts' Bodyshop durations.
        /// </summary>
        public decimal GlazingLaborPrice { get; set; }
        public decimal MechanicalLaborPrice { get; set; }
        public decimal TapestryLaborPrice { get; set; }
        public decimal PaintingLaborPrice { get; set; }
        public decimal EletricalLaborPrice { get; set; }
        public decimal FunnelLaborPrice { get; set; }
        public decimal DefaultDiscount { get; set; }
        public decimal RepairLaborPrice { get; set; }

        public string? FinalObservations { get; set; } 

        // EF Core virtual props
        public virtual Budget? Budget { get; set; }
        public virtual ICollection<RevisionPart> RevisionParts { get; set; }
        public virtual ICollection<RevisionService> RevisionServices { get; set; }
	}
    /// <summary>
    /// One part line in a revision. Operation and PartType are stored as ints, and Totals casts
    /// PartType back to the PartType enum.
    /// </summary>
    public class RevisionPart
    {
        public int Id { get; set; }
        public int RevisionId { get; set; }
        public int Operation { get; set; }
        public int NicknameId { get; set; }
        public int PartId { get; set; }
        public string PartNumber { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public int PartType { get; set; }
        /// <summary>
        /// A percentage of the unit price: Totals subtracts Price × Discount / 100, so 10 means 10%
        /// off.
        /// </summary>
        public decimal Discount { get; set; }
        /// <summary>
        /// When true, Totals counts the line in the gross totals but adds nothing to the discounted
        /// (liquid) totals.
        /// </summary>
        public bool IsEstimation { get; set; }
        /// <summary>
        /// Sends the line's gross value to the Owner* totals in Totals instead of the Workshop*
        /// ones.
        /// </summary>
        public bool IsProvidedByOwner { get; set; }

        public string OriginalMaker { get; set; } = string.Empty;

        // Time taken to do the work, when added to the budget
        public long OriginalBodyshopDurationTicks { get; set; }
        public long OriginalTapestryDurationTicks { get; set; }
        public long OriginalEletricalDurationTicks { get; set; }
        public long OriginalGlazingDurationTicks { get; set; }
        public long OriginalMechanicalDurationTicks { get; set; }
        public long OriginalPaintingDurationTicks { get; set; }
        public long OriginalRepairDurationTicks { get; set; }

        // User defined values
        public long BodyshopDurationTicks { get; set; }
        /// <summary>
        /// Totals sums these user-defined tick fields, not the Original* ones. The values are
        /// TimeSpan ticks of 100 ns, so one hour is 36,000,000,000 ticks.
        /// </summary>
        public long TapestryDurationTicks { get; set; }
        public long EletricalDurationTicks { get; set; }
        public long GlazingDurationTicks { get; set; }
        public long MechanicalDurationTicks { get; set; }
        public long PaintingDurationTicks { get; set; }
        public long RepairDurationTicks { get; set; }

        public decimal OriginalPrice { get; set; }
        /// <summary>
        /// Unit price; Totals multiplies it by Amount.
        /// </summary>
        public decimal Price { get; set; }
        public int Amount { get; set; }
        public int MaximumAmount { get; set; }

        // EF Core virtual props
        public virtual Revision? Revision { get; set; }       
    }
    /// <summary>
    /// A free-form service line. Totals treats Price as an hourly rate when DurationTicks is
    /// non-zero, and as a flat amount otherwise.
    /// </summary>
    public class RevisionService
    {
        public int Id { get; set; }
        public int RevisionId { get; set; }
        public string Description { get; set; } = string.Empty;
        public decimal Price { get; set; }
        public long DurationTicks { get; set; }

        // EF Core virtual props
        public virtual Revision? Revision { get; set; }
    }

    /// <summary>
    /// Financial summary of one Revision. The constructor fills the stored sums once, and the
    /// get-only properties recompute hours, labor prices, percentages and grand totals from them on
    /// every read. Setting a rate or tick property afterwards therefore changes every figure that
    /// depends on it.
    /// </summary>
    public class Totals
    {
        /// <summary>
        /// Leaves every total at zero; values can then be assigned through the properties.
        /// </summary>
        public Totals()
        {

        }
        public Totals(Revision revision)
        {
            // A null revision returns early, giving the same all-zero totals as the parameterless
            // constructor.
            if(revision == null) { return;}

            GlazingLaborPrice = revision.GlazingLaborPrice;
            MechanicalLaborPrice = revision.MechanicalLaborPrice;
            TapestryLaborPrice = revision.TapestryLaborPrice;
            PaintingLaborPrice = revision.PaintingLaborPrice;
            EletricalLaborPrice = revision.EletricalLaborPrice;
            FunnelLaborPrice = revision.FunnelLaborPrice;
            RepairLaborPrice = revision.RepairLaborPrice;

            // Each part adds its labor ticks whatever its PartType. Its money is added only when
            // PartType matches one of the four switch cases, so a stored int outside them adds
            // time but no price.
            foreach (var part in revision.RevisionParts)
            {
                // Labor ticks
                GlazingLaborTicks += part.GlazingDurationTicks;
                MechanicalLaborTicks += part.MechanicalDurationTicks;
                TapestryLaborTicks += part.TapestryDurationTicks;
                PaintingLaborTicks += part.PaintingDurationTicks;
                EletricalLaborTicks += part.EletricalDurationTicks;
                // The Funnel figures are fed by each part's Bodyshop duration.
                FunnelLaborTicks += part.BodyshopDurationTicks;
                RepairLaborTicks += part.RepairDurationTicks;

                PartType type = (PartType)part.PartType;
                // Gross line value, e.g. Amount 2 × Price 150 = 300.
                decimal totalToAdd = part.Amount * part.Price;
                decimal totalToAddLiquid = 0;

                // Estimation lines keep a liquid value of 0, so they raise only the gross totals.
                if (part.IsEstimation == false)
                {
                    // The discount comes off the unit price before multiplying: Amount 2, Price
                    // 150, Discount 10 gives 2 × (150 − 15) = 270.
                    totalToAddLiquid = part.Amount * (part.Price - (part.Price * (part.Discount / 100)));
                }

                // Each case updates the type-wide gross and liquid totals, then the Owner or
                // Workshop split. Owner-supplied lines add only their gross value to Owner*, yet
                // their liquid value still counts in the type-wide liquid total.
                switch (type)
                {
                    case PartType.Genuine:
                        GenuineTotal += totalToAdd;
                        GenuineLiquidTotal += totalToAddLiquid;
                        if (part.IsProvidedByOwner)
                        {
                            OwnerGenuineTotal += totalToAdd;
                        }
                        else
                        {
                            WorkshopGenuineTotal += totalToAdd;
                            WorkshopGenuineTotalLiquid += totalToAddLiquid;
                        }
                        break;
                    case PartType.Manual:
                        ManualTotal += totalToAdd;
                        ManualLiquidTotal += totalToAddLiquid;
                        if (part.IsProvidedByOwner)
                        {
                            OwnerManualTotal += totalToAdd;
                        }
                        else
                        {
                            WorkshopManualTotal += totalToAdd;
                            WorkshopManualTotalLiquid += totalToAddLiquid;
                        }
                        break;
                    case PartType.Aftermarket:
                        AftermarketTotal += totalToAdd;
                        AftermarketLiquidTotal += totalToAddLiquid;
                        if (part.IsProvidedByOwner)
                        {
                            OwnerAftermarketTotal += totalToAdd;
                        }
                        else
                        {
                            WorkshopAftermarketTotal += totalToAdd;
                            WorkshopAftermarketTotalLiquid += totalToAddLiquid;
                        }
                        break;
                    case PartType.Used:
                        UsedTotal += totalToAdd;
                        UsedLiquidTotal += totalToAddLiquid;
                        if (part.IsProvidedByOwner)
                        {
                            OwnerUsedTotal += totalToAdd;
                        }
                        else
                        {
                            WorkshopUsedTotal += totalToAdd;
                            WorkshopUsedTotalLiquid += totalToAddLiquid;
                        }
                        break;
                }
            }

            // Sum services,  if any time has been added, use it to calculate the service total
            TotalServices = revision.RevisionServices.Sum(s => {
                // A timed service is billed as hours × Price: 54,000,000,000 ticks is 1.5 h, so
                // Price 80 gives 120.
                if (s.DurationTicks != 0)
                {
                    return ((decimal)TimeSpan.FromTicks(s.DurationTicks).TotalHours) * s.Price;
                }
                else 
                {
                    // Without a duration, the price is taken as a flat amount.
                    return s.Price;
                }                
            });
        }

        // Labor rates
        public decimal GlazingLaborPrice { get; set; }
        public decimal MechanicalLaborPrice { get; set; }
        public decimal TapestryLaborPrice { get; set; }
        public decimal PaintingLaborPrice { get; set; }
        public decimal EletricalLaborPrice { get; set; }
        public decimal FunnelLaborPrice { get; set; }
        public decimal RepairLaborPrice { get; set; }

        // Labor units
        public long GlazingLaborTicks { get; set; }
        public long MechanicalLaborTicks { get; set; }
        public long TapestryLaborTicks { get; set; }
        public long PaintingLaborTicks { get; set; }
        public long EletricalLaborTicks { get; set; }
        public long FunnelLaborTicks { get; set; }
        public long RepairLaborTicks { get; set; }

        // Labor times
        public TimeSpan GlazingLaborTime { get { return TimeSpan.FromTicks(GlazingLaborTicks); } }
        public TimeSpan MechanicalLaborTime { get { return TimeSpan.FromTicks(MechanicalLaborTicks); } }
        public TimeSpan TapestryLaborTime { get { return TimeSpan.FromTicks(TapestryLaborTicks); } }
        public TimeSpan PaintingLaborTime { get { return TimeSpan.FromTicks(PaintingLaborTicks); } }
        public TimeSpan EletricalLaborTime { get { return TimeSpan.FromTicks(EletricalLaborTicks); } }
        public TimeSpan FunnelLaborTime { get { return TimeSpan.FromTicks(FunnelLaborTicks); } }
        public TimeSpan RepairLaborTime { get { return TimeSpan.FromTicks(RepairLaborTicks); } }

        // Total Labor costing
        public decimal GlazingLaborTotalPrice { get { return ((decimal)GlazingLaborTime.TotalHours) * GlazingLaborPrice; } }
        /// <summary>
        /// Like the glazing line above, each trade's labor price is its tick total converted to
        /// hours, cast from double TotalHours to decimal, times that trade's rate. For example, 2 h
        /// at 60 gives 120.
        /// </summary>
        public decimal MechanicalLaborTotalPrice { get { return ((decimal)MechanicalLaborTime.TotalHours) * MechanicalLaborPrice; } }
        public decimal TapestryLaborTotalPrice { get { return ((decimal)TapestryLaborTime.TotalHours) * TapestryLaborPrice; } }
        public decimal PaintingLaborTotalPrice { get { return ((decimal)PaintingLaborTime.TotalHours) * PaintingLaborPrice; } }
        public decimal EletricalLaborTotalPrice { get { return ((decimal)EletricalLaborTime.TotalHours) * EletricalLaborPrice; } }
        public decimal FunnelLaborTotalPrice { get { return ((decimal)FunnelLaborTime.TotalHours) * FunnelLaborPrice; } }
        public decimal RepairLaborTotalPrice { get { return ((decimal)RepairLaborTime.TotalHours) * RepairLaborPrice; } }

        // Services totals
        public decimal TotalServices { get; set; }

        // Percentages
        public decimal GlazingLaborPercentage
        {
            get
            {
                // Share of TotalLaborValue in percent, e.g. 120 out of 300 gives 40. The zero
                // check returns 0 instead of dividing a decimal by zero when no labor is priced.
                if(TotalLaborValue != 0)
                {
                    return (GlazingLaborTotalPrice / TotalLaborValue) * 100;
                }                
                return 0;
            }
        }
        public decimal MechanicalLaborPercentage
        {
            get
            {
				if (TotalLaborValue != 0)
				{
					return (MechanicalLaborTotalPrice / TotalLaborValue) * 100;
				}
				return 0;
			}
        }
        public decimal TapestryLaborPercentage
        {
            get
            {
				if (TotalLaborValue != 0)
				{
					return (TapestryLaborTotalPrice / TotalLaborValue) * 100;
				}
				return 0;
			}
        }
        public decimal PaintingLaborPercentage
        {
            get
            {
				if (TotalLaborValue != 0)
				{
					return (PaintingLaborTotalPrice / TotalLaborValue) * 100;
				}
				return 0;
			}
        }
        public decimal EletricalLaborPercentage
        {
            get
            {
				if (TotalLaborValue != 0)
				{
					return (EletricalLaborTotalPrice / TotalLaborValue) * 100;
				}
				return 0;
			}
        }
        public decimal FunnelLaborPercentage
        {
            get
            {
				if (TotalLaborValue != 0)
				{
					return (FunnelLaborTotalPrice / TotalLaborValue) * 100;
				}
				return 0;
			}
        }
        public decimal RepairLaborPercentage
        {
            get
            {
                if (TotalLaborValue != 0)
                {
                    return (RepairLaborTotalPrice / TotalLaborValue) * 100;
                }
                return 0;
            }
        }    

        // Part price totals
        public decimal OwnerGenuineTotal { get; set; }
        public decimal OwnerUsedTotal { get; set; }
        public decimal OwnerAftermarketTotal { get; set; }
        public decimal OwnerManualTotal { get; set; }

        /// <summary>
        /// Workshop* gross totals leave out owner-supplied parts. The *Liquid variants hold the
        /// discounted value of those same workshop lines.
        /// </summary>
        public decimal WorkshopGenuineTotal { get; set; }
        public decimal WorkshopUsedTotal { get; set; }
        public decimal WorkshopAftermarketTotal { get; set; }
        public decimal WorkshopManualTotal { get; set; }
        public decimal WorkshopGenuineTotalLiquid { get; set; }
        public decimal WorkshopUsedTotalLiquid { get; set; }
        public decimal WorkshopAftermarketTotalLiquid { get; set; }
        public decimal WorkshopManualTotalLiquid { get; set; }

        /// <summary>
        /// Type-wide totals include both owner and workshop lines.
        /// </summary>
        public decimal GenuineTotal { get; set; }
        public decimal UsedTotal { get; set; }
        public decimal AftermarketTotal { get; set; }
        public decimal ManualTotal { get; set; }
        public decimal GenuineLiquidTotal { get; set; }
        public decimal UsedLiquidTotal { get; set; }
        public decimal AftermarketLiquidTotal { get; set; }
        public decimal ManualLiquidTotal { get; set; }

        // Virtual props
        public decimal WorkshopTotalPartsValue { get { return WorkshopGenuineTotal + WorkshopUsedTotal + WorkshopAftermarketTotal + WorkshopManualTotal; } }
        public decimal OwnerTotalPartsValue { get { return OwnerGenuineTotal + OwnerUsedTotal + OwnerAftermarketTotal + OwnerManualTotal; } }
        public decimal WorkshopTotalPartsValueLiquid { get { return WorkshopGenuineTotalLiquid + WorkshopUsedTotalLiquid + WorkshopAftermarketTotalLiquid + WorkshopManualTotalLiquid; } }
        public decimal TotalPartsValue { get { return GenuineTotal + UsedTotal + AftermarketTotal + ManualTotal; } }
        public decimal TotalPartsValueLiquid { get { return GenuineLiquidTotal + UsedLiquidTotal + AftermarketLiquidTotal + ManualLiquidTotal; } }
        /// <summary>
        /// Sum of the seven per-trade labor prices, recomputed on each read. It is also the
        /// denominator of every percentage property.
        /// </summary>
        public decimal TotalLaborValue
        {
            get
            {
                return GlazingLaborTotalPrice +
                       MechanicalLaborTotalPrice +
                       TapestryLaborTotalPrice +
                       PaintingLaborTotalPrice +
                       EletricalLaborTotalPrice +
                       FunnelLaborTotalPrice +
                       RepairLaborTotalPrice;
            }
        }
        /// <summary>
        /// Ticks across all seven trades; TotalLaborTime turns them into a TimeSpan.
        /// </summary>
        public long TotalLaborTicks { get { return GlazingLaborTicks + MechanicalLaborTicks + TapestryLaborTicks + PaintingLaborTicks + EletricalLaborTicks + FunnelLaborTicks + RepairLaborTicks; } }
        public TimeSpan TotalLaborTime { get { return TimeSpan.FromTicks(TotalLaborTicks); } }
        /// <summary>
        /// Workshop totals add services, workshop-supplied parts and all labor, leaving out parts
        /// the owner provided.
        /// </summary>
        public decimal WorkshopGrandTotal { get { return TotalServices + WorkshopTotalPartsValue + TotalLaborValue; } } // No operator margin
        public decimal WorkshopGrandTotalLiquid { get { return TotalServices + WorkshopTotalPartsValueLiquid + TotalLaborValue; } } // No operator margin
        /// <summary>
        /// GrandTotal uses the discounted parts value, which includes owner-supplied lines but not
        /// estimation lines. GrandTotalBrute uses the gross parts value instead.
        /// </summary>
        public decimal GrandTotal { get { return TotalServices + TotalPartsValueLiquid + TotalLaborValue; } }
        public decimal GrandTotalBrute { get { return TotalServices + TotalPartsValue + TotalLaborValue; } }
    }
}
