/*
 * Holds a MercadoLivreResult together with Maker and PartNumber strings.
 */
namespace BraroVo.Models
{
    public class MercadoLivreQuery
    {
        public MercadoLivreResult MercadoLivre { get; set; }

        public string Maker { get; set; }

        public string PartNumber { get; set; }
    }
}
