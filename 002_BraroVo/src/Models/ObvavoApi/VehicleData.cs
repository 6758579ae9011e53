/*
 * Data contract identifying a vehicle by maker, model and version, each given as an id plus a
 * description, with an optional FIPE id.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class VehicleData
    {
        /// <summary>
        /// Nullable, so a vehicle can come without a FIPE id, unlike the version, model and maker
        /// ids.
        /// </summary>
        [DataMember]
        public int? FipeId { get; set; }

        [DataMember]
        public int VersionId { get; set; }

        [DataMember]
        public string VersionDescription { get; set; }

        [DataMember]
        public int ModelId { get; set; }

        [DataMember]
        public string ModelDescription { get; set; }

        [DataMember]
        public int MakerId { get; set; }

        [DataMember]
        public string MakerDescription { get; set; }
    }
}
