/*
 * Wraps a list of Images in the single property dataSlides.
 */
using System.Collections.Generic;
using BraroVo.Models;

namespace BraroVo.Models
{
    public class DataSlides
    {
        public List<Images> dataSlides { get; set; }
    }
}
