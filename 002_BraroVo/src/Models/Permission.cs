/*
 * One permission record for a client: description, optional registration, request count and city
 * id.
 */
using System.Text.Json.Serialization;

namespace BraroVo.Models;

public class Permission
{
    public int PermissionId { get; set; }
    public int? Registration { get; set; }
    public string PermissionDescription { get; set; }
    public int? Requests { get; set; }
    public int ClientId { get; set; }
    public int? CityId { get; set; }
}
