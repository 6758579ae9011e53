using System.Collections.Generic;
using System.Linq;

namespace BraroVo.Models
{
    public partial class City
    {
        public int StateId { get; }

        public static City[] GetByState(int stateId)
        {
            // Scans every city on each call and returns an empty array when none match; throws if
            // AllCities is null.
            return AllCities.Values.Where(x => x.StateId == stateId).ToArray();
        }

        public static Dictionary<int, City> AllCities { get; set; }
    }
}
