/*
 * Sends events to Firebase Analytics for the current activity. The single-value overload builds a
 * one-entry dictionary and passes it to the dictionary overload, which copies each pair into a
 * Bundle before logging; any exception is swallowed so logging never throws to callers.
 */
using Android.OS;
using Firebase.Analytics;
using Microsoft.Maui.ApplicationModel;
using BraroVo.Models;
using BraroVo.Models.GoogleAnalytics;
using System;
using System.Collections.Generic;

namespace TelteZo.Services
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        ApplicationInfo _info;
        public FirebaseAnalyticsService(ApplicationInfo info)
        {
            _info = info;
        }
        public void Log(string value, string eventName = "screen_view", string paramName = "screen_name")
            => Log(eventName,
                new Dictionary<string, string>
                {
                    { paramName, value.Replace("ViewModel", "", StringComparison.InvariantCulture) }
                });
        public void Log(string eventName, IDictionary<string, string> parameters)
        {
            try
            {
                var analytics = FirebaseAnalytics.GetInstance(Platform.CurrentActivity);
                // A null dictionary logs the event with no parameters rather than an empty bundle.
                if (parameters == null)
                    analytics.LogEvent(eventName, null);
                else
                {
                    var bundle = new Bundle();
                    foreach (var parameter in parameters)
                        bundle.PutString(parameter.Key, parameter.Value);
                    analytics.LogEvent(eventName, bundle);
                }

            }
            catch { }
        }
    }
}
