/*
 * Lazily created, scene-surviving singleton for platform services: score saving, a rating prompt
 * and an availability check. Where these are gated at all, the gate is Settings.ForceFullVersion.
 * Most service methods only log or do nothing.
 */
using UnityEngine;


public class GameAPI : MonoBehaviour
{

	private static GameAPI _instance = null;

	public static GameAPI Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("GameAPI");
				_instance = go.AddComponent<GameAPI>();
				go.name = "GameAPI";
				DontDestroyOnLoad(go);
				
				// On first access only, any existing TwitterCombo session is logged out.
				if(TwitterCombo.isLoggedIn())
				{
					TwitterCombo.logout();
				}
			}
			return _instance;
		}
	}
	
	public void Init()
	{}
	
	public void StoreGift()
	{
		
	}
	
	public bool gameCenterHasMenuInitialized;
	
	private bool _gameCenterInitLogin;
	
	public void GameCenterInitialize()
	{
		Debug.Log("GameCenter: init");
	}
	
	public void GameCenterReset()
	{
	}
	
	/// <summary>
	/// Availability comes purely from Settings.ForceFullVersion.
	/// </summary>
	public bool isGameCenterAvailable()
	{
		if (Settings.ForceFullVersion)
			return true;
		return false;
	}
	
	public void GameCenterOpen()
	{
	}
	
	private void playerLogin()
	{
	}
	
	private void playerAuthenticated()
	{
	}
	
	private void playerFailedToAuthenticate(string error)
	{
	}

	private void clearEventsAuth()
	{

	}
	
	public void SaveLevelScore(string levelname, int score)
	{
		// Without the full-version flag the score is dropped; with it, the call only logs.
		if (!Settings.ForceFullVersion)
			return;

		Debug.Log("GameCenter save score: " + levelname + ", score: " + score);
	}
	
	public void SaveWorldScore(string worldname, int score)
	{
		if (!Settings.ForceFullVersion)
			return;
		
		Debug.Log("GameCenter: Save '" + worldname + "', score '" + score + "'");
	}
	
	private void saveScoreSuccess(string message)
	{
		clearEventsScore();
		Debug.Log("GameCenter: saved world score");
		
	}
	
	private void saveReportFailed(string error)
	{
		clearEventsScore();
		Debug.Log("GameCenter: failed to save score");
		// The failure is also reported to analytics under the SaveScore tag.
		GoogleAnalyticsPebbleUniverse.GameCenterError("SaveScore");
	}
	
	private void clearEventsScore()
	{

	}
	
	public void RateThisApp()
	{
		GoogleAnalyticsPebbleUniverse.Rate();
		// Analytics is logged before the review dialog is requested, whatever the user then does.
		EtceteraAndroid.askForReviewNow(Localization.GetLocalizedPhrase("REVIEW_TITLE"), Localization.GetLocalizedPhrase("REVIEW_MESSAGE"), false);
	}
}
