/*
 * Data contract wrapping one token string, which can be built empty or with the token already set
 * by the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace BraroVo.Models.ObvavoApi
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class VehicleAccessToken
    {
        public VehicleAccessToken() { }
        public VehicleAccessToken(string token) => Token = token;
        [DataMember]
        public string Token { get; set; }
    }
}
