/*
 * Average revision-plan and wear-part costs tied to an odometer reading.
 */
namespace BraroVo.Models.ObvavoApi
{

    public class MediumCost
    {
        public int Odometer {get; set;} 
        public decimal RevisionPlanAverage {get; set;}
        public decimal WearPartsAverage {get; set;}
    }
}
