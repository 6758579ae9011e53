/*
 * Data contract with three flags telling which service times exist for a nickname: disassembly and
 * assembly, painting, and repair.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class AvailableNicknameServices
    {
        [DataMember]
        public bool HasDisassemblyAssemblyTime { get; set; }
        [DataMember]
        public bool HasPaintingTime { get; set; }
        [DataMember]
        public bool HasRepairTime { get; set; }
    }
}
