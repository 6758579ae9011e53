/*
 * One request record: its date, the search parameter used and the result text.
 */
using System;
using System.Net.Http.Json;
using BraroVo.Models;
using BraroVo.Models.ObvavoApi;

namespace BraroVo.Models;
public class Request
{
    public DateTime Date { get; set; }
    public string Result { get; set; }
    public string SearchParam { get; set; }
}
