using UnityEngine;

/// <summary>
/// A path through points in order, sampled by t from 0 (first point) to 1 (last point).
/// </summary>
public interface IPathInterpolator
{
	Vector3 GetPointAtTime(float t);
	Vector3 GetNormalAtTime(float t);
	Vector3[] Points { get; }
	Vector3 NearestPosition(Vector3 pos);
}
