/*
 * Pools a fixed number of projectiles and launches them outward from one point as a burst. Start
 * scales launch power by the current world size and builds the pool, parking every projectile at
 * (1000,1000,1000) with physics frozen. Restart returns each pooled projectile to that parked,
 * frozen, hidden state with a new random size. Fire unfreezes each one at the given point and
 * gives it a random direction, impulse and spin. Start must run before Restart or Fire, since both
 * index the array it builds.
 */
using UnityEngine;

/// <summary>
/// Attacker.
/// </summary>
public class Attacker : MonoBehaviour 
{
	public float minHeight=2, maxHeight =4, minSpread, maxSpread = 360, minSize=0.1f, maxSize = 3;
	
	public int numProjectiles = 3;
	
	public Projectile projectilePrefab;
	
	private float powerModifier = 1;
	
	private Projectile[] projectiles;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Small worlds launch at 0.6 and medium worlds at 0.8 of full power; any other size keeps
		// the default of 1.
		switch(CameraBounds.CurrentWorldSize)
		{
				case CameraBounds.WorldSize.Small:
				powerModifier = 0.6f;
				break;
				case CameraBounds.WorldSize.Medium:
				powerModifier = 0.8f;
				break;
		}

		projectiles = new Projectile[numProjectiles];
		for(int i = 0; i < numProjectiles; i++)
		{
			// Projectiles are created once and reused on every shot, parked 1000 units away so
			// they stay out of view until fired.
			projectiles[i] = Instantiate(projectilePrefab, Vector3.one * 1000, Quaternion.identity) as Projectile;
			float r = Random.Range(minSize, maxSize);
			projectiles[i].transform.localScale = new Vector3(r, r, 1);
			// Kinematic bodies are not moved by physics, so the parked projectiles stay put until
			// Fire clears the flag.
			projectiles[i].rigidbody.isKinematic = true;
		}
	}
	
	/// <summary>
	/// Restart this instance.
	/// </summary>
	public void Restart()
	{
		for(int i = 0; i < numProjectiles; i++)
		{
			float r = Random.Range(minSize, maxSize);
			projectiles[i].transform.position = Vector3.one * 1000;
			projectiles[i].transform.localScale = new Vector3(r, r, 1);
			projectiles[i].rigidbody.isKinematic = true;
			projectiles[i].OnRestart();
			foreach(Renderer renderer in projectiles[i].GetComponentsInChildren<Renderer>()) {
				renderer.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Fire the specified position.
	/// </summary>
	/// <param name='position'>
	/// Position.
	/// </param>
	public Projectile[] Fire(Vector3 position)
	{
		// Every shot starts on the z = 2 plane, whatever z the caller passed in.
		position.z = 2;
		for(int i = 0; i < numProjectiles; i++)
		{		
			projectiles[i].rigidbody.isKinematic = false;
			projectiles[i].rigidbody.velocity = Vector3.zero;
			projectiles[i].transform.position = position;
			float s = Random.Range(minSpread, maxSpread);
			// The spread angle is in degrees and Mathf.Deg2Rad converts it to radians. For example,
			// 90 gives the direction (0,1,0).
			Vector3 normVect = new Vector3(Mathf.Cos(s * Mathf.Deg2Rad), Mathf.Sin(s * Mathf.Deg2Rad), 0);
			normVect.Normalize();
			
			// Impulse strength is a random value between minHeight and maxHeight times
			// powerModifier; for example, 3 on a small world gives 1.8.
			normVect *= Random.Range(minHeight, maxHeight) * powerModifier;
			projectiles[i].rigidbody.AddForce(normVect, ForceMode.Impulse);
			
			// Spin is around the z axis in a random direction, with an integer size from 2 to 9,
			// since the int overload of Random.Range excludes its upper bound.
			Vector3 unit = (Random.Range(0, 2) == 0 ? Vector3.forward: Vector3.back);
			float rotation = Random.Range(2, 10);
			projectiles[i].rigidbody.AddTorque(unit * rotation, ForceMode.Impulse);
			
			projectiles[i].OnAttack();
		}
		// The returned array is the pool itself, so the caller holds the same objects that the
		// next Fire or Restart moves.
		return projectiles;
	}
}
