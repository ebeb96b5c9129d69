/*
 * Builds a monster from its Body, an AttachmentHandler found among its children, and a
 * MonsterMoveState run by a state machine. Awake connects body and attachment events into a single
 * onHit event and connects body death to OnKilled. The body field must be set before Awake,
 * because it is not looked up here. Movement updates stop once the monster is killed and start
 * again after Restart.
 */
using UnityEngine;

[RequireComponent(typeof(MonsterMoveState))]
public class Monster : BaseCharacter
{
	readonly StateMachine stateMachine = new StateMachine();
	
	MonsterHandler monsterHandler;
	
	public MonsterType type;
	public MonsterMoveType moveType;
	public PathFollower.MoveType pathMoveType = PathFollower.MoveType.Circle;
	
	[HideInInspector]
	public MonsterMoveState moveState;
	[HideInInspector]
	public AttachmentHandler attachmentHandler;
	PackedSprite sprite;
	[HideInInspector]
	public Body body;
	
	public TemplateDelegate<Monster> onHit;
	public TemplateDelegate<Monster> onKilled;
	[HideInInspector]
	public bool isKilled;
	
	void Awake()
	{
		attachmentHandler = GetComponentInChildren<AttachmentHandler>();
		moveState = GetComponent<MonsterMoveState>();
		moveState.moveType = moveType;
		moveState.pathMoveType = pathMoveType;
        // Hits on the body or on any attachment both end up in onHit. AttachToHandler subscribes
        // MonsterHandler.MonsterHit to it.
        body.onKilled += OnKilled;
        body.onHit += OnBodyHit;
        body.monster = this;
        body.type = type;
        attachmentHandler.AttachDelegate(OnAttachmentHit);
        body.AddEyes(attachmentHandler.eyes);
	}
	
	void Start()
	{
		attachmentHandler.SetupCollisionSafety(body);
		stateMachine.PushState(moveState);
	}
	
	/// <summary>
	/// The order matters. The body comes first so it is back under its parent and on layer 12. Then
	/// the attachments are reset, and they rebuild their ignore lists using that body.
	/// </summary>
	public void Restart()
	{
		isKilled = false;
		body.Restart();
		attachmentHandler.Restart(body);
		moveState.Restart();
	}
	
	public Vector3 RealPosition()
	{
		return body.transform.position;
	}
	
	public void AttachToHandler(MonsterHandler handler)
	{
		monsterHandler = handler;
		onHit += handler.MonsterHit;
	}
	
	/// <summary>
	/// Each sound is chosen at random and may be missing. Each plays on its own channel with a 0.1
	/// second cooldown. The onKilled subscribers run before the handler is told.
	/// </summary>
	void OnKilled(Body body)
	{	
		AudioClip explodeSound = PrefabManager.Instance.monsterSounds.onExplode.GetRandom();
		AudioClip deathSound = PrefabManager.Instance.monsterSounds.onDeath.GetRandom();
		if(explodeSound != null)
			SoundEffectPlayer.Instance.PlayWithCooldown(0.100f, explodeSound, SoundEffectChannels.MonsterKilled);
		if(deathSound != null)
			SoundEffectPlayer.Instance.PlayWithCooldown(0.100f, deathSound, SoundEffectChannels.MonsterDeath);		
			
		isKilled = true;
		if(onKilled != null)
			onKilled(this);

		if(monsterHandler != null)
		{
			monsterHandler.OnMonsterKilled(this);
		}
	}
	
	void OnBodyHit(Body body)
	{
		if(onHit != null)
			onHit(this);
	}
	
	void OnAttachmentHit(Attachment attachment)
	{
		if(onHit != null)
			onHit(this);
	}
	
	void Update()
	{
		if(!isKilled)
		{
			stateMachine.Update();
		}
	}
	
	void FixedUpdate()
	{
		if(!isKilled)
		{
			stateMachine.FixedUpdate();
		}
	}
}
