using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sound effects on channels, one AudioSource each, so sounds on different channels can
/// overlap. Created on first use and kept across scene loads.
/// </summary>
public class SoundEffectPlayer : MonoBehaviour
{
	private static SoundEffectPlayer _instance = null;
	
	private readonly Dictionary<SoundEffectChannels, AudioSource> channels = new Dictionary<SoundEffectChannels, AudioSource>();
	private readonly Dictionary<SoundEffectChannels, float> lastPlayed = new Dictionary<SoundEffectChannels, float>();
	
	public static SoundEffectPlayer Instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject inst = new GameObject("SOUND_EFFECT_PLAYER");
				_instance = inst.AddComponent<SoundEffectPlayer>();
				DontDestroyOnLoad(inst);
			}
			
			return _instance;
		}
	}
	
	private AudioSource GetChannel(SoundEffectChannels channel)
	{
		AudioSource source;
		if(!channels.TryGetValue(channel, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			channels[channel] = source;
		}
		return source;
	}
	
	/// <summary>
	/// A null clip, or a channel that played less than cooldown seconds ago, plays nothing. The time
	/// is real time, since sounds also play while the game is paused.
	/// </summary>
	public void PlayWithCooldown(float cooldown, AudioClip clip, SoundEffectChannels channel)
	{
		float last;
		if(clip == null || (lastPlayed.TryGetValue(channel, out last) && Time.realtimeSinceStartup - last < cooldown))
			return;
		
		lastPlayed[channel] = Time.realtimeSinceStartup;
		AudioSource source = GetChannel(channel);
		source.clip = clip;
		source.Play();
	}
	
	/// <summary>
	/// False silences a channel and true brings it back. The setting stays until it is changed.
	/// </summary>
	public void SetChannelAudible(SoundEffectChannels channel, bool audible)
	{
		GetChannel(channel).volume = audible ? 1f : 0f;
	}
}
