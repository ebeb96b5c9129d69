/*
 * Reports a video as watched for every world and ignores updates.
 */
using UnityEngine;

[System.Serializable]
public class GlobalVO
{
	public static bool WatchedVideo( string world ) { return true; }
	public static void SetWatchedVideo( string world, bool watched ) {}
}
