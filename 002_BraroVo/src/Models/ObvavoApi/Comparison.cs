/*
 * Holds the list of vehicles being compared side by side.
 */
using System;
using System.Collections.Generic;

namespace BraroVo.Models.ObvavoApi
{
    public class Comparison
    {
        public List<VehicleCompared> Vehicles { get; set; }
    }
}
