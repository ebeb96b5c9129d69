/*
 * Pushes non-pebble rigidbodies in its trigger away from the fan, with strength set by power type
 * and world size. It also loops an optional sound.
 */
using UnityEngine;

public class Fan : MonoBehaviour
{
	[HideInInspector]
	public FanPower powerType;
	
	public enum FanPower
	{
		Weak,
		Medium,
		Strong
	}
	
	float power;
	
	public AudioClip loopSound;

	// Use this for initialization
	void Start ()
	{
		float scale = 1f;
		
		switch(CameraBounds.CurrentWorldSize)
		{
		case CameraBounds.WorldSize.Small:
			scale = 0.6f;
			break;
		case CameraBounds.WorldSize.Medium:
			scale = 0.8f;
			break;
		}
		
		switch(powerType)
		{
			case FanPower.Weak:
				power = .25f;
				break;
			case FanPower.Medium:
				power = .35f;
				break;
			case FanPower.Strong:
				power = .6f;
				break;
		}
		
		// Example: Strong in a Small world gives 0.6 × 0.6 = 0.36, while a Big world keeps scale
		// 1.
		power *= scale;
		
		if(audio != null && loopSound != null)
		{
			audio.clip = loopSound;
			audio.loop = true;
			audio.Play();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.GetComponent<Pebble>())
		{
			return;
		}
		
		float dist = Vector3.Distance(transform.position, other.transform.position);
		
		// Force grows with the square of distance because dir is not normalised: at 5 units with
		// power 0.36 it is 5 × 1.8 = 9.
		float power = dist * this.power;
		
		Vector3 dir = other.transform.position - transform.position;
		
		if(other.attachedRigidbody != null)
		{
			other.attachedRigidbody.AddForce(dir * power);
		}
	}
}
