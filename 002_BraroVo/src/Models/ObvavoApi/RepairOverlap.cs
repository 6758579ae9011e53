using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    /// <summary>
    /// Repair times by damage size. Only MediumLowTime is stored; every other time is derived from
    /// it. The derived times have empty setters, since the data contract serializer needs a setter
    /// on every member it writes.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class RepairOverlap
    {
        [DataMember]
        public int PartId { get; set; }
        [DataMember]
        public int NicknameId { get; set; }
        [DataMember]
        public decimal MediumLowTime { get; set; }
        /// <summary>
        /// The medium and high levels add 22% and 28% to the low time. Example: low 10 gives 12.2
        /// and 12.8.
        /// </summary>
        [DataMember]
        public decimal MediumMediumTime { get => MediumLowTime + ((MediumLowTime / 100) * 22); private set { } }
        [DataMember]
        public decimal MediumHighTime { get => MediumLowTime + ((MediumLowTime / 100) * 28); private set { } }
        /// <summary>
        /// Small damage takes half the medium time. Example: medium 10 gives small low 5, then 6.1
        /// and 6.4.
        /// </summary>
        [DataMember]
        public decimal SmallLowTime { get => MediumLowTime / 2; private set { } }
        [DataMember]
        public decimal SmallMediumTime { get => SmallLowTime + ((SmallLowTime / 100) * 22); private set { } }
        [DataMember]
        public decimal SmallHighTime { get => SmallLowTime + ((SmallLowTime / 100) * 28); private set { } }
        /// <summary>
        /// Big damage adds 86% to the medium low time. Example: 10 gives 18.6, then 22.692 and
        /// 23.808.
        /// </summary>
        [DataMember]
        public decimal BigLowTime { get => MediumLowTime + ((MediumLowTime / 100) * 86); private set { } }
        [DataMember]
        public decimal BigMediumTime { get => BigLowTime + ((BigLowTime / 100) * 22); private set { } }
        [DataMember]
        public decimal BigHighTime { get => BigLowTime + ((BigLowTime / 100) * 28); private set { } }
        [DataMember]
        public decimal PaintingTime { get; set; }
    }
}
