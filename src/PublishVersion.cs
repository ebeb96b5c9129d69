/*
 * Holds the release number and the edition type that Splash sets at startup.
 */
using UnityEngine;

/// <summary>
/// Publish version.
/// </summary>
public class PublishVersion : MonoBehaviour {
	
	static public int releaseVersion = 1;
	
	public enum VERSION
	{
		GAME,
		FREE
	}

	
	public static VERSION appType;
	
	
}
