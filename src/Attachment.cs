/*
 * Makes a sprite part that sits on a monster until it is blown off and becomes a flying
 * Projectile. Start records the part's starting parent, pose, trigger flag and layer, and Restart
 * puts all of these back, so Start must have run before Restart is called. A projectile that
 * touches the part calls HitByProjectile, which blows it off and tells onHit subscribers. A part
 * is not hit again while it already carries a Projectile component. noHitBodies names the objects
 * the part ignores and is passed on to the projectile it becomes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody), typeof(Collider), typeof(PackedSprite))]
public class Attachment : MonoBehaviour
{
	public AttachmentType type = AttachmentType.Normal;
	
	public float blowOffPower = 60f;
	public float blowOffSpin = 0f;
	
	private float blowOffPowerModifier = 1f;
	
	public AudioClip hitGroundSound;
	public AudioClip breakOffSound;
	
	public int chain;
	public List<GameObject> noHitBodies = new List<GameObject>();
	
	public TemplateDelegate<Attachment> onHit;
	
	public MonsterAttachmentType monsterAttachmentType;
	
	private Transform _transform;
	private Transform _initialParent;
	private Vector3 _initialPosition;
	private Vector3 _initialUp;
	private Quaternion _initialRotation;
	private bool _initialIsTrigger;
	private int _initialLayer;

	/// <summary>
	/// Smaller worlds scale the launch force down: 0.5 for Small, 0.7 for Medium, and 1 for any
	/// other size.
	/// </summary>
	void Start()
	{
		switch(CameraBounds.CurrentWorldSize)
		{
			case CameraBounds.WorldSize.Small:
				blowOffPowerModifier = 0.5f;
				break;
			case CameraBounds.WorldSize.Medium:
				blowOffPowerModifier = 0.7f;
				break;
		}
		if(gameObject.GetComponent<Rigidbody>() == null)
		{
			gameObject.AddComponent<Rigidbody>();
		}
		// The part can only move in the XY plane and only spin around Z.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		_transform = transform;
		_initialParent = _transform.parent;
		_initialPosition = _transform.localPosition;
		_initialRotation = _transform.localRotation;
		_initialIsTrigger = collider.isTrigger;
		_initialUp = _transform.up;
		_initialLayer = gameObject.layer;
		Initialize();
	}
	
	/// <summary>
	/// Puts the part back into its attached state: kinematic, at rest, solid, with an empty ignore
	/// list. Velocity is cleared only while the body is still dynamic.
	/// </summary>
	private void Initialize()
	{
		noHitBodies.Clear();
		if(!rigidbody.isKinematic)
			rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		collider.isTrigger = false;
	}
	
	/// <summary>
	/// Initialize runs first, so the saved trigger flag set below replaces its isTrigger = false.
	/// The ignore list stays empty until AttachmentHandler.SetupCollisionSafety fills it again.
	/// </summary>
	public void Restart()
	{
		gameObject.layer = _initialLayer;
		Initialize();
		
		_transform.parent = _initialParent;
		_transform.localPosition = _initialPosition;
		_transform.localRotation = _initialRotation;
		_transform.up = _initialUp;
		collider.isTrigger = _initialIsTrigger;
		
		enabled = true;
		collider.enabled = true;
		Projectile pro = GetComponent<Projectile>();
		if(pro != null) Destroy(pro);
	}
		
	/// <summary>
	/// Launches the part along its current up direction.
	/// </summary>
	public virtual Projectile BlowOff(System.Type type)
	{
		return BlowOff(_transform.up, type);		
	}
	
	/// <summary>
	/// Detaches the part, adds a projectile component of the given type, and throws it. For
	/// example, a unit force with blowOffPower 60 in a Small world gives a velocity change of 60 ×
	/// 0.5 = 30.
	/// </summary>
	public virtual Projectile BlowOff(Vector3 force, System.Type type)
	{
		rigidbody.isKinematic = false;
		// From here on the part is on layer 11; Restart sets the saved layer again.
		gameObject.layer = 11;
		
		// Detach immediately
		Vector3 oldPosition = _transform.position;
		_transform.parent = null;
		_transform.position = oldPosition;
		
		if(breakOffSound != null)
			SoundEffectPlayer.Instance.PlayWithCooldown(0.020f, breakOffSound, SoundEffectChannels.AttachmentBlowOff);
		
		// The type must derive from Projectile, or p is null and the next line fails.
		Projectile p = gameObject.AddComponent(type) as Projectile;
		p.onBreakSounds.Add(hitGroundSound);
		p.OnAttack();
		
		collider.isTrigger = true;
		
		if(force != Vector3.zero)
		{
			rigidbody.AddForce(force * blowOffPower * blowOffPowerModifier, ForceMode.VelocityChange);
			
			// The spin goes one way or the other at random. The projectile only turns to face its
			// flight when there is no spin, and only when a force was given.
			int direction = UnityEngine.Random.Range(0, 2);
			Vector3 spinDirection = direction == 0 ? Vector3.forward : Vector3.back;
			
			rigidbody.AddTorque(spinDirection * blowOffSpin, ForceMode.VelocityChange);
			
			p.orientToDirection = blowOffSpin == 0f;
		}
		// The projectile gets this same list object, not a copy, so objects added to either are
		// seen by both.
		p.NoHitObjects = noHitBodies;
		
		return p;
	}
	
	public void AttachDelegate(TemplateDelegate<Attachment> attachmentDelegate)
	{
		onHit += attachmentDelegate;
	}
	
	/// <summary>
	/// Reacts only while the part has no Projectile, that is, before it has been blown off. It
	/// launches along its local x,y offset from its parent. The new projectile's chain is one more
	/// than the chain of the one that hit it, for example 2 gives 3. The score uses the incoming
	/// chain.
	/// </summary>
	public void HitByProjectile(Projectile projectile)
	{
		Projectile p = GetComponent<Projectile>();
		if(p == null)
		{
			noHitBodies.Add(projectile.gameObject);
			Vector3 direction = new Vector3(_transform.localPosition.x, _transform.localPosition.y, 0f);
			direction.Normalize();
			Projectile newProjectile = BlowOff(direction, typeof(Projectile));
			newProjectile.chain = projectile.chain + 1;

			if(onHit != null)
				onHit(this);
			
			ScoreManager.Instance.AddScore(_transform.position, ScoreManager.PointType.AttachmentHit, projectile.chain);
		}		
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Eye parts never react to collisions here.
		if(type == AttachmentType.Eye) return;
		
		if(noHitBodies != null && noHitBodies.Contains(collision.gameObject)) return;
		
		Projectile projectile = collision.gameObject.GetComponent<Projectile>();
		if(projectile != null)
		{
			HitByProjectile(projectile);
		}
	}
}
