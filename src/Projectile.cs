using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Something that hits monsters: a pebble, a shard fired by a pebble or a part blown off a monster.
/// Body and Attachment read chain, damage and NoHitObjects when it hits them.
/// </summary>
public class Projectile : MonoBehaviour
{
	public int chain;
	public float damage = 1f;
	
	public bool orientToDirection;
	
	/// <summary>
	/// Objects it does not damage.
	/// </summary>
	public List<GameObject> NoHitObjects = new List<GameObject>();
	
	public List<AudioClip> onBreakSounds = new List<AudioClip>();
	
	private bool flying;
	
	/// <summary>
	/// Shows it and starts its flight.
	/// </summary>
	public void OnAttack()
	{
		flying = true;
		foreach(Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = true;
		}
	}
	
	public void OnRestart()
	{
		flying = false;
	}
	
	void Update()
	{
		// The sprite's up axis follows the flight direction.
		if(flying && orientToDirection && rigidbody.velocity != Vector3.zero)
		{
			transform.up = rigidbody.velocity.normalized;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		Hit(collision.gameObject);
	}
	
	/// <summary>
	/// A part blown off a monster is a trigger, so it reaches bodies and attached parts here: while in
	/// flight it damages the solid ones it is not told to spare, carrying its chain on.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(flying && !other.isTrigger && !NoHitObjects.Contains(other.gameObject))
		{
			Body body = other.GetComponent<Body>();
			if(body != null)
				body.ProjectileHit(damage, transform.position, chain);
			Attachment attachment = other.GetComponent<Attachment>();
			if(attachment != null && attachment.type != AttachmentType.Eye)
				attachment.HitByProjectile(this);
		}
		Hit(other.gameObject);
	}
	
	/// <summary>
	/// The first ground reached in flight ends the flight with one of the break sounds.
	/// </summary>
	private void Hit(GameObject other)
	{
		if(flying && other.layer == LayerMask.NameToLayer("GroundCollision"))
		{
			flying = false;
			SoundEffectPlayer.Instance.PlayWithCooldown(0.1f, onBreakSounds.GetRandom(), SoundEffectChannels.ProjectileBreak);
		}
	}
}
