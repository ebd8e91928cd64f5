// Stand-in for Unity Analytics (UnityEngine.Analytics): CustomEvent writes the event and its parameters to the log.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StringBuilder line = new StringBuilder("Analytics: " + customEventName);
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> p in eventData) line.Append(" " + p.Key + "=" + p.Value);
            }
            Debug.Log(line.ToString());
            return AnalyticsResult.Ok;
        }
    }
}
