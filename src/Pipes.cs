using UnityEngine;

/// <summary>
/// Pipes with their own looping sound, switched on and off like the fans' and geysers'.
/// </summary>
public class Pipes : MonoBehaviour
{
	public AudioClip loopSound;
	
	void Start()
	{
		if(audio != null && loopSound != null)
		{
			audio.clip = loopSound;
			audio.loop = true;
			audio.Play();
		}
	}
	
	public void SetSoundEnabled(bool enabled)
	{
		if(audio != null)
			audio.volume = enabled ? 1f : 0f;
	}
}
