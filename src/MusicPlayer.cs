using UnityEngine;

/// <summary>
/// Plays one music track at a time. Created on first use and kept across scene loads.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
	private static MusicPlayer _instance = null;
	
	private AudioSource source;
	private float volume;
	// Volume gained per second while a fade-in runs; 0 when none runs.
	private float fadeSpeed;
	
	public static MusicPlayer Instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject inst = new GameObject("MUSIC_PLAYER");
				_instance = inst.AddComponent<MusicPlayer>();
				DontDestroyOnLoad(inst);
			}
			
			return _instance;
		}
	}
	
	void Awake()
	{
		source = gameObject.AddComponent<AudioSource>();
	}
	
	/// <summary>
	/// Starts the clip at volume 0 and raises it to full volume over fadeTime seconds (at once for
	/// 0), whatever the volume was before.
	/// </summary>
	public void FadeInMusic(AudioClip clip, float fadeTime, bool loop = true)
	{
		source.clip = clip;
		source.loop = loop;
		source.Play();
		
		if(fadeTime > 0f)
		{
			SetVolume(0f);
			fadeSpeed = 1f / fadeTime;
		}
		else
		{
			SetVolume(1f);
		}
	}
	
	void Update()
	{
		if(fadeSpeed > 0f)
		{
			volume = Mathf.Min(1f, volume + fadeSpeed * Time.deltaTime);
			source.volume = volume;
			if(volume >= 1f)
				fadeSpeed = 0f;
		}
	}
	
	/// <summary>
	/// The track keeps playing at volume 0.
	/// </summary>
	public void Silence()
	{
		SetVolume(0f);
	}
	
	/// <summary>
	/// Also stops a running fade-in.
	/// </summary>
	public void SetVolume(float volume)
	{
		fadeSpeed = 0f;
		this.volume = volume;
		source.volume = volume;
	}
}
