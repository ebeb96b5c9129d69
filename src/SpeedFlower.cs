using UnityEngine;

/// <summary>
/// Speeds up a pebble that passes through it, along the way it is going.
/// </summary>
public class SpeedFlower : MonoBehaviour
{
	public float boostPower = 30f;
	
	public AudioClip boostSound;
	
	private bool audioEnabled = true;
	
	public void SetAudioEnabled(bool enabled)
	{
		audioEnabled = enabled;
	}
	
	void OnTriggerEnter(Collider other)
	{
		Pebble pebble = other.GetComponent<Pebble>();
		if(pebble == null)
			return;
		
		pebble.rigidbody.AddForce(pebble.rigidbody.velocity.normalized * boostPower, ForceMode.VelocityChange);
		
		if(audioEnabled && boostSound != null)
			SoundEffectPlayer.Instance.PlayWithCooldown(0.1f, boostSound, SoundEffectChannels.SpeedFlowerBoostSound);
	}
}
