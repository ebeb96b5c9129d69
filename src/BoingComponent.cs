/*
 * Gives a bouncy pad effect: a collision launches the other rigidbody along this object's up axis
 * and squashes this object's scale, and FixedUpdate eases the scale back.
 */
using UnityEngine;

public class BoingComponent : MonoBehaviour {

	Vector3 defaultScale = Vector3.zero;
	
	Vector3 currentVelocity = Vector3.zero;
	
	[HideInInspector]
	public float boingPower = 100f;
	
	public AudioClip boingSound;
	
	void Awake()
	{
		defaultScale = transform.localScale;
	}

	void FixedUpdate () {
		
		transform.localScale = Vector3.SmoothDamp(transform.localScale, defaultScale, ref currentVelocity, .1f);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		OnCollided(collision.rigidbody);
	}
	
	public void OnCollided(Rigidbody otherRigidBody)
	{
		// Adds 0.1 along the world up vector to the resting scale, so an upright pad goes from
		// (1,1,1) to (1,1.1,1). Zeroing the velocity starts the ease-back fresh.
		transform.localScale = defaultScale + transform.up * .1f;
		currentVelocity = Vector3.zero;
		
		// VelocityChange adds boingPower units per second whatever the other body's mass.
		otherRigidBody.AddForce(transform.up * boingPower, ForceMode.VelocityChange);
		
		if(boingSound != null)
		{
			SoundEffectPlayer.Instance.PlayWithCooldown(0.1f, boingSound, SoundEffectChannels.BoingSound);
		}
	}
}
