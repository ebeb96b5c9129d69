/*
 * Finds the Attachment and MonsterEye components under a monster and handles them as a group.
 * Awake takes a snapshot of them while they are still children. Restart uses that snapshot,
 * because parts that were blown off are no longer in the hierarchy. It then clears the cached
 * lists so they are looked up again after the parts are parented back. SetupCollisionSafety stops
 * parts from hitting their own body or each other.
 */
using UnityEngine;

public class AttachmentHandler : MonoBehaviour 
{
	private Attachment[] _initialAttachments;
	private MonsterEye[] _initialEyes;
	
	private Attachment[] _attachments;
	/// <summary>
	/// The list is built from children on first use and kept until Restart clears it. The getter
	/// sets myTransform itself because Awake reads it before assigning myTransform.
	/// </summary>
	public Attachment[] attachments
	{
		get 
		{
			if(myTransform == null) 
				myTransform = transform;
			
			if(_attachments == null)
				_attachments = myTransform.GetComponentsInChildren<Attachment>();
			return _attachments;
		}
	}
	
	private MonsterEye[] _eyes;
	public MonsterEye[] eyes
	{
		get 
		{
			if(myTransform == null) 
				myTransform = transform;
			
			if(_eyes == null)
				_eyes = myTransform.GetComponentsInChildren<MonsterEye>();
			return _eyes;
		}
	}
	
	Transform myTransform;
	
	void Awake()
	{
		_initialAttachments = attachments;
		_initialEyes = eyes;
		myTransform = transform;
		myTransform.localPosition = Vector3.zero;	
	}
	
	public void Restart(Body body)
	{
		foreach(Attachment attachment in _initialAttachments)
			attachment.Restart();
		foreach(MonsterEye eye in _initialEyes)
			eye.Restart();

		_eyes = null;
		_attachments = null;
		SetupCollisionSafety(body);
	}
	
	/// <summary>
	/// Every attachment ignores the body and every attachment, itself included. Three attachments
	/// give 3 × (1 + 3) = 12 entries. Duplicates are avoided only because Attachment.Restart clears
	/// the lists first.
	/// </summary>
	public void SetupCollisionSafety(Body body)
	{
		foreach(Attachment attachment in attachments)
		{
			attachment.noHitBodies.Add(body.gameObject);
			foreach(Attachment innerAttachment in attachments)
			{
				attachment.noHitBodies.Add(innerAttachment.gameObject);
			}
		}
	}
	
	public void AttachDelegate(TemplateDelegate<Attachment> attachmentDelegate)
	{
		foreach(Attachment attachment in attachments) 
		{
			attachment.AttachDelegate(attachmentDelegate);
		}
	}
}
