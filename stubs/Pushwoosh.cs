// Stand-in for the Pushwoosh push-notification plugin: it keeps the tags that the app sets and
// logs them; no push service is reached.
using System.Collections.Generic;
using UnityEngine;

public class Pushwoosh
{
    public static string ApplicationCode;
    public static string GcmProjectNumber;
    public static readonly Pushwoosh Instance = new Pushwoosh();
    public readonly Dictionary<string, string> tags = new Dictionary<string, string>();

    public void SetStringTag(string tagName, string tagValue)
    {
        tags[tagName] = tagValue;
        Debug.Log("Pushwoosh tag " + tagName + "=" + tagValue);
    }
}
