/*
 * A geyser variant that, while active, brakes pebbles entering its trigger by raising their drag
 * according to power type. It restores low drag when they leave.
 */
using UnityEngine;

public class GejserSnott : GejserWater {

	void OnTriggerEnter(Collider other)
	{
		Pebble t = other.gameObject.GetComponent<Pebble>();
		
		if(t != null && t.rigidbody != null && isActive)
		{
			switch(powerType)
			{
			case PowerType.Weak:
				t.rigidbody.drag = 8f;
				t.rigidbody.angularDrag = 3f;
				break;
			case PowerType.Moderate:
				t.rigidbody.drag = 17f;
				t.rigidbody.angularDrag = 4f;
				break;
			case PowerType.Strong:
				t.rigidbody.drag = 20f;
				t.rigidbody.angularDrag = 10f;
				break;
			}
		}
		
	}
	
	void OnTriggerExit(Collider other)
	{
		Pebble t = other.gameObject.GetComponent<Pebble>();
		
		if(t != null && t.rigidbody != null)
		{
			// Exit resets drag even if the geyser was inactive when the pebble entered.
			t.rigidbody.drag = .1f;
			t.rigidbody.angularDrag = .05f;
		}
	}
}
