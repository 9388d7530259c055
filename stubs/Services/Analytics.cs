// Stand-in for Unity Analytics (UnityEngine.Analytics): headless, prints events via Debug.Log.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        // Prints e.g. "[Analytics] PlayerSelectionMultiplayer PlayerName=Ann LevelName=Arena".
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var line = new StringBuilder("[Analytics] ").Append(customEventName);
            if (eventData != null)
                foreach (var pair in eventData)
                    line.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            Debug.Log(line.ToString());
            return AnalyticsResult.Ok;
        }
    }
}
