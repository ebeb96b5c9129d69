/*
 * Stores a monster's health and turns projectile hits into damage, eye frames, scoring and death.
 * Each hit lowers life, shows a damage level on the eyes, spawns hit particles and calls onHit.
 * When life reaches zero and someone listens to onKilled, kill runs. kill scores the monster,
 * throws or hides each attached part, and plays the burst animation. When that animation ends,
 * onBurstDone moves the body far off screen. Restart puts the body back under its starting parent
 * with full health.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Rigidbody), typeof(Collider))]
public class Body : MonoBehaviour
{
	Transform myTransform;

	[HideInInspector]
	public Monster monster;
	[HideInInspector]
	public float life = 5f;
	public float lifeMax = 1f;
	
	public TemplateDelegate<Body> onKilled;
	public TemplateDelegate<Body> onHit;

	private MonsterEye[] eyes;
	[HideInInspector]
	public MonsterType type;

	private bool killed;
	private string dieAnimation = "Burst";

	private Transform _initialParent;
	private Vector3 _initialLocalPosition = Vector3.zero;
	
	private PackedSprite _sprite;

	void Awake()
	{
		myTransform = transform;
		_initialParent = myTransform.parent;
		_sprite = GetComponent<PackedSprite>();
	}
	
	void Start () 
	{
		_initialLocalPosition = myTransform.localPosition;
		SetHealth();
	}
	
	/// <summary>
	/// Life starts at the maximum for each listed monster type. Any other type keeps its current
	/// values, which are 5 and 1 if nothing else set them.
	/// </summary>
	void SetHealth()
	{
		switch(type)
		{
			case MonsterType.Normal:
				life = lifeMax = 0.1f; break;
			case MonsterType.Prince:
				life = lifeMax = 0.5f; break;
			case MonsterType.King:
				life = lifeMax = 1.5f; break;
		}
	}
	
	public void Restart()
	{
		_sprite.PlayAnim("Idle");
		myTransform.parent = _initialParent;
		myTransform.localPosition = _initialLocalPosition;
		SetHealth();
		
		killed = false;
		collider.isTrigger = false;
		// Layer 12 is also the layer that kill treats as a live Normal attachment.
		gameObject.layer = 12;
	}
	
	public void AddEyes(MonsterEye[] attachedEyes)
	{
		eyes = attachedEyes;
	}
	
	/// <summary>
	/// Hits are ignored once the body is dead, and also when the projectile lists this body as an
	/// object it must not hit.
	/// </summary>
	void OnCollisionEnter(Collision collision) 
	{
		if(!killed)
		{
			Projectile projectile = collision.gameObject.GetComponent<Projectile>();
			
			if(projectile != null && collision.contacts.Length > 0)
			{			
				if(projectile.NoHitObjects.Contains(gameObject))
					return;
					
				ProjectileHit(projectile.damage, collision.contacts[0].point, projectile.chain);
			}
		}
	}
	
	/// <summary>
	/// Kills on any contact by setting life to 0. Like ProjectileHit, it kills only when onKilled
	/// has a subscriber.
	/// </summary>
	void EyeHit(Collision collision, ProjectileEye eye)
	{
		if(collision.contacts.Length > 0)
		{
			life = 0f;
			if(onHit != null)
				onHit(this);
			if(onKilled != null)
			{
				onKilled(this);
				killed = true;
				kill(collision.contacts[0].point, eye.chain);
			}
		}	
	}
	
	
	/// <summary>
	/// A Prince starts at 0.5 life. Damage of 0.2 leaves 0.3, so the eyes show level 1, the hit
	/// scores and the Prince stays alive. The killed flag is set before onKilled runs.
	/// </summary>
	public void ProjectileHit(float damage, Vector3 hitPoint, int chain)
	{
		life -= damage;
		updateLife();

		PebbleExplosion explosion = PrefabManager.Instance.ParticleMonsterHitPool.Aquire<PebbleExplosion>(hitPoint, Quaternion.Euler(0f,0f,UnityEngine.Random.Range(0,360)));
		explosion.RunExplosion();

		if(onHit != null)
			onHit(this);
		if(life <= 0f)
		{
			if(onKilled != null)
			{
				killed = true;
				onKilled(this);
				kill(hitPoint, chain);
			}
		}
		else
		{
			ScoreManager.Instance.AddScore(hitPoint, ScoreManager.PointType.ProjectileHit, chain);
		}
	}

	/// <summary>
	/// Maps how much life is missing to an eye frame from 0 to 3. Full life gives 100% → 10 → p 0 →
	/// frame 0. Half life gives 50% → p 5 → frame 2. Negative life, for example -100%, gives p 20,
	/// which is clamped to 10 → frame 3.
	/// </summary>
	void updateLife()
	{
		float percent = Mathf.Round((life / lifeMax) * 100);
		int p = (int)percent / 10;
		p = 10 - p;
		p = Mathf.Clamp(p, 0, 10);
		int lifeState = 0;
		switch(p)
		{
			case 0:
			case 1:
				lifeState = 0; break;
			case 2:
			case 3:
			case 4:
				lifeState = 1; break;
			case 5:
			case 6:
			case 7:
				lifeState = 2; break;
			case 8:
			case 9:
			case 10:
				lifeState = 3; break;
		}
		
		foreach(MonsterEye eye in eyes)
		{
			eye.updateLife(lifeState);
		}
	}
	
	/// <summary>
	/// Layer 31 and the trigger flag keep the dying body from blocking projectiles while it bursts.
	/// </summary>
	void kill(Vector3 collisionPoint, int chain)
	{		
		gameObject.layer = 31;
		collider.isTrigger = true;	

		ScoreManager.Instance.AddScore(collisionPoint, ScoreManager.GetPointByMonsterType(type), chain);
		
		foreach(Attachment attachment in monster.attachmentHandler.attachments)
		{
			// Parts that have already been blown off have no parent and are skipped.
			if(attachment.transform.parent == null) continue;
			
			Vector3 force = attachment.transform.position - attachment.transform.parent.position;
			force.Normalize();
			
			switch(attachment.type)
			{
				case AttachmentType.Mouth:
				case AttachmentType.PrinceCrown:
				case AttachmentType.Crown:
					// Mouths and crowns are not thrown. They are moved far away until Restart
					// brings them back.
					attachment.transform.position = Vector3.one * 1000f;
					break;
				case AttachmentType.Eye:
					MonsterEye eye = attachment.gameObject.GetComponent<MonsterEye>();
					if(eye != null)
					{
						eye.Die();
					}
					
					// Eyes fly away from the point of impact in the XY plane, not along their own
					// up direction.
					Vector3 eyeForce = attachment.transform.position - collisionPoint;
					eyeForce.z = 0f;
					eyeForce.Normalize();
            		ProjectileEye newProjectileEye = attachment.BlowOff(eyeForce, typeof(ProjectileEye)) as ProjectileEye;
					attachment.enabled = false;
					newProjectileEye.chain = chain + 1;
					break;
				case AttachmentType.Normal:
					// Normal parts on layer 12 are thrown. Normal parts on any other layer are
					// hidden far away.
					bool isActivePart = attachment.gameObject.layer == 12;
					if(isActivePart)
					{
						Projectile newProjectile = attachment.BlowOff(typeof(Projectile));
            			attachment.enabled = false;
            			newProjectile.chain = chain + 1;
					}
					else
					{
						attachment.transform.position = Vector3.one * 1000f;
					}
            		break;
			}
		}
		// _sprite is on this same GameObject, so this line also unparents the body. Restart
		// parents it again.
		_sprite.transform.parent = null;
		_sprite.SetAnimCompleteDelegate(onBurstDone);
		_sprite.PlayAnim(dieAnimation);
	}
	
	void onBurstDone(SpriteBase sprite)
	{
		_sprite.SetAnimCompleteDelegate(null);
		myTransform.position = new Vector3(10000f, 10000f, 10000f);
	}
}
