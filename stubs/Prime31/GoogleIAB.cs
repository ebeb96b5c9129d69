// Stand-in for the Prime31 Google In-App Billing plugin (Android): billing is supported, the inventory holds no
// purchase, and a purchase answers unpaid (purchaseFailedEvent) unless a test has called TestSetPurchaseAnswer(true).
// Events are raised at once, inside the call.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
    public enum GooglePurchaseState { Purchased, Canceled }

    public string productId;
    public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
    public string productId;
}

public static class GoogleIAB
{
    public const string UnpaidReason = "Purchase not paid";
    static bool testPaid;

    /// <summary>TEST ONLY: makes later purchases answer paid (true) or unpaid (false, the default). The game and
    /// the host never call this.</summary>
    public static void TestSetPurchaseAnswer(bool paid) { testPaid = paid; }

    public static void init(string publicKey) { GoogleIABManager.RaiseBillingSupported(); }

    /// <summary>Answers with the sku details of the asked products and no purchases.</summary>
    public static void queryInventory(string[] skus)
    {
        List<GoogleSkuInfo> info = new List<GoogleSkuInfo>();
        foreach (string sku in skus) info.Add(new GoogleSkuInfo { productId = sku });
        GoogleIABManager.RaiseInventory(new List<GooglePurchase>(), info);
    }

    public static void purchaseProduct(string sku)
    {
        if (testPaid) GoogleIABManager.RaisePurchased(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
        else GoogleIABManager.RaisePurchaseFailed(UnpaidReason);
    }
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
    internal static void RaiseInventory(List<GooglePurchase> p, List<GoogleSkuInfo> i) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, i); }
    internal static void RaisePurchased(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
    internal static void RaisePurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}
