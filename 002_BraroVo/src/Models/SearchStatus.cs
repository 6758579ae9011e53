/*
 * Mutable search state: success flag, full result, current page, parts-list toggle, and an async
 * callback taking an int to reload a version.
 */
using System;
using System.Threading.Tasks;
using BraroVo.Models.ObvavoApi;

namespace BraroVo.Models
{
    public class SearchStatus
    {
        public bool Success { get; set; } = false;
        public FullResult FullResult { get; set; } = null;
        public Func<int, Task> ReloadVersion { get; set; }
        public Page CurrentPage { get; set; } = Page.Index;        
        public bool OpenListParts { get; set; } = false;
    }
}
