using System.Collections.Generic;

namespace BraroVo.Models
{
    /// <summary>
    /// The account's past searches, as the requests endpoint returns them.
    /// </summary>
    public class User
    {
        public List<Request> Requests { get; set; }
    }
}
