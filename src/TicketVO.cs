/*
 * Static helpers that keep per-ticket unlock state, best pickup counts and best score in
 * PlayerPrefs under Tickets_<id>_<field> keys. The lock helpers treat id -1 as no ticket.
 */
using UnityEngine;

public class TicketVO
{
	public TicketVO()
	{
	
	}

	public static void UnlockTicket( int id )
	{
		if( id == -1 )
			return;
		
		PlayerPrefs.SetInt("Tickets_" + id + "_Unlocked", 1 );

		// Track unlocked ticket on Google Analytics
		GoogleAnalyticsPebbleUniverse.FindTicket(id);
	}

	public static void LockTicket( int id )
	{
		if( id == -1 )
			return;

		PlayerPrefs.SetInt("Tickets_" + id + "_Unlocked", 0 );
	}

	public static bool IsTicketUnlocked( int id )
	{
		if( id == -1 )
			return false;

		// Only a stored 1 counts as unlocked; a missing key reads as 0.
		return PlayerPrefs.GetInt("Tickets_" + id + "_Unlocked" ) == 1;
	}

	public static void UpdateScore( int id, int score, int numPicked, int numSpecialPicked )
	{
		// Each field keeps the larger of the stored and new values independently, so a stored
		// score of 40 with a new score of 25 stays 40.
		PlayerPrefs.SetInt("Tickets_" + id + "_NumPickedUp", Mathf.Max( NumPickedUp(id), numPicked )  );	
		PlayerPrefs.SetInt("Tickets_" + id + "_NumSpecialPickedUp", Mathf.Max( NumSpecialPickedUp(id), numSpecialPicked ) );
		PlayerPrefs.SetInt("Tickets_" + id + "_Score", Mathf.Max( Score(id), score )  );
	}
	
	public static int NumPickedUp( int id )
	{
		return PlayerPrefs.GetInt("Tickets_" + id + "_NumPickedUp", 0 );	
	}

	public static int NumSpecialPickedUp( int id )
	{
		return PlayerPrefs.GetInt("Tickets_" + id + "_NumSpecialPickedUp", 0 );
	}
		
	public static int Score( int id )
	{
		return PlayerPrefs.GetInt("Tickets_" + id + "_Score", 0 );
	}

	public static int ScoreTotal()
	{
		// Sums only ticket ids 1 through 6; ids outside that range aren't counted.
		int totalScore = 0;
		totalScore += Score(1);
		totalScore += Score(2);
		totalScore += Score(3);
		totalScore += Score(4);
		totalScore += Score(5);
		totalScore += Score(6);

		return totalScore;
	}
}
