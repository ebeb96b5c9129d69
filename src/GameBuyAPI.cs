/*
 * Runs a one-time Android unlock purchase through either Samsung IAP or Google in-app billing,
 * chosen by Settings.IAPSamsung. StoreUnlock picks the product id and analytics group. If
 * PlayerPrefs already records that unlock, it finishes at once; otherwise it starts billing. Each
 * platform first lists existing purchases and only asks for a new purchase when the item is not
 * found there. Each async step subscribes handlers to static manager events, and every handler
 * detaches them through StoreClearEvents. StoreUnlockCompleted is the shared success end: it
 * writes the PlayerPrefs flags, raises storeUnlockUpdateEvent and can reload the splash scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameBuyAPI : MonoBehaviour
{
	//Singleton
	static private GameBuyAPI _instance = null;
	/// <summary>
	/// Creates a GameObject hosting the component on first access and keeps it across scene loads,
	/// so billing callbacks and the StoreRestoreCompleted coroutine keep running after the scene
	/// that started the flow is unloaded.
	/// </summary>
	static public GameBuyAPI Instance{
		get{
			if (_instance == null) {
				GameObject go = new GameObject("GameBuyAPI");
				_instance = go.AddComponent<GameBuyAPI>();
				go.name = "GameBuyAPI";
				GameObject.DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}
	
	//Privates
	private bool _isStoreInitialized = false;
	/// <summary>
	/// Loaded from PlayerPrefs in StoreInitialize, set on a completed levels unlock, cleared when
	/// billing is unsupported, and also writable from outside through isStoreUnlockLevelsBought.
	/// </summary>
	private bool _isStoreUnlockLevelsBought = false;
	/// <summary>
	/// True while an unlock flow is running: StoreUnlock sets it, and the failure, cancel and
	/// completion paths clear it (completion only when no restore is running).
	/// </summary>
	private bool _isStoreProgressActivated = false;
	
	/// <summary>
	/// Analytics category for the current flow, such as "StoreUnlock/Levels" or
	/// "StoreUnlock/Freemium/Donate"; every analytics call in the flow reuses it.
	/// </summary>
	private string _storeUnlockAnalyticsGroup = string.Empty;
	private string _storeUnlockLevelsId = "unlock_all_levels_android";
	private string _storeUnlockFreemiumId = "unlock_game_android";
	private string _storeUnlockFreemiumDonateId = "unlock_game_donate_android";
	/// <summary>
	/// Product the current flow is trying to obtain. StoreUnlock sets it, and Samsung success,
	/// Google restore success and the delayed Google purchase all complete or buy with it.
	/// </summary>
	private string _storeUnlockCurrentId;
	
	private bool _unlockFreemium;
	private bool _storeGotoSplashWhenDone;
	
	private bool _storeUnlockFreemiumDonate;
	
	//iab samsung
	private string IAPSamsungGroupId 	= "SAMSUNG_IAP_GROUP_ID_PLACEHOLDER";
	/// <summary>
	/// Product id that Samsung purchase lists and Samsung purchase results are compared against; on
	/// a match the flow completes with _storeUnlockCurrentId, not with this id.
	/// </summary>
	private string IAPSamsungItemId 	= "unlock_all_levels";
	
	//Publics
	public bool isStoreInitialized{ get{ return _isStoreInitialized; } }
	public bool isStoreUnlockLevelsBought{ get{ return _isStoreUnlockLevelsBought;} set{ _isStoreUnlockLevelsBought = value; } }
	public bool isStoreProgressActivated{ get{ return _isStoreProgressActivated; } }
	
	public delegate void StoreUnlockUpdate ();
	/// <summary>
	/// Static event raised whenever store state may have changed, so listeners can refresh; every
	/// raise is null-checked because there may be no subscriber.
	/// </summary>
	public static event StoreUnlockUpdate storeUnlockUpdateEvent;
	
	/// <summary>
	/// Only sets local state and reads PlayerPrefs; no billing service is contacted. GetInt returns
	/// 0 for a missing key, so a fresh install stays unbought.
	/// </summary>
	public void StoreInitialize ()
	{
		_isStoreInitialized = true;
		Debug.Log ("Store: init ");
		
		//check if has already bought
		if (PlayerPrefs.GetInt ("UNLOCKED_LEVELS") == 1) {
			Debug.Log ("Store: has bought");
			_isStoreUnlockLevelsBought = true;
		}
		
		if (storeUnlockUpdateEvent != null)
			storeUnlockUpdateEvent ();
		
	}
	
	/// <summary>
	/// Defaults (true, true, false) select _storeUnlockFreemiumId and the group
	/// "StoreUnlock/Freemium". Passing unlockFreemium false selects the levels id and
	/// "StoreUnlock/Levels" and ignores unlockWithDonate.
	/// </summary>
	public void StoreUnlock (bool gotoSplash = true, bool unlockFreemium = true, bool unlockWithDonate = false)
	{
		// Drops handlers left by an earlier flow so a repeated call does not subscribe them twice.
		StoreClearEvents ();
		
		_storeUnlockFreemiumDonate = unlockWithDonate;
		
		_unlockFreemium = unlockFreemium;
		_isStoreProgressActivated = true;
		_storeGotoSplashWhenDone = gotoSplash;
		
		
		//set the item to be bought
		if (_unlockFreemium && _storeUnlockFreemiumDonate) {
			_storeUnlockCurrentId = _storeUnlockFreemiumDonateId;
		}else if(_unlockFreemium){
			_storeUnlockCurrentId = _storeUnlockFreemiumId;
		}else{
			_storeUnlockCurrentId = _storeUnlockLevelsId;
		}
		
		Debug.Log("unlock : " + _storeUnlockCurrentId);
		
		
		_storeUnlockAnalyticsGroup = _unlockFreemium ? "StoreUnlock/Freemium" : "StoreUnlock/Levels";
		if (_unlockFreemium && _storeUnlockFreemiumDonate) {
			_storeUnlockAnalyticsGroup += "/Donate";
		}
		
		Debug.Log ("#Store: Unlock Freemium: " + _unlockFreemium);
		GoogleAnalyticsPebbleUniverse.StoreUnlock (_storeUnlockAnalyticsGroup, "Start");
		
		if (storeUnlockUpdateEvent != null)
			storeUnlockUpdateEvent ();	
		
		Debug.Log ("#Store: InitializeStore");
		
		
		// Local checks follow the same order as the id choice above; a match completes without any
		// billing call, including the splash reload if gotoSplash was set.
		if(PlayerPrefs.GetInt("UNLOCKED_LEVELS") == 1 && !_unlockFreemium){
			
			Debug.Log ("#Store: local levels");
			StoreUnlockCompleted (_storeUnlockLevelsId);
			
		}else if(PlayerPrefs.GetInt("UNLOCKED_FREEMIUM_DONATE") == 1 && _unlockFreemium && _storeUnlockFreemiumDonate){
			
			Debug.Log ("#Store: local freemium");
			StoreUnlockCompleted (_storeUnlockFreemiumDonateId);
			
		}else if(PlayerPrefs.GetInt("UNLOCKED_FREEMIUM") == 1 && _unlockFreemium ){
			
			Debug.Log ("#Store: local freemium");
			StoreUnlockCompleted (_storeUnlockFreemiumId);
			
		}else{
			
			// The progress dialog stays up until a later handler hides it.
			EtceteraAndroid.showProgressDialog(Localization.GetLocalizedPhrase ("STORE_WORKING"), string.Empty);
			
			
				// Samsung goes straight to the restore step. Google first waits for
				// billingSupportedEvent or billingNotSupportedEvent, which GoogleIAB.init
				// triggers.
				if(Settings.IAPSamsung)
				{
					StoreUnlockBilling();
				}else{
			
					GoogleIABManager.billingSupportedEvent += StoreUnlockBilling;
					GoogleIABManager.billingNotSupportedEvent += StoreUnlockBillingFailed;
			
					string key = Settings.ForceFullVersion ? Settings.AndroidGoogleIAPFull : Settings.AndroidGoogleIAPFree;
			
					GoogleIAB.init (key);
				}
			
			}
		
	}
	

	/// <summary>
	/// Removes only the active platform's handlers, chosen by Settings.IAPSamsung at call time.
	/// Removing a handler that is not attached has no effect, so it can be called at any point.
	/// </summary>
	void StoreClearEvents ()
	{
		if(Settings.IAPSamsung)
		{
			IAPSamsungManager.purchasedItemSuccessEvent -= StorePurchaseSuccessSamsung;
			IAPSamsungManager.purchasedItemFailureEvent -= StorePurchaseFailed;
			IAPSamsungManager.retrievePurchasedItemInfoFailureEvent -= SamsungIAPRetrivePurchasedInfoFailed;
			IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent -= SamsungIAPRetrivePurchasedInfoSuccess;
		}else{
		GoogleIABManager.billingSupportedEvent -= StoreUnlockBilling;
		GoogleIABManager.billingNotSupportedEvent -= StoreUnlockBillingFailed;
		GoogleIABManager.queryInventoryFailedEvent -= StoreRestoreBillingError;
		GoogleIABManager.queryInventorySucceededEvent -= StoreRestoreBillingSuccess;
		GoogleIABManager.purchaseSucceededEvent -= StorePurchaseSuccess;
		GoogleIABManager.purchaseFailedEvent -= StorePurchaseFailed;}
	}
	
	/// <summary>
	/// Failure of the Samsung purchased-list request. One exact message is treated as an empty list
	/// and passed on to the success path, which then starts a purchase. Any other message ends the
	/// flow with an alert.
	/// </summary>
	private void SamsungIAPRetrivePurchasedInfoFailed(string val)
	{
		Debug.Log("#Store: Failed : " + val);
		_isStoreProgressActivated = false;
		StoreClearEvents();
		
			if(val == "there is no list of purchased items")
		{
			SamsungIAPRetrivePurchasedInfoSuccess(new List<IAPSamsungItem>());
			return;
		}else {
		
			EtceteraAndroid.showAlert(Localization.GetLocalizedPhrase ("STORE_MISSING_TITLE"), Localization.GetLocalizedPhrase ("STORE_MISSING_BODY"), Localization.GetLocalizedPhrase ("STORE_MISSING_BUTTON"));
			if (storeUnlockUpdateEvent != null)
				storeUnlockUpdateEvent ();
			GoogleAnalyticsPebbleUniverse.StoreUnlockRestoreError (_storeUnlockAnalyticsGroup);
			EtceteraAndroid.hideProgressDialog();
		}
		
	}
	
	/// <summary>
	/// True between starting a purchase lookup and its result. StoreUnlockCompleted reads it to
	/// keep the progress flag set and to skip the splash reload.
	/// </summary>
	private bool isRunningRestore = false;
	private List<string> restoreIds;
	
	/// <summary>
	/// Builds a log text of the returned items. If the Samsung item is among them, completes the
	/// current unlock; otherwise requests a purchase, passing mode 1 in sandbox and 0 otherwise.
	/// </summary>
	private void SamsungIAPRetrivePurchasedInfoSuccess(List<IAPSamsungItem> PurchasedItemList)
	{
		isRunningRestore = false; 
		StoreClearEvents();
		
		bool isItemPur = false;		
	
		string xmlData = string.Empty;
		foreach(IAPSamsungItem Item in PurchasedItemList)
		{
			xmlData += "\n" + "########################";
			xmlData += "\n" + "ItemID: " + Item.ProductID;
			xmlData += "\n" + "ItemName: " + Item.Name;
			xmlData += "\n" + "ItemDescription: " + Item.Description;
			xmlData += "\n" + "ItemPrice: " + Item.Price;
			
			if(Item.ProductID == IAPSamsungItemId)
			{
				isItemPur = true;
			}
			
		}
		
		Debug.Log("#Store: success : " + xmlData);
		
		if(isItemPur){
			StoreUnlockCompleted (_storeUnlockCurrentId);
		}else{
			
			int mode = Settings.SandboxMode ? 1 : 0;
		
			Debug.Log ("request mode: " + Settings.SandboxMode + " - " + mode);
			
			// Setting IAPSamsung Delegate
			IAPSamsungManager.purchasedItemSuccessEvent += StorePurchaseSuccessSamsung;
			IAPSamsungManager.purchasedItemFailureEvent += StorePurchaseFailed;
			IAPSamsung.purchaseProduct(mode, IAPSamsungGroupId, IAPSamsungItemId);

		}
		
		
	}
	
	/// <summary>
	/// Billing is unavailable, so the bought flag is reset and listeners are told before the
	/// progress flag and dialog are cleared and the no-payment alert is shown.
	/// </summary>
	void StoreUnlockBillingFailed (string e)
	{
		StoreClearEvents ();
		
		Debug.Log ("#Store: unlock billing support failed : " + e);
		
		GoogleAnalyticsPebbleUniverse.StoreUnlockError (_storeUnlockAnalyticsGroup, string.Empty);
		
		
		_isStoreUnlockLevelsBought = false;
		if (storeUnlockUpdateEvent != null)
			storeUnlockUpdateEvent ();
		
		_isStoreProgressActivated = false;	
		EtceteraAndroid.hideProgressDialog ();
		
		EtceteraAndroid.showAlert(Localization.GetLocalizedPhrase ("STORE_NOPAYMENT_TITLE"), Localization.GetLocalizedPhrase ("STORE_NOPAYMENT_BODY"), Localization.GetLocalizedPhrase ("STORE_NOPAYMENT_BUTTON"));
	}
	
	/// <summary>
	/// Reached directly from StoreUnlock for Samsung, or on billingSupportedEvent for Google. Marks
	/// a restore as running and asks the platform for existing purchases.
	/// </summary>
	void StoreUnlockBilling ()
	{
		StoreClearEvents ();
		
		Debug.Log ("#Store: unlock billing support.");
		GoogleAnalyticsPebbleUniverse.StoreUnlock (_storeUnlockAnalyticsGroup, "Restore");
		
		isRunningRestore = true;
		restoreIds = new List<string> ();
		
		Debug.Log ("#Store: restore transactions");
		
		if(Settings.IAPSamsung)
		{
			// On Samsung the progress dialog is hidden before the platform's own request starts.
			EtceteraAndroid.hideProgressDialog ();
			int mode = Settings.SandboxMode ? 1 : 0;
		
				Debug.Log ("request mode: " + Settings.SandboxMode + " - " + mode);
			//Setting GalaxyIAP	Delegate
			// 1. 기구매 아이템 리스트 수신 성공
			// 2. 기구매 아이템 리스트 수신 실패
			IAPSamsungManager.retrievePurchasedItemInfoFailureEvent += SamsungIAPRetrivePurchasedInfoFailed;
			IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += SamsungIAPRetrivePurchasedInfoSuccess;
		
			//Call IAP Frunction GetPurchaseList ()
			IAPSamsung.requestPurchasedItems(mode, IAPSamsungGroupId, 1, 10, "20000101", "20200101");
			
		}else{
		
			GoogleIABManager.queryInventoryFailedEvent += StoreRestoreBillingError;
			GoogleIABManager.queryInventorySucceededEvent += StoreRestoreBillingSuccess;
		
			// Only the levels product is queried here, and StoreRestoreBillingSuccess only looks
			// for that id.
			GoogleIAB.queryInventory (new string[]{_storeUnlockLevelsId});
		}
	}
	
	/// <summary>
	/// The purchase lookup failed: ends the flow, shows the missing-store alert and notifies
	/// listeners.
	/// </summary>
	void StoreRestoreBillingError (string error)
	{
		Debug.Log ("#Store: restore error " + error);
		_isStoreProgressActivated = false;
		isRunningRestore = false;
		StoreClearEvents ();
		
		EtceteraAndroid.showAlert(Localization.GetLocalizedPhrase ("STORE_MISSING_TITLE"), Localization.GetLocalizedPhrase ("STORE_MISSING_BODY"), Localization.GetLocalizedPhrase ("STORE_MISSING_BUTTON"));
		if (storeUnlockUpdateEvent != null)
			storeUnlockUpdateEvent ();
		GoogleAnalyticsPebbleUniverse.StoreUnlockRestoreError (_storeUnlockAnalyticsGroup);
		EtceteraAndroid.hideProgressDialog();
	}
	
	/// <summary>
	/// If the levels product is among the purchases, completes with _storeUnlockCurrentId.
	/// internalSuccess is only set inside the same match that sets foundMoreItems, so
	/// foundMoreItems alone decides the branch. Otherwise it buys after a delay.
	/// </summary>
	void StoreRestoreBillingSuccess (List<GooglePurchase> purchased, List<GoogleSkuInfo> info)
	{
		Debug.Log("Restore: " + purchased);
		Debug.Log("SkulInfo: " + info);
		
		foreach(GoogleSkuInfo inf in info){
			Debug.Log("item: " + inf.productId);
		}
		
		isRunningRestore = false;
		StoreClearEvents ();
		
		GoogleAnalyticsPebbleUniverse.Buy (_storeUnlockAnalyticsGroup, "Success");
		
		bool internalSuccess = false;
		bool foundMoreItems = false;
		foreach (GooglePurchase purch in purchased) {
			if (purch.productId == _storeUnlockLevelsId) {
				internalSuccess = PlayerPrefs.GetInt ("UNLOCKED_LEVELS") == 1;
				foundMoreItems = true;
			}
		}
		
		Debug.Log("   Has already unlocked internally: " + internalSuccess);
		Debug.Log("   Has already purchased internally: " + foundMoreItems);
		
		if (internalSuccess || foundMoreItems) {
			StoreUnlockCompleted (_storeUnlockCurrentId);
		} else {
			StartCoroutine (StoreRestoreCompleted ());
		}
		
	}
	
	/// <summary>
	/// Waits 5 seconds, then ends the restore state, hides the dialog, subscribes the purchase
	/// handlers and buys _storeUnlockCurrentId through Google billing.
	/// </summary>
	IEnumerator StoreRestoreCompleted ()
	{
		
		yield return new WaitForSeconds (5.0f);
		
		Debug.Log ("#Store: restored billing completed");
		
		isRunningRestore = false;
		StoreClearEvents ();
		GoogleAnalyticsPebbleUniverse.StoreUnlockRestoreSuccess (_storeUnlockAnalyticsGroup);
		EtceteraAndroid.hideProgressDialog ();
		
		Debug.Log ("      unlock now: " + _storeUnlockCurrentId);
		GoogleIABManager.purchaseSucceededEvent += StorePurchaseSuccess;
		GoogleIABManager.purchaseFailedEvent += StorePurchaseFailed;
		GoogleIAB.purchaseProduct (_storeUnlockCurrentId);
	}
	
	/// <summary>
	/// Also reached from Samsung success with an unexpected id. Analytics and listeners always run;
	/// only the exact text "Payment canceled!" skips the failure alert.
	/// </summary>
	void StorePurchaseFailed (string error)
	{
		Debug.Log ("#Store: buy failed " + error);
		_isStoreProgressActivated = false;
		
		StoreClearEvents ();
		EtceteraAndroid.hideProgressDialog ();
		
		GoogleAnalyticsPebbleUniverse.Buy (_storeUnlockAnalyticsGroup, "Failed");
		
		if (storeUnlockUpdateEvent != null)
			storeUnlockUpdateEvent ();
		
		if (error == "Payment canceled!") {
			return;
		}
		
		EtceteraAndroid.showAlert(Localization.GetLocalizedPhrase ("STORE_FAILED_TITLE"), Localization.GetLocalizedPhrase ("STORE_FAILED_BODY"), Localization.GetLocalizedPhrase ("STORE_FAILED_BUTTON"));
		
	}
	
	/// <summary>
	/// Accepts only the configured Samsung item; any other id is sent to StorePurchaseFailed as an
	/// invalid id.
	/// </summary>
	void StorePurchaseSuccessSamsung(string id)
	{
		StoreClearEvents();
		
		Debug.Log ("#Store: buy success id: " + id);
		EtceteraAndroid.hideProgressDialog();
	
		if(id == IAPSamsungItemId){
			StoreUnlockCompleted(_storeUnlockCurrentId);
		}else{
			StorePurchaseFailed("invalid id " + id);
		}
	}
	
	/// <summary>
	/// Canceled ends the flow. Purchased completes with the purchase's own product id rather than
	/// _storeUnlockCurrentId. Other states take no further action.
	/// </summary>
	void StorePurchaseSuccess (GooglePurchase purchase)
	{
		StoreClearEvents ();
		
		Debug.Log ("#Store: buy success id: " + purchase.productId + ", state: " + purchase.purchaseState);
		EtceteraAndroid.hideProgressDialog ();
		
		if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Canceled ) {
			
			_isStoreProgressActivated = false;
			
			GoogleAnalyticsPebbleUniverse.Buy (_storeUnlockAnalyticsGroup, "Cancel");
			
			if (storeUnlockUpdateEvent != null)
				storeUnlockUpdateEvent ();
			
			
			EtceteraAndroid.hideProgressDialog ();
			
		}else if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased){
			
			GoogleAnalyticsPebbleUniverse.Buy (_storeUnlockAnalyticsGroup, "Success");
			
			StoreUnlockCompleted (purchase.productId);
			
		}
		
	}
	
	/// <summary>
	/// Shared success end. Freemium ids set their own PlayerPrefs flag plus APP_TYPE. The levels id
	/// unlocks levels in GameSave and persists UNLOCKED_LEVELS. An unrecognised id sets no flag but
	/// still logs success analytics.
	/// </summary>
	private void StoreUnlockCompleted (string unlockId, bool skipReloadAndNotifications = false)
	{
		

		
		// While a restore is running the flow is still in progress, so the flag is left set.
		if (!isRunningRestore) {
			_isStoreProgressActivated = false;
		}
		
		Debug.Log("complete: skipReloadAndNotifications: " + skipReloadAndNotifications + ", _storeGotoSplashWhenDone: " + _storeGotoSplashWhenDone);
		
		if (unlockId == _storeUnlockFreemiumId || unlockId == _storeUnlockFreemiumDonateId) {
			
			Debug.Log ("#Store: Unlock Freemium completed: " + unlockId);
			
			if(unlockId == _storeUnlockFreemiumId){
				PlayerPrefs.SetInt ("UNLOCKED_FREEMIUM", 1);
			}else if(unlockId == _storeUnlockFreemiumDonateId){
				PlayerPrefs.SetInt ("UNLOCKED_FREEMIUM_DONATE", 1);
			}
			
			
			PlayerPrefs.SetString("APP_TYPE", "GAME");
			
			if (storeUnlockUpdateEvent != null)
				storeUnlockUpdateEvent ();
			
			if (!skipReloadAndNotifications) {
				EtceteraAndroid.hideProgressDialog ();
				EtceteraAndroid.showAlert(Localization.GetLocalizedPhrase ("STORE_SUCCESS_FREEMIUM_TITLE"), Localization.GetLocalizedPhrase ("STORE_SUCCESS_FREEMIUM_BODY"), Localization.GetLocalizedPhrase ("STORE_SUCCESS_FREEMIUM_BUTTON"));
			}
			
		}else if (unlockId == _storeUnlockLevelsId) {
			
			Debug.Log ("#Store: Unlock all levels completed");
			
			GameSave.Instance.UnlockAllLevels ();
			_isStoreUnlockLevelsBought = true;
			PlayerPrefs.SetInt ("UNLOCKED_LEVELS", 1);
			
			if (storeUnlockUpdateEvent != null)
				storeUnlockUpdateEvent ();
			
			if (!skipReloadAndNotifications) {
				EtceteraAndroid.hideProgressDialog ();
				EtceteraAndroid.showAlert(Localization.GetLocalizedPhrase ("STORE_SUCCESS_LEVELS_TITLE"), Localization.GetLocalizedPhrase ("STORE_SUCCESS_LEVELS_BODY"), Localization.GetLocalizedPhrase ("STORE_SUCCESS_LEVELS_BUTTON"));
			}
			
		}
		
		GoogleAnalyticsPebbleUniverse.StoreUnlock (_storeUnlockAnalyticsGroup, "Success");
			
		// For example, a freemium unlock with gotoSplash true, no restore running and no skip
		// reloads the splash scene chosen by SceneHelper.
		if (_storeGotoSplashWhenDone && !isRunningRestore && !skipReloadAndNotifications) {
			Application.LoadLevel (SceneHelper.GetCorrectScene ("Splash"));
		}
		
	}
	
}
