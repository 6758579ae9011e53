/*
 * Defines analytics logging: one named value, by default a screen_view with screen_name, or an
 * event with a parameter map.
 */
using System.Collections.Generic;

namespace BraroVo.Models.GoogleAnalytics;

public interface IFirebaseAnalyticsService
{
    void Log(string value, string eventName = "screen_view", string paramName = "screen_name");

    void Log(string eventName, IDictionary<string, string> parameters);
}
