/*
 * Moves a monster eye's pupil and sets its eyelid frame. With no target, the pupil glances to a
 * random side every 1–3 seconds. When any pebble in the Level starts, that pebble becomes the
 * target: the eyelid opens and the pupil follows it, staying within eyeRadius. Eyelid states and
 * life levels are sprite frame indices, not separate animations. Die fixes the eye in its final
 * frame, and Update then stops changing it. Restart puts back the pose saved in Start, so Start
 * must have run before Restart is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MonsterEye : MonoBehaviour
{
	public GameObject pupile;
	public GameObject eyelid;
	[HideInInspector]
	public GameObject target;

	private float eyeRadius;
	private float shiftyCounter;
	
	private float IsLookingCooldown;
	private bool IsLooking = false;
	private bool IsExtraAnimation = false;
	
	public float smooth = 3f;
	private float smoothAtPebble = 3f;
	private float smoothAtRandom = 6f;

	private Vector3 distanceToTarget;
	private Vector3 _initialPosition;

	private int eyeState = 0;
	private int eyeStateShifty = 0;
	private int eyeStateOpen = 1;
	private int eyeStateAngry = 2;
	private int eyeStateHappy = 3;
	private int eyeStateDead = 4;	

	PackedSprite pupileSprite;
	PackedSprite eyelidSprite;
	PackedSprite sprite;
	
	Transform _transform;
	private Transform _initialParent;
	private Quaternion _initialRotation;
	
	void Start()
	{	
		eyelidSprite = eyelid.GetComponent<PackedSprite>();
		pupileSprite = pupile.GetComponent<PackedSprite>();
		sprite = GetComponent<PackedSprite>();
		
		// The radius is a quarter of the sprite height, scaled by x. For example, a height of 2 at
		// scale 1 gives 0.5.
		eyeRadius = (sprite.height * 0.5f) * transform.localScale.x * 0.5f;

		SetupCallbacks();
		SetEyelidState(eyeStateShifty);
		
		_transform = transform;
		_initialParent = _transform.parent;
		_initialPosition = _transform.localPosition;
		_initialRotation = _transform.localRotation;
	}
	
	public void Restart()
	{
		if(!rigidbody.isKinematic)
			rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		SetEyelidState(eyeStateShifty);
		
		_transform.parent = _initialParent;
		_transform.localPosition = _initialPosition;
		_transform.localRotation = _initialRotation;
		
		target = null;
		this.updateLife(0);
		eyelid.renderer.enabled = true;
		pupileSprite.SetCurFrame(0);
		
		Projectile pro = GetComponent<Projectile>();
		if(pro != null) Destroy(pro);
	}
	
	/// <summary>
	/// Listens to every pebble in the first Level found. If there is no Level, the eye never gets a
	/// target from pebbles.
	/// </summary>
	void SetupCallbacks()
	{
		Level world = FindObjectOfType(typeof(Level)) as Level;
		if(world != null)
		{
			List<Pebble> pebbles = world.pebbles;
			
			foreach(Pebble pebble in pebbles)
			{
				pebble.InitializeCallbacks(OnPebbleStarted);
			}
		}
	}
	
	/// <summary>
	/// Only the first pebble is taken while the eye is looking. The 2 second cooldown later holds
	/// the eyelid open after the target is lost.
	/// </summary>
	void OnPebbleStarted(Pebble pebble)
	{
		if(!IsLooking)
		{
			IsLookingCooldown = 2f;
			IsLooking = true;
			target = pebble.gameObject;
		}
	}
	
	public void StartExtraAnimation(bool isHappy)
	{
		SetEyelidState(isHappy ? eyeStateHappy : eyeStateAngry);
		IsExtraAnimation = true;
	}
	
	public void StopExtraAnimation()
	{
		IsExtraAnimation = false;
		if(!IsLooking)
		{
			SetEyelidState(eyeStateShifty);			
		}
	}
		
	void Update()
	{
		if(eyeState == eyeStateDead)
			return;
		
		Vector3 move = Vector3.zero;
		// The cooldown only counts down while there is no target, so the eyelid goes back to
		// shifty about 2 seconds after the target is lost.
		if(!target)
		{
			smooth = smoothAtRandom;
			IsLookingCooldown -= Time.deltaTime;
			IsLooking = false;
			shiftyCounter -= Time.deltaTime;
			if(shiftyCounter < 0f)
			{
				shiftyCounter = UnityEngine.Random.Range(1f, 3f);
				// The glance is a full radius to the left or right and a quarter radius up or
				// down.
				float range = UnityEngine.Random.Range(0, 2) == 0 ? eyeRadius : -eyeRadius;
				float range2 = UnityEngine.Random.Range(0, 2) == 0 ? eyeRadius * 0.25f : -eyeRadius * 0.25f;
				distanceToTarget = new Vector3(range, range2, 0f);
			}
		}
		else
		{
			shiftyCounter = 1f;
			smooth = smoothAtPebble;
			distanceToTarget = target.transform.position - _transform.position;
			distanceToTarget = Vector3.ClampMagnitude(distanceToTarget, eyeRadius);
		}

		move = _transform.position + distanceToTarget;
		// Moves the pupil part of the way to its goal each frame, by deltaTime × smooth. It keeps
		// the pupil's own z so it stays layered above the eye.
		move = Vector3.Lerp(pupile.transform.position, move, Time.deltaTime * smooth);
		pupile.transform.position = new Vector3(move.x, move.y, pupile.transform.position.z);
		
		if(target && eyeState != eyeStateOpen)
		{
			SetEyelidState(eyeStateOpen);
		}
		else if(!target && eyeState != eyeStateShifty && !IsExtraAnimation && IsLookingCooldown < 0f)
		{
			SetEyelidState(eyeStateShifty);			
		}
		else if(target && !target.renderer.isVisible)
		{
			target = null;
		}
	}
	
	/// <summary>
	/// state is the frame index of the "Animation" clip. It is held still on that frame.
	/// </summary>
	void SetEyelidState(int state)
	{
		eyeState = state;
		eyelidSprite.PlayAnim("Animation", eyeState);
		eyelidSprite.PauseAnim();
	}
	
	public void updateLife(int frame)
	{
		sprite.PlayAnim(0, frame);
		sprite.PauseAnim();
	}
	
	/// <summary>
	/// Shows eye frame 3 and opens the eyelid, then hides it. Setting eyeState to dead after
	/// SetEyelidState makes Update return early.
	/// </summary>
	public void Die()
	{
		updateLife(3);
		SetEyelidState(eyeStateOpen);
		eyeState = eyeStateDead;
		eyelid.renderer.enabled = false;
	}	
}
