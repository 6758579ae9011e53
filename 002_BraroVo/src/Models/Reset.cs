/*
 * Pairs a new password with a reset token.
 */
using System.ComponentModel.DataAnnotations;

namespace BraroVo.Models;

public class Reset
{
    public string Password { get; set; }
    public string Token { get; set; }

}
