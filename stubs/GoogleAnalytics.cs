// Stand-in for the Google Analytics plugin: a component that registers itself as Google.analytics when it wakes and
// prints each page view and event.
using System;
using UnityEngine;

public static class Google
{
    public static GoogleAnalytics analytics;
}

public class GoogleAnalytics : MonoBehaviour
{
    void Awake() { Google.analytics = this; }

    public void logPageView(string page) { Console.WriteLine("GA page: " + page); }

    public void logEvent(string page, string category, string action, string label, int value)
    {
        Console.WriteLine("GA event: " + page + "/" + category + "/" + action + "/" + label + "/" + value);
    }
}
