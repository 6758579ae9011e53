/*
 * Holds privacy policy and licence terms text in private properties.
 */
namespace BraroVo.Models;

public class Terms
{
    private string PrivacyPolicy { get; set; }
    private string LicenceTerms { get; set; }
}
