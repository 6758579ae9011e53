/*
 * Carries device flags, a version string and settable delegates that the host assigns, so other
 * code can run these asynchronous actions without knowing how they work.
 */
using System;
using System.Threading.Tasks;

namespace BraroVo.Models
{
    public class ApplicationInfo
    {
        public bool IsMobile { get; set; }
        public bool IsAndroid { get; set; }
        public bool IsIos { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Unassigned delegates stay null, and invoking one throws NullReferenceException.
        /// </summary>
        public Func<Task<string>> GetLastMessage { get; set; }
        public Func<string, Task> SetLastMessage { get; set; }
        public Func<Task> ReviewApp { get; set; }
        public Func<bool> GetTrackingEnable { get; set; }
        public Func<Task<bool>> CheckUpdate { get; set; }
        public Func<Task> ShowStore { get; set; }
        public Func<Uri, Task> OpenUrl { get; set; }

        public Func<Task<UserGoogle>> GetCredential { get; set; }
    }
}
