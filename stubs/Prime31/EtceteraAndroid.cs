// Stand-in for the Prime31 Etcetera plugin (Android): each dialog, alert and review prompt prints one line saying
// what it would show.
using System;

public static class EtceteraAndroid
{
    public static void showProgressDialog(string title, string message) { Console.WriteLine("Progress dialog: " + title + " / " + message); }

    public static void hideProgressDialog() { Console.WriteLine("Progress dialog hidden"); }

    public static void showAlert(string title, string message, string button) { Console.WriteLine("Alert: " + title + " / " + message + " [" + button + "]"); }

    public static void askForReviewNow(string title, string message, bool flag) { Console.WriteLine("Review prompt: " + title + " / " + message); }

    /// <summary>Prints the prompt at once; the launch and hour counts are not tracked.</summary>
    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool flag)
    {
        Console.WriteLine("Review prompt: " + title + " / " + message);
    }
}
