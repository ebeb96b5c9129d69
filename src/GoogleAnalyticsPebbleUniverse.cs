/*
 * Static wrappers that turn game and menu events into analytics page views with slash-separated
 * paths. Each named method builds a path and passes it to LogPageView, which prefixes it through
 * FormatPageString and sends it only when Google.analytics is available. LogEvent sends a
 * categorized event with the same prefix.
 */
using UnityEngine;

///<summary>
/// Helper class to setup Google Analytics events for Pebble Universe.
/// </summary>
public static class GoogleAnalyticsPebbleUniverse
{
	private static string FormatPageString( string pString )
	{
		// Prefixes edition, platform and language, so with ForceFullVersion off, Boot becomes
		// Free/<platform>/<language>/Boot and the same event from different builds stays
		// separable.
		return (Settings.ForceFullVersion ? "Full" : "Free") + "/" + Application.platform + "/" + Localization.CurrentLanguage + "/" + pString;
	}

	private static void LogPageView( string pPage )
	{
		// When Google.analytics evaluates false, the page view is dropped here and nothing is
		// retried.
		if( Google.analytics )
		{
			Google.analytics.logPageView( FormatPageString(pPage) );
		}
	}

	public static void LogEvent( string pPage, string pCategory, string pAction, string pLabel, int pScore )
	{
		if( Google.analytics )
		{
			Google.analytics.logEvent( FormatPageString(pPage), pCategory, pAction, pLabel, pScore );
		}
	}

	public static void Boot()
	{
		LogPageView( "Boot" );
	}
	
	public static void JailBroken()
	{
		LogPageView( "JailBroken" );
	}
	
	public static void LevelStart( string pLevelName )
	{
		LogPageView( "Play/" + pLevelName + "/Start" );
	}

	public static void LevelRetry( string pLevelName, int pRetries )
	{
		// LevelRetry("Forest_2", 3) logs Play/Forest_2/Retry/3 under the prefix, so each retry
		// count gets its own path.
		LogPageView( "Play/" + pLevelName + "/Retry/" + pRetries );
	}
	
	public static void LevelWin( string pLevelName )
	{
		LogPageView( "Play/" + pLevelName + "/Win" );
	}

	public static void LevelLoose( string pLevelName )
	{
		LogPageView( "Play/" + pLevelName + "/Loose" );
	}

	public static void Gift()
	{
		LogPageView( "Menu/Gift" );
	}

	public static void GameCenterStart()
	{
		LogPageView( "Menu/GameCenter/Start" );
	}

	public static void GameCenterSuccess()
	{
		LogPageView( "Menu/GameCenter/Success" );
	}

	public static void GameCenterError( string pState )
	{
		LogPageView( "Menu/GameCenter/Error/" + pState );
	}

	public static void Rate()
	{
		LogPageView( "Menu/Rate" );
	}

	/// <summary>
	/// Store events nest under Menu/&lt;group&gt;, and the Error and Restore segments in the
	/// helpers below mark failed and restored outcomes.
	/// </summary>
	public static void StoreUnlock(string pGroup, string pState)
	{
		LogPageView( "Menu/" + pGroup + "/" + pState );
	}

	public static void StoreUnlockError(string pGroup, string pState)
	{
		LogPageView( "Menu/" + pGroup + "/Error/" + pState );
	}

	public static void StoreUnlockRestoreSuccess(string pGroup)
	{
		LogPageView( "Menu/" + pGroup + "/Restore/Success" );
	}

	public static void StoreUnlockRestoreError(string pGroup)
	{
		LogPageView( "Menu/" + pGroup + "/Restore/Error" );
	}

	public static void ResetApplication()
	{
		LogPageView( "Menu/ResetApplication" );
	}

	public static void SelectLanguage( string pLanguage )
	{
		LogPageView( "Menu/Language/" + pLanguage );
	}

	public static void ShowVideo( string pVideo )
	{
		LogPageView( "Menu/Video/" + pVideo );
	}

	public static void FindTicket( int pTicketId )
	{
		// TicketVO.UnlockTicket calls this on every unlock, including repeat unlocks of a ticket
		// that is already unlocked.
		LogPageView( "Play/TicketPickup/" + pTicketId );
	}

	public static void FacebookState( string pSection, string pState )
	{
		// Unlike the Menu and Play helpers, the caller's section string becomes the path root.
		LogPageView( pSection + "/Facebook/" + pState );
	}

	public static void TwitterState( string pSection, string pLevelName, string pState )
	{
		LogPageView( pSection + "/" + pLevelName + "/Twitter/" + pState );
	}

	public static void Buy( string pSection, string pState )
	{
		LogPageView( "Menu/" + pSection + "/Buy/" + pState );
	}
}
