using UnityEngine;

/// <summary>
/// A ticket in a level, picked up when a pebble or a projectile reaches it. Every listener is told.
/// </summary>
public class GoldenTicket : MonoBehaviour
{
	public int tickedId;
	
	private TemplateDelegate<GoldenTicket> onPickedUp;
	private bool pickedUp;
	
	public void AttachPickedUp(TemplateDelegate<GoldenTicket> listener)
	{
		onPickedUp += listener;
	}
	
	void OnTriggerEnter(Collider other)
	{
		Reached(other.gameObject);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		Reached(collision.gameObject);
	}
	
	private void Reached(GameObject other)
	{
		if(pickedUp || (other.GetComponent<Pebble>() == null && other.GetComponent<Projectile>() == null))
			return;
		
		pickedUp = true;
		// Hidden rather than destroyed, so OnRestart can bring it back.
		renderer.enabled = false;
		collider.enabled = false;
		
		if(onPickedUp != null)
			onPickedUp(this);
	}
	
	/// <summary>
	/// Back as at level start: a ticket that is unlocked by now stays gone.
	/// </summary>
	public void OnRestart()
	{
		if(TicketVO.IsTicketUnlocked(tickedId))
			return;
		
		pickedUp = false;
		renderer.enabled = true;
		collider.enabled = true;
	}
}
