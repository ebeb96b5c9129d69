// Stand-in for the Samsung In-App Purchase plugin (Android): no item has been bought, and a purchase answers failed
// (purchasedItemFailureEvent) unless a test has called TestSetPurchaseAnswer(true). Events are raised at once,
// inside the call.
using System;
using System.Collections.Generic;

public class IAPSamsungItem
{
    public string ProductID;
    public string Name;
    public string Description;
    public string Price;
}

public static class IAPSamsung
{
    public const string UnpaidReason = "Purchase not paid";
    static bool testPaid;

    /// <summary>TEST ONLY: makes later purchases answer paid (true) or failed (false, the default). The game and
    /// the host never call this.</summary>
    public static void TestSetPurchaseAnswer(bool paid) { testPaid = paid; }

    public static void purchaseProduct(int mode, string groupId, string itemId)
    {
        if (testPaid) IAPSamsungManager.RaisePurchased(itemId);
        else IAPSamsungManager.RaisePurchaseFailed(UnpaidReason);
    }

    /// <summary>Answers with an empty list of purchased items.</summary>
    public static void requestPurchasedItems(int mode, string groupId, int startNum, int endNum, string startDate, string endDate)
    {
        IAPSamsungManager.RaisePurchasedItems(new List<IAPSamsungItem>());
    }
}

public static class IAPSamsungManager
{
    public static event Action<string> purchasedItemSuccessEvent;
    public static event Action<string> purchasedItemFailureEvent;
    public static event Action<List<IAPSamsungItem>> retrievePurchasedItemInfoSuccessEvent;
    public static event Action<string> retrievePurchasedItemInfoFailureEvent;

    internal static void RaisePurchased(string itemId) { if (purchasedItemSuccessEvent != null) purchasedItemSuccessEvent(itemId); }
    internal static void RaisePurchaseFailed(string error) { if (purchasedItemFailureEvent != null) purchasedItemFailureEvent(error); }
    internal static void RaisePurchasedItems(List<IAPSamsungItem> items) { if (retrievePurchasedItemInfoSuccessEvent != null) retrievePurchasedItemInfoSuccessEvent(items); }
}
