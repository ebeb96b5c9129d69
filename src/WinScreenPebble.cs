/*
 * Records in PlayerPrefs which pebble kinds are unlocked, and shows a win-screen pebble only if
 * its kind is unlocked. EnableWinPebble maps a name to a kind and sets that kind's flag. OnEnable
 * destroys the object when its flag is missing; otherwise it shows the pebble and plays the Win
 * animation once the current animation finishes.
 */
using System;
using UnityEngine;

/// <summary>
/// Win screen pebble.
/// </summary>
public class WinScreenPebble : MonoBehaviour {
	public PebbleTypeKey pebbleType;
	private const string KeyId = "WinScreenPebbleUnlocked_";
	private PackedSprite packedSprite;

	public enum PebbleTypeKey {
		Normal,
		Big, 
		Splitter,
		Sniper,
		Grenade
	};
	
	public static void EnableWinPebble(string name)
	{
		PebbleTypeKey key = PebbleTypeKey.Normal;
		var lowerName = name.ToLower();
		// The checks run in order, so a name containing both big and sniper counts as Big; cluster
		// maps to Grenade, and any unmatched name stays Normal.
		if(lowerName.Contains("big"))
		{
			key = PebbleTypeKey.Big;
		}
		else if(lowerName.Contains("cluster"))
		{
			key = PebbleTypeKey.Grenade;
		}
		else if(lowerName.Contains("sniper"))
		{
			key = PebbleTypeKey.Sniper;
		}
		else if(lowerName.Contains("splitter"))
		{
			key = PebbleTypeKey.Splitter;
		}
		

		// The key is the prefix plus the enum name, for example WinScreenPebbleUnlocked_Sniper.
		PlayerPrefs.SetInt(KeyId + key.ToString(), 1);

	}
	
	void OnEnable ()
	{
		if(PlayerPrefs.GetInt(KeyId+pebbleType.ToString(), 0) == 0 )
		{
			Destroy( gameObject );
		}
		else
		{
			packedSprite = GetComponent<PackedSprite>();
			packedSprite.Hide(false);
			packedSprite.SetAnimCompleteDelegate(onAnimationComplete);
		}
	}

	private void onAnimationComplete(SpriteBase anim)
	{
		packedSprite = GetComponent<PackedSprite>();
		// The callback is cleared before Win starts, so the end of Win does not call this method
		// again.
		packedSprite.SetAnimCompleteDelegate(null);
		packedSprite.DoAnim("Win");
	}
}
