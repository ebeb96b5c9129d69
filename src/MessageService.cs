/*
 * Static switches that freeze or restore gameplay input and audio by searching the current scene
 * on every call. LossState turns buttons and sound off, and Play turns sound back on. Because each
 * call takes a fresh snapshot, objects created afterwards keep their own settings.
 */
using UnityEngine;
	
public static class MessageService
{
	public static void SetInGameButtonsEnabled(bool enabled)
	{
		// Clickable gameplay objects are found by the AttackClick tag, and their colliders are
		// switched on or off; tagged objects without a collider are skipped.
		GameObject[] colliders =  GameObject.FindGameObjectsWithTag("AttackClick");
		foreach (GameObject obj in colliders)
		{
			Collider colliderObj = obj.GetComponent<Collider>();
			if (colliderObj != null)
				colliderObj.enabled = enabled;
		}
	}
	
	public static void SetPebbleAttackEnabled(bool enabled)
	{
		// Sets the flag on every active PebbleWaitingToAttackState in the scene.
		foreach(PebbleWaitingToAttackState pebble in Object.FindObjectsOfType(typeof(PebbleWaitingToAttackState)) as PebbleWaitingToAttackState[])
		{
			pebble.attackEnabled = enabled;
		}
	}
	
	public static void SetInGameSoundEnabled(bool enabled)
	{
		foreach(PebbleRollingState state in Object.FindObjectsOfType(typeof(PebbleRollingState)) as PebbleRollingState[])
			state.audio.volume = enabled ? 1f : 0f;
		
		// Channel audibility goes through the shared SoundEffectPlayer rather than through
		// per-object sources.
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.MonsterLaugh, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.MonsterTalk, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.PebbleTalk, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.StartRolling, enabled);
		
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.PebbleCollision, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.StartRolling, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.Rolling, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.PebbleCollision_OtherPebble, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.ProjectileBreak, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.AttachmentBlowOff, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.Explosion, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.LaunchSound, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.DescendSound, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.BoingSound, enabled);
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.TaftSound, enabled);
		
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.SpeedFlowerBoostSound, enabled);
		
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.Pickup, enabled);
		
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.MonsterKilled, enabled);
		
		SoundEffectPlayer.Instance.SetChannelAudible(SoundEffectChannels.Explosion, enabled);
		
		// Objects that own their audio are switched through their own methods. FindObjectsOfType
		// returns only active objects, so inactive ones keep their previous state.
		foreach (SpeedFlower speedFlower in Object.FindObjectsOfType(typeof(SpeedFlower)) as SpeedFlower[])
			speedFlower.SetAudioEnabled(enabled);
		
		foreach (SpeedFlowerVariate speedFlower in Object.FindObjectsOfType(typeof(SpeedFlowerVariate)) as SpeedFlowerVariate[])
			speedFlower.SetAudioEnabled(enabled);
		
		foreach (GejserWater gejserWater in Object.FindObjectsOfType(typeof(GejserWater)) as GejserWater[])
		{
			gejserWater.SetSoundEnabled(enabled);
		}
		
		foreach (Pipes pipe in Object.FindObjectsOfType(typeof(Pipes)) as Pipes[])
		{
			pipe.SetSoundEnabled(enabled);
		}
		
		foreach (Fan fan in Object.FindObjectsOfType(typeof(Fan)) as Fan[])
			fan.audio.volume = enabled ? 1f : 0f;
			
		
	}
}
