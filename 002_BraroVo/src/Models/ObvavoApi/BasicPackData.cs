/*
 * Wraps a single BasicPack so it sits under its own property.
 */
namespace BraroVo.Models.ObvavoApi
{
    public class BasicPackData
    {
        public BasicPack BasicPack { get; set; }
    }
}
