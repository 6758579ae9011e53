/*
 * A serializable segment with an id and a description.
 */
using System;

namespace BraroVo.Models
{
    [Serializable]
    public class Segment
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
