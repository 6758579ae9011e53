/*
 * Declares the platform kinds, Web or Mobile, and the whitelabel choices.
 */
namespace BraroVo.Models.Themes;

public enum Platform { Web, Mobile }

public enum Whitelabel { TelteZo }
