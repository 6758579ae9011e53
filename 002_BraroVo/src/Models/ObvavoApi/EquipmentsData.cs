/*
 * Wraps the equipment array under a single Equipments property.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class EquipmentsData
    {
        public Equipment[] Equipments { get; set; }
    }
}
