/*
 * Runs the startup scene, which prepares saved preferences and global services and then moves on
 * to the main menu. Awake may wipe PlayerPrefs and caps the frame rate at 60. Start records the
 * release number, decides the edition, picks a language on the first run, starts services and
 * places the resolution-dependent elements. Update loads the main menu once splashTime has passed,
 * or after a click that came later than clickDelayTime.
 */
using UnityEngine;
using System;

/// <summary>
/// Splash.
/// </summary>
public class Splash : MonoBehaviour 
{
    public float clickDelayTime = 1.0f;
    public float splashTime = 4.0f;
    
    private bool hasClicked = false;
    private bool lockGame = false;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
    {
		if (Settings.ForceFreshStart) 
		{		
			PlayerPrefs.DeleteAll ();
			Debug.Log ("Force Reset PlayerPrefs");
		}
		Application.targetFrameRate = 60;
        
    }

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start () 
	{
		string langKey = "DEFAULT_LANGUAGE";
		string existingLanguage = PlayerPrefs.GetString(langKey);
		// A stored language means the game has run before, since this method stores one on the
		// first run.
		bool alreadyHasLanguage = existingLanguage.Length > 0;

		int releaseVersion = PlayerPrefs.GetInt ("VERSION_RELEASE");
		if (releaseVersion != PublishVersion.releaseVersion) 
		{
			PlayerPrefs.SetInt ("VERSION_RELEASE", PublishVersion.releaseVersion);
		}

		//Setting publish type
		string appTypeKey = "APP_TYPE";
		string existingAppType = PlayerPrefs.GetString(appTypeKey);
		
		if( Settings.ForceFullVersion ) 
		{
			existingAppType = "GAME";
		}
		
		switch(existingAppType)
		{
			case "GAME":
				PublishVersion.appType = PublishVersion.VERSION.GAME;
				break;
			case "FREE":
				PublishVersion.appType = PublishVersion.VERSION.FREE;
				break;
			default:
				// With no stored edition, a device that has run before becomes the full GAME
				// edition and a fresh install becomes FREE.
				if(alreadyHasLanguage)
				{
					PlayerPrefs.SetString(appTypeKey, PublishVersion.VERSION.GAME.ToString());
					PublishVersion.appType = PublishVersion.VERSION.GAME;
				}	else {
					PlayerPrefs.SetString(appTypeKey, PublishVersion.VERSION.FREE.ToString());
					PublishVersion.appType = PublishVersion.VERSION.FREE;
				}
				
				break;
		}
		if(!alreadyHasLanguage)
		{
			
			string lang = string.Empty;
			string language = "en";
			
			// Both the enum name and the two-letter code are matched. Some stored codes differ
			// from the matched ones, for example danish becomes dk and swedish becomes se, and any
			// other language falls back to en.
			lang = Application.systemLanguage.ToString().ToLower();
			switch(lang)
			{
				case "german":
				case "de":
				language = "de";
				break;
				case "danish":
				case "da":
				language = "dk";
				break;
				case "finnish":
				case "fi":
				language = "fi";
				break;
				case "norwegian":
				case "nb":
				language = "no";
				break;
				case "swedish":
				case "sv":
				language = "se";
				break;
			}
			
			PlayerPrefs.SetString(langKey, language);
		}
		GameAPI.Instance.Init();
		
		GoogleAnalyticsPebbleUniverse.Boot();
		
		foreach(EZPlacementResolutionFixer p in GameObject.FindObjectsOfType(typeof(EZPlacementResolutionFixer)))
		{
			p.Place();
		}
		
	}
	
	public void OnClick()
	{
		// Clicks during the first clickDelayTime seconds are ignored, so an early tap cannot skip
		// the splash.
		if(Time.timeSinceLevelLoad > clickDelayTime)
		{
			hasClicked = true;
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () 
	{
		if(Time.timeSinceLevelLoad > this.splashTime || hasClicked)
		{
			// The isLoadingLevel check keeps the load from being requested again on each frame
			// while it is under way.
			if(!lockGame && !Application.isLoadingLevel) 
			{
				Application.LoadLevel( SceneHelper.GetCorrectScene("MainMenu") );
			}

		}
	}
}
