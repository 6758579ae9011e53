using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    /// <summary>
    /// Repair times by damage size. Only MediumLowTime is stored; every other time is derived from
    /// it.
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
        public decimal MediumMediumTime => MediumLowTime + ((MediumLowTime / 100) * 22);
        [DataMember]
        public decimal MediumHighTime => MediumLowTime + ((MediumLowTime / 100) * 28);
        /// <summary>
        /// Small damage takes half the medium time. Example: medium 10 gives small low 5, then 6.1
        /// and 6.4.
        /// </summary>
        [DataMember]
        public decimal SmallLowTime => MediumLowTime / 2;
        [DataMember]
        public decimal SmallMediumTime => SmallLowTime + ((SmallLowTime / 100) * 22);
        [DataMember]
        public decimal SmallHighTime => SmallLowTime + ((SmallLowTime / 100) * 28);
        /// <summary>
        /// Big damage adds 86% to the medium low time. Example: 10 gives 18.6, then 22.692 and
        /// 23.808.
        /// </summary>
        [DataMember]
        public decimal BigLowTime => MediumLowTime + ((MediumLowTime / 100) * 86);
        [DataMember]
        public decimal BigMediumTime => BigLowTime + ((BigLowTime / 100) * 22);
        [DataMember]
        public decimal BigHighTime => BigLowTime + ((BigLowTime / 100) * 28);
        [DataMember]
        public decimal PaintingTime { get; set; }
    }
}
