/*
 * Holds a pebble idle until the player taps it. Awake creates a tap button once the main camera
 * exists and parks it far along x. Entering or resuming the state disables the pebble's collider,
 * moves the button onto it and fires OnWaitToTrigger. A press makes the pebble a dynamic,
 * gravity-driven body, fires OnStarted and switches to the rolling state. Leaving parks the button
 * and blocks presses until OnRestart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PebbleWaitingToAttackState : MonoBehaviour, IState {
	
	public List<AudioClip> startRollingSounds;
	
	public List<AudioClip> readyToAttackSounds;

	bool roundIsDone = false;

	Pebble pebble;
	
	PebbleDelegate OnStarted;
	PebbleDelegate OnWaitToTrigger;
	
	GameObject buttonHolder = null;
	
	[HideInInspector]
	public bool attackEnabled = true;
	
	string attackAnimation = "Attack";
	protected string idleAnimation = "Idle";
	
	protected int idleCounter = 0;
	protected int numOfIdleExtras = 3;
	
	protected PackedSprite sprite;
	
	void Awake()
	{
		sprite = GetComponent<PackedSprite>();
		pebble = GetComponent<Pebble>();
		
		StartCoroutine(InitializeAttackButton());
	}
	
	IEnumerator InitializeAttackButton()
	{
		while(Camera.main == null || Camera.main.name != "Camera Main")
			yield return null;
		
		buttonHolder = Instantiate(PrefabManager.Instance.ClickButton, Vector3.zero, Quaternion.identity) as GameObject;
		buttonHolder.transform.parent = this.gameObject.transform;
		buttonHolder.transform.position = Vector3.right * 1000f;
		
		UIButton button = buttonHolder.GetComponent<UIButton>();
		button.methodToInvoke = "OnButtonPressed";
		button.scriptWithMethodToInvoke = this;
		
		button.SetSize(30f, 30f);
	}
	
	public void InitializeCallbacks(PebbleDelegate onStarted)
	{
		// Handlers accumulate with +=, so registering twice calls the handler twice.
		OnStarted += onStarted;
	}
	
	public void InitializeCallbacksTrigger(PebbleDelegate onWaitTrigger)
	{
		OnWaitToTrigger += onWaitTrigger;
	}
	
	void updateIdleCounter()
	{
		idleCounter = Random.Range(5, 10);
	}
	
	void onAnimationComplete(SpriteBase anim)
	{
		idleCounter--;
		
		// Each completed animation lowers the counter. With a counter of 7 it plays Idle six more
		// times, then the extra "Idle 0" with a voice line, and picks a new counter from 5 to 9.
		if(numOfIdleExtras == 0 || idleCounter > 0)
		{
			sprite.PlayAnim(idleAnimation);
		}
		else
		{
			updateIdleCounter();
			sprite.PlayAnim(idleAnimation + " 0");
			
			SoundEffectPlayer.Instance.PlayWithCooldown(0.1f, 
				readyToAttackSounds.GetRandom(), SoundEffectChannels.PebbleTalk);
		}
	}
	
	public void OnEnter()
	{
		SetupState();
		
		sprite = GetComponent<PackedSprite>();
		sprite.SetAnimCompleteDelegate(onAnimationComplete);
		
		// On the first entry the counter is 0, so this call drops it below zero and plays the
		// extra idle at once.
		onAnimationComplete(null);
	}
	
	public void OnResume()
	{
		SetupState();
	}
	
	void SetupState()
	{
		collider.enabled = false;
		
		StartCoroutine(SetupFixButton());
		
		if(OnWaitToTrigger != null)
		{
			OnWaitToTrigger(pebble);
		}
	}
	
	IEnumerator SetupFixButton()
	{
		// Also waits for the button created in InitializeAttackButton, then centres it on the
		// pebble at z = -25.
		while(Camera.main == null || Camera.main.name != "Camera Main" || buttonHolder == null)
			yield return null;
		
		buttonHolder.transform.position = new Vector3(transform.position.x, transform.position.y, -5f * 5f);
	}
	
	public void OnRestart()
	{
		roundIsDone = false;
		attackEnabled = true;
	}
	
	public void OnButtonPressed()
	{
		// Presses are ignored while the in-game pause flag is "1" or after the round is done.
		if(PersistantGameData.Instance.IsValueSet(PersistantGameData.INGAME_PAUSE, "1"))
		{
			return;
		}
		
		if(!attackEnabled || roundIsDone)
		{
			return;
		}
		
		SoundEffectPlayer.Instance.PlayWithCooldown(0.2f, startRollingSounds.GetRandom(), SoundEffectChannels.StartRolling);
			
		pebble.rigidbody.isKinematic = false;
		pebble.rigidbody.useGravity = true;
		
		pebble.collider.enabled = true;
		
		OnStarted(pebble);

		sprite.PlayAnim(attackAnimation);
		
		pebble.stateMachine.SetState(pebble.rollingState);
	}
	
	public void OnUpdate()
	{

	}
	
	public void OnFixedUpdate()
	{
	}
	
	public void OnSuspend()
	{
		CleanupState();
	}
	
	public void OnExit()
	{
		CleanupState();
	}
	
	void CleanupState()
	{
		RemoveClickArea();
	}
	
	public void RemoveClickArea()
	{
		roundIsDone = true;
		
		if(buttonHolder != null)
		{
			buttonHolder.transform.position = Vector3.right * 1000f;
		}
	}
}
