using UnityEngine;

/// <summary>
/// Added to the camera in fun parks: it takes the camera from CameraMover and follows the launched
/// pebble while it rolls.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public float smoothTime = 0.3f;
	
	private CameraMover mover;
	private Pebble target;
	private Vector3 velocity = Vector3.zero;
	
	void Start()
	{
		mover = GetComponent<CameraMover>();
		
		Level level = FindObjectOfType(typeof(Level)) as Level;
		foreach(Pebble pebble in level.pebbles)
		{
			pebble.InitializeCallbacks(OnPebbleStarted);
		}
	}
	
	void OnPebbleStarted(Pebble pebble)
	{
		target = pebble;
		mover.enabled = false;
	}
	
	void LateUpdate()
	{
		if(target == null || !target.IsAttacking)
			return;
		
		Vector3 goal = new Vector3(target.transform.position.x, target.transform.position.y, transform.position.z);
		transform.position = Vector3.SmoothDamp(transform.position, goal, ref velocity, smoothTime);
	}
	
	/// <summary>
	/// The camera stops following and stays where it is.
	/// </summary>
	public void OnRoundDone(bool done)
	{
		target = null;
	}
	
	/// <summary>
	/// Stops following and hands the camera back to CameraMover.
	/// </summary>
	public void ReturnControl()
	{
		target = null;
		mover.enabled = true;
	}
}
