/*
 * Runs a geyser that waits startDelay, then alternates between active for interval seconds and
 * idle for coolDown seconds. It shows the sprite's On and Off animations and fades a looping
 * sound. While active it launches pebbles along its up axis. A pebble that entered while idle is
 * remembered and launched on the first trigger-stay call once active.
 */
using UnityEngine;
using System.Collections;

public class GejserWater : MonoBehaviour {
	
	public PowerType powerType;
	
	public float startDelay = 5f;
	public float interval = 3f;
	public float coolDown = 1f;
	
	protected bool isActive = false;
	
	protected PackedSprite sprite;
	
	protected Pebble currentPebble = null;
	
	public AudioClip ventSound;
	
	float audioVolume = 0f;
	
	bool soundEnabled = true;
	
	public enum PowerType
	{
		Weak,
		Moderate,
		Strong
	}
	
	protected float power
	{
		get
		{
			switch(powerType)
			{
			case PowerType.Weak:
					return 50f;
			case PowerType.Moderate:
					return 80f;
			case PowerType.Strong:
					return 100f;
			}
			
			return 0f;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		initialize();
	}
	
	/// <summary>
	/// Moves the volume one unit per second toward the target, snapping to 0 below 0.2 or to 1
	/// above 0.8. It restarts itself by name each frame so StopCoroutine("fadeSound") can cancel
	/// it. From silence it reaches 1 after about 0.8 seconds.
	/// </summary>
	IEnumerator fadeSound(float to)
	{
		if(to > 0f)
		{
			audioVolume += 1f * Time.deltaTime;
		}
		else
		{
			audioVolume -= 1f * Time.deltaTime;
		}
		
		if(audioVolume < .2f && to == 0f)
		{
			audioVolume = 0f;
		}
		
		if(audioVolume > .8f && to == 1f)
		{
			audioVolume = 1f;
		}
		
		audio.volume = audioVolume;
		
		if(audioVolume == 0f || audioVolume == 1f)
		{
			yield break;
		}
		
		yield return null;
		
		StartCoroutine("fadeSound", to);
	}
	
	protected void initialize()
	{
		sprite = GetComponent<PackedSprite>();
		
		ReStart();
		
		audio.volume = audioVolume;
		
		audio.loop = true;
		
		audio.Play();
	}
	
	public void ReStart()
	{
		sprite.Hide(true);
		
		// Cancels any pending cycle or fade so a restart begins again from startDelay.
		StopAllCoroutines();
		
		isActive = false;
		
		currentPebble = null;
		
		StartCoroutine(InitialGejser());
	}
	
	public void SetSoundEnabled(bool enabled)
	{
		soundEnabled = enabled;
		
		if(!enabled)
		{
			StopCoroutine("fadeSound");
			
			audio.volume = 0f;
		}
	}
	
	IEnumerator InitialGejser()
	{
		yield return new WaitForSeconds(startDelay);
		
		StartCoroutine(EnableGejser());
	}
	
	IEnumerator EnableGejser()
	{
		isActive = true;
		
		sprite.Hide(false);
		sprite.PlayAnim("On");

		if(audio != null && soundEnabled)
		{
			StopCoroutine("fadeSound");
			StartCoroutine("fadeSound", 1f);
		}
		
		// With an interval of zero or less, the geyser stays active for good after its first
		// activation.
		if(interval > 0f)
		{
			yield return new WaitForSeconds(interval);
			
			isActive = false;
			
			sprite.PlayAnim("Off");
			
			if(audio != null && soundEnabled)
			{
				StopCoroutine("fadeSound");
				StartCoroutine("fadeSound", 0f);
			}
			
			yield return new WaitForSeconds(coolDown);
			
			StartCoroutine(EnableGejser());
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		Pebble t = other.gameObject.GetComponent<Pebble>();
		
		if(t != null && t.rigidbody != null && isActive)
		{
			// VelocityChange adds power units per second along this object's up axis, whatever the
			// pebble's mass.
			t.rigidbody.AddForce(transform.up * power, ForceMode.VelocityChange);
		}
		else if(t != null && t.rigidbody != null)
		{
			//gejser is not active
			currentPebble = t;
		}
		
	}
	
	void OnTriggerExit(Collider other)
	{
		Pebble t = other.gameObject.GetComponent<Pebble>();
		
		if(t != null && t.rigidbody != null)
		{
			currentPebble = null;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(currentPebble && isActive)
		{
			currentPebble.rigidbody.AddForce(transform.up * power, ForceMode.VelocityChange);
			// Clearing the stored pebble makes each stored entry launch only once.
			currentPebble = null;
		}
	}
}
