using UnityEngine;

/// <summary>
/// Base of objects built from physics bodies under one parent (Bridge).
/// </summary>
public class PhysicsRestable : MonoBehaviour
{
	/// <summary>
	/// Puts the child bodies at rest where they are placed.
	/// </summary>
	protected void PlaceObjects()
	{
		foreach(Rigidbody body in GetComponentsInChildren<Rigidbody>())
		{
			body.velocity = Vector3.zero;
		}
	}
}
