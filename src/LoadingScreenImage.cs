/*
 * Shows only one of the two loading images, depending on the "UNLOCKED_FREEMIUM_DONATE"
 * PlayerPrefs flag.
 */
using UnityEngine;

public class LoadingScreenImage : MonoBehaviour
{
	public enum LoadingIconType
	{
		NORMAL,
		DONATE
	}
	public LoadingIconType imageType;

	private void Awake()
	{
		if (this.imageType == LoadingIconType.DONATE)
		{
			// A missing key reads as 0, so the donate image stays hidden and the normal one shows.
			if (PlayerPrefs.GetInt("UNLOCKED_FREEMIUM_DONATE") != 1)
			{
				gameObject.renderer.enabled = false;
			}
		}
		else if (this.imageType == LoadingIconType.NORMAL && PlayerPrefs.GetInt("UNLOCKED_FREEMIUM_DONATE") == 1)
		{
			gameObject.renderer.enabled = false;
		}
	}
}
