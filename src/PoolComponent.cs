using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Instances of a prefab made up front and handed out in turn. Nothing gives an instance back:
/// each one hides itself when done, and is reused when its turn comes again.
/// </summary>
public class PoolComponent : MonoBehaviour
{
	private readonly List<GameObject> instances = new List<GameObject>();
	private int next;
	
	/// <summary>
	/// Makes instances until the pool holds count of them. Instances destroyed by a scene load are
	/// dropped first, so they are made again.
	/// </summary>
	public void FillPool(GameObject prefab, int count)
	{
		instances.RemoveAll(instance => instance == null);
		while(instances.Count < count)
		{
			instances.Add(Instantiate(prefab) as GameObject);
		}
	}
	
	public GameObject Aquire()
	{
		next = next % instances.Count;
		return instances[next++];
	}
	
	public GameObject Aquire(Vector3 position, Quaternion rotation)
	{
		GameObject instance = Aquire();
		instance.transform.position = position;
		instance.transform.rotation = rotation;
		return instance;
	}
	
	public T Aquire<T>(Vector3 position, Quaternion rotation) where T : Component
	{
		return Aquire(position, rotation).GetComponent<T>();
	}
	
	/// <summary>
	/// The next turn starts again from the first instance.
	/// </summary>
	public void Restart()
	{
		next = 0;
	}
}
