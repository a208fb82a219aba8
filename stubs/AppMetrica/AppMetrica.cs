// Stands in for the AppMetrica analytics SDK. Events are written to the log; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
    public static readonly AppMetrica Instance = new AppMetrica();

    /// <summary>
    /// Logs the event as "AppMetrica: name {key=value, ...}".
    /// </summary>
    public void ReportEvent(string name, IDictionary<string, object> parameters)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, object> pair in parameters)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        Debug.Log("AppMetrica: " + name + " {" + string.Join(", ", pairs) + "}");
    }
}
