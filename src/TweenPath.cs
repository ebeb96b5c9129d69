using UnityEngine;

/// <summary>
/// A path set on the object in the Inspector. The points are world positions, so they stay put
/// while the object that carries the path moves along it.
/// </summary>
public class TweenPath : MonoBehaviour, IPathInterpolator
{
	public Vector3[] points = new Vector3[0];
	
	public Vector3[] Points
	{
		get { return points; }
	}
	
	public Vector3 GetPointAtTime(float t)
	{
		return new SimplePath(points).GetPointAtTime(t);
	}
	
	public Vector3 GetNormalAtTime(float t)
	{
		return new SimplePath(points).GetNormalAtTime(t);
	}
	
	public Vector3 NearestPosition(Vector3 pos)
	{
		return new SimplePath(points).NearestPosition(pos);
	}
}
