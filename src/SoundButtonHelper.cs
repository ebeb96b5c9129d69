using UnityEngine;

/// <summary>
/// Sound button helper.
/// </summary>
public class SoundButtonHelper : MonoBehaviour {
	private static string SoundPrefsKey = "Volume_Setting";
	
	public GameObject buttonOn;
	public GameObject buttonOff;
	
	public static float CurrentVolume
	{
		get 
		{
			// The volume defaults to 1, so a fresh install starts with sound on.
			return PlayerPrefs.GetFloat(SoundPrefsKey, 1);
		}
		set
		{
			PlayerPrefs.SetFloat(SoundPrefsKey, value);
			AudioListener.volume = value;
		}
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		UpdateGraphics();
	}
	
	/// <summary>
	/// Sounds the on.
	/// </summary>
	public void SoundOn()
	{
		CurrentVolume = 1;
	}
	
	/// <summary>
	/// Sounds the off.
	/// </summary>
	public void SoundOff()
	{
		CurrentVolume = 0;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// The buttons are refreshed every frame, so a volume change made elsewhere shows up too.
		UpdateGraphics();
	}
	
	private void UpdateGraphics()
	{
		// Any volume of 0.9 or higher counts as on.
		bool sound = CurrentVolume >= 0.9f;
		this.buttonOn.SetActive(sound);
		this.buttonOff.SetActive(!sound);
	}
}
