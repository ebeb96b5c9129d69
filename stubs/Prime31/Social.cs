// Stand-in for the Prime31 Facebook and Twitter plugins (Android): sign-in always succeeds, and a share or status
// update prints its message and reports success. Events are raised at once, inside the call.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class P31Error
    {
        public string message;
    }
}

public static class FacebookCombo
{
    static bool sessionValid;

    /// <summary>
    /// In this stub init does nothing, while the real plugin starts the Facebook SDK here.
    /// </summary>
    public static void init() { }
    public static bool isSessionValid() { return sessionValid; }

    public static void login()
    {
        sessionValid = true;
        FacebookManager.RaiseSessionOpened();
    }

    /// <summary>Prints the share's fields and completes with its link.</summary>
    public static void showFacebookShareDialog(Dictionary<string, object> parameters)
    {
        List<string> fields = new List<string>();
        foreach (KeyValuePair<string, object> p in parameters) fields.Add(p.Key + "=" + p.Value);
        Console.WriteLine("Facebook share: " + string.Join(", ", fields));
        object link;
        FacebookManager.RaiseDialogCompleted(parameters.TryGetValue("link", out link) ? link + "" : "");
    }
}

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;
    public static event Action<Prime31.P31Error> loginFailedEvent;
    public static event Action<string> dialogCompletedWithUrlEvent;
    public static event Action<Prime31.P31Error> dialogFailedEvent;

    internal static void RaiseSessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
    internal static void RaiseDialogCompleted(string url) { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }
}

public static class TwitterCombo
{
    const string UserName = "player";
    static bool loggedIn;

    /// <summary>
    /// This stub ignores the consumer key and secret and sets nothing up; the real plugin
    /// configures its Twitter client with them.
    /// </summary>
    public static void init(string consumerKey, string consumerSecret) { }
    public static bool isLoggedIn() { return loggedIn; }
    public static void logout() { loggedIn = false; }

    public static void showLoginDialog()
    {
        loggedIn = true;
        TwitterManager.RaiseLoginSucceeded(UserName);
    }

    public static void postStatusUpdate(string status)
    {
        Console.WriteLine("Twitter status: " + status);
        TwitterManager.RaiseRequestDidFinish(status);
    }
}

public static class TwitterManager
{
    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;

    internal static void RaiseLoginSucceeded(string user) { if (loginSucceededEvent != null) loginSucceededEvent(user); }
    internal static void RaiseRequestDidFinish(object result) { if (requestDidFinishEvent != null) requestDidFinishEvent(result); }
}
