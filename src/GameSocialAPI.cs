/*
 * Shares game messages to Facebook and Twitter, logging each stage to analytics and showing
 * localized alerts. Each public entry point stores a level and score (null means a menu share),
 * logs in if needed and then posts. Each step subscribes handlers to static manager events, and
 * every handler unsubscribes all of its service's handlers. The level, score and state fields are
 * shared between the entry point and its callbacks, so a new call replaces the context of one
 * still pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSocialAPI : MonoBehaviour
{
	//Singleton
	static private GameSocialAPI _instance = null;
	/// <summary>
	/// Creates a GameObject on first access and keeps it across scene loads, so login and post
	/// callbacks and the Twitter login coroutine still have a live target.
	/// </summary>
	static public GameSocialAPI Instance{
		get{
			if (_instance == null) {
				GameObject go = new GameObject("GameSocialAPI");
				_instance = go.AddComponent<GameSocialAPI>();
				go.name = "GameSocialAPI";
				GameObject.DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Share context kept between LikeFacebook and its callbacks; the state is "Play" or "Menu" and
	/// is used as the analytics category.
	/// </summary>
	private string _likeFacebookLevel;
	private string _likeFacebookScore;
	private string _likeFacebookGoogleState;
	
	private string _twitterLevel;
	private string _twitterScore;
	private string _twitterGoogleState;
		
	// Facebook -------------------
	public void LikeFacebook (string level = null, string score = null)
	{
		
		// Detaches handlers from an earlier share so callbacks from a previous attempt cannot fire
		// twice.
		cleanFacebookEvents ();
		
		_likeFacebookLevel = level;
		_likeFacebookScore = score		;
		_likeFacebookGoogleState = _likeFacebookLevel != null ? "Play" : "Menu";
		
		Debug.Log ("#Facebook session valid " + FacebookCombo.isSessionValid ());
		
		GoogleAnalyticsPebbleUniverse.FacebookState (_likeFacebookGoogleState, "Start");
		
		// Without a valid session, subscribes the login handlers, then initializes and logs in;
		// otherwise it goes straight to posting.
		if (!FacebookCombo.isSessionValid ()) {
			FacebookManager.sessionOpenedEvent += OnFacebookLoginSuccess;
			FacebookManager.loginFailedEvent += OnFacebookLoginFailed;
			FacebookCombo.init ();
			FacebookCombo.login ();
		} else {
			OnFacebookLoginSuccess ();
		}
	}
	
	/// <summary>
	/// Subscribes the dialog handlers before showing the share dialog. A menu share (level null)
	/// uses fixed localized fields, while an in-game share puts the formatted level and score into
	/// the caption.
	/// </summary>
	private void OnFacebookLoginSuccess ()
	{
		
		cleanFacebookEvents ();
		
		GoogleAnalyticsPebbleUniverse.FacebookState (_likeFacebookGoogleState, "Login/Success");
		GoogleAnalyticsPebbleUniverse.FacebookState (_likeFacebookGoogleState, "Post");
		
		FacebookManager.dialogCompletedWithUrlEvent += OnFacebookPostSuccess;
		FacebookManager.dialogFailedEvent += OnFacebookPostFailed;
		
		if (_likeFacebookLevel == null) {
			
			Debug.Log ("#Facebook menu post");
			
			Dictionary<string, object> data = new Dictionary<string, object> ();
			data.Add ("link", Localization.GetLocalizedPhrase ("FACEBOOK_POST_LINK_URL_IOS"));
			data.Add ("description", Localization.GetLocalizedPhrase ("FACEBOOK_POST_MESSAGE"));
			data.Add ("picture", Localization.GetLocalizedPhrase ("FACEBOOK_POST_LINK_IMAGE"));
			data.Add ("caption", Localization.GetLocalizedPhrase ("FACEBOOK_POST_LINK_TEXT"));
			FacebookCombo.showFacebookShareDialog (data);
			
		}else{
			
			// The localized template receives the level as {0} and the score as {1}; a null score
			// formats as empty text.
			string msg = string.Format (Localization.GetLocalizedPhrase ("FACEBOOK_POST_MESSAGE_INGAME"), _likeFacebookLevel, _likeFacebookScore);
			
			Debug.Log ("#Facebook ingame post: " + msg);
			
			Dictionary<string, object> data = new Dictionary<string, object> ();
			data.Add ("link", Localization.GetLocalizedPhrase ("FACEBOOK_POST_LINK_URL_IOS"));
			data.Add ("description", Localization.GetLocalizedPhrase ("FACEBOOK_POST_LINK_TEXT"));
			data.Add ("picture", Localization.GetLocalizedPhrase ("FACEBOOK_POST_LINK_IMAGE"));
			data.Add ("caption", msg);
			
			FacebookCombo.showFacebookShareDialog (data);
			
		}
		
		
	}
	
	/// <summary>
	/// Login failed: ends the share, records analytics and shows the Facebook failure alert.
	/// </summary>
	private void OnFacebookLoginFailed (Prime31.P31Error error)
	{
		
		cleanFacebookEvents ();
		
		Debug.Log ("#Facebook login failed: " + error.message);
		
		GoogleAnalyticsPebbleUniverse.FacebookState (_likeFacebookGoogleState, "Login/Failed");
		
		EtceteraAndroid.showAlert (Localization.GetLocalizedPhrase ("FACEBOOK_FAILED_TITLE"), Localization.GetLocalizedPhrase ("FACEBOOK_FAILED_BODY"), Localization.GetLocalizedPhrase ("FACEBOOK_FAILED_BUTTON"));
		
	}
	
	/// <summary>
	/// Post failed: same alert as a login failure, with a different analytics label.
	/// </summary>
	private void OnFacebookPostFailed (Prime31.P31Error error)
	{
		
		cleanFacebookEvents ();
		
		Debug.Log ("#Facebook post failed: " + error.message);
		
		GoogleAnalyticsPebbleUniverse.FacebookState (_likeFacebookGoogleState, "Post/Failed");
		
		EtceteraAndroid.showAlert (Localization.GetLocalizedPhrase ("FACEBOOK_FAILED_TITLE"), Localization.GetLocalizedPhrase ("FACEBOOK_FAILED_BODY"), Localization.GetLocalizedPhrase ("FACEBOOK_FAILED_BUTTON"));
		
	}
	
	/// <summary>
	/// Post succeeded: records analytics and shows the success alert.
	/// </summary>
	private void OnFacebookPostSuccess (string url)
	{
		
		cleanFacebookEvents ();
		
		Debug.Log ("#Facebook post success: " + url);
		
		GoogleAnalyticsPebbleUniverse.FacebookState (_likeFacebookGoogleState, "Post/Success");
		
		EtceteraAndroid.showAlert (Localization.GetLocalizedPhrase ("FACEBOOK_POST_SUCCESS_TITLE"), Localization.GetLocalizedPhrase ("FACEBOOK_POST_SUCCESS_BODY"), Localization.GetLocalizedPhrase ("FACEBOOK_POST_SUCCESS_BUTTON"));
		
	}
	
	/// <summary>
	/// Removing a handler that is not attached has no effect, so this is called at the start of
	/// every step.
	/// </summary>
	private void cleanFacebookEvents ()
	{
		FacebookManager.sessionOpenedEvent -= OnFacebookLoginSuccess;
		FacebookManager.loginFailedEvent -= OnFacebookLoginFailed;
		FacebookManager.dialogCompletedWithUrlEvent -= OnFacebookPostSuccess;
		FacebookManager.dialogFailedEvent -= OnFacebookPostFailed;
	}

	// Twitter -------------------
	public void LikeTwitter (string level = null, string score = null)
	{
		
		// Level, score and state are stored before cleanTwitterEvents, unlike the Facebook flow,
		// which has no effect on the outcome because cleaning does not read them.
		_twitterLevel = level;
		_twitterScore = score;
		_twitterGoogleState = _twitterLevel != null ? "Play" : "Menu";
		
		cleanTwitterEvents ();
		
		GoogleAnalyticsPebbleUniverse.TwitterState (_twitterGoogleState, Application.loadedLevelName, "Start");
		
		Debug.Log ("twitter, logged in: " + TwitterCombo.isLoggedIn ());
		
		// When already logged in, the login-success handler is called directly with a null
		// message, which only appears in its log line.
		if (TwitterCombo.isLoggedIn ()) {
			OnTwitterLoginSuccess (null);
		} else {
			
			TwitterManager.loginSucceededEvent += OnTwitterLoginSuccess;
			TwitterManager.loginFailedEvent += OnTwitterLoginFailed;
			
			// Initializes with consumer credentials, then shows the login dialog from a coroutine.
			TwitterCombo.init ("TWITTER_CONSUMER_KEY_PLACEHOLDER", "TWITTER_CONSUMER_SECRET_PLACEHOLDER");
			
			StartCoroutine (OnTwitterLogin ());
		
		}
		
	}
	
	/// <summary>
	/// Waits one second after init before opening the login dialog.
	/// </summary>
	IEnumerator OnTwitterLogin ()
	{
		
		yield return new WaitForSeconds (1);
		
		TwitterCombo.showLoginDialog ();
		
	}
	
	/// <summary>
	/// Builds the tweet, subscribes the request handlers and posts the status update.
	/// </summary>
	private void OnTwitterLoginSuccess (string r_message)
	{
		
		Debug.Log ("## twitter is inside, go: " + r_message);
		
		cleanTwitterEvents ();
		
		GoogleAnalyticsPebbleUniverse.TwitterState (_twitterGoogleState, Application.loadedLevelName, "Post");
		
		// With a level, the in-game template gets the level as {0} and the score as {1}; without
		// one, the menu message is used unchanged.
		string msg = _twitterLevel != null ? string.Format (Localization.GetLocalizedPhrase ("TWITTER_POST_MESSAGE_INGAME"), _twitterLevel, _twitterScore) : Localization.GetLocalizedPhrase ("TWITTER_POST_MESSAGE");	
		
		Debug.Log ("Ingame facebook: " + msg);
		
		TwitterManager.requestDidFinishEvent += OnTwitterPostAndroidSuccess;
		TwitterManager.requestDidFailEvent += OnTwitterPostFailed;
		
		TwitterCombo.postStatusUpdate (msg);
		
		
	}
	
	private void OnTwitterLoginFailed (string error)
	{
		
		Debug.Log ("## twitter error " + error);
		
		cleanTwitterEvents ();
		
		// The exact text "cancelled" ends the flow silently, with no analytics and no alert.
		if (error == "cancelled") {
			return;
		}
		
		GoogleAnalyticsPebbleUniverse.TwitterState (_twitterGoogleState, Application.loadedLevelName, "Login/Failed");
		
		EtceteraAndroid.showAlert (Localization.GetLocalizedPhrase ("TWITTER_FAILED_TITLE"), Localization.GetLocalizedPhrase ("TWITTER_FAILED_BODY"), Localization.GetLocalizedPhrase ("TWITTER_FAILED_BUTTON"));
		
	}
	
	private void OnTwitterPostFailed (string error)
	{
		
		Debug.Log ("## message error " + error);
		
		GoogleAnalyticsPebbleUniverse.TwitterState (_twitterGoogleState, Application.loadedLevelName, "Post/Failed");
		
		cleanTwitterEvents ();
		
		EtceteraAndroid.showAlert (Localization.GetLocalizedPhrase ("TWITTER_FAILED_TITLE"), Localization.GetLocalizedPhrase ("TWITTER_FAILED_BODY"), Localization.GetLocalizedPhrase ("TWITTER_FAILED_BUTTON"));
		
	}
	
	/// <summary>
	/// A false result is sent to OnTwitterPostFailed; success only records analytics and shows no
	/// alert.
	/// </summary>
	private void OnTwitterPostiOSSuccess (bool success)
	{
		
		Debug.Log ("## message is sent: " + success);
		
		cleanTwitterEvents ();
		
		if (success) {
			GoogleAnalyticsPebbleUniverse.TwitterState (_twitterGoogleState, Application.loadedLevelName, "Post/Success");
		} else {
			OnTwitterPostFailed ("ios failed");
		}
		
	}
	
	/// <summary>
	/// Request finished: records analytics and shows the Twitter success alert; the result object
	/// is not inspected.
	/// </summary>
	private void OnTwitterPostAndroidSuccess (object result)
	{
		
		Debug.Log ("## message is sent");
		
		cleanTwitterEvents ();
		
		GoogleAnalyticsPebbleUniverse.TwitterState (_twitterGoogleState, Application.loadedLevelName, "Post/Success");
		
		EtceteraAndroid.showAlert (Localization.GetLocalizedPhrase ("TWITTER_POST_SUCCESS_TITLE"), Localization.GetLocalizedPhrase ("TWITTER_POST_SUCCESS_BODY"), Localization.GetLocalizedPhrase ("TWITTER_POST_SUCCESS_BUTTON"));
		
	}
	
	/// <summary>
	/// Detaches all four Twitter handlers so the next step or call starts without any attached.
	/// </summary>
	private void cleanTwitterEvents ()
	{
		TwitterManager.loginSucceededEvent -= OnTwitterLoginSuccess;
		TwitterManager.loginFailedEvent -= OnTwitterLoginFailed;
		TwitterManager.requestDidFinishEvent -= OnTwitterPostAndroidSuccess;
		TwitterManager.requestDidFailEvent -= OnTwitterPostFailed;
	}

	
}
