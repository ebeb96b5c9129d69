using UnityEngine;

/// <summary>
/// Straight lines between the points, each line taking an equal share of t.
/// </summary>
public class SimplePath : IPathInterpolator
{
	private readonly Vector3[] _points;
	
	public SimplePath(Vector3[] points)
	{
		_points = points;
	}
	
	public Vector3[] Points
	{
		get { return _points; }
	}
	
	/// <summary>
	/// Index of the line at t; local is how far along it t lies, from 0 to 1.
	/// </summary>
	private int GetLine(float t, out float local)
	{
		float position = Mathf.Clamp01(t) * (_points.Length - 1);
		int line = Mathf.Min((int)position, _points.Length - 2);
		local = position - line;
		return line;
	}
	
	public Vector3 GetPointAtTime(float t)
	{
		if(_points.Length == 1)
			return _points[0];
		
		float local;
		int line = GetLine(t, out local);
		return Vector3.Lerp(_points[line], _points[line + 1], local);
	}
	
	/// <summary>
	/// The line's direction turned a quarter left in the XY plane.
	/// </summary>
	public Vector3 GetNormalAtTime(float t)
	{
		if(_points.Length == 1)
			return Vector3.up;
		
		float local;
		int line = GetLine(t, out local);
		Vector3 direction = (_points[line + 1] - _points[line]).normalized;
		return new Vector3(-direction.y, direction.x, 0f);
	}
	
	public Vector3 NearestPosition(Vector3 pos)
	{
		Vector3 nearest = _points[0];
		for(int i = 0; i + 1 < _points.Length; i++)
		{
			Vector3 line = _points[i + 1] - _points[i];
			float along = line.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(pos - _points[i], line) / line.sqrMagnitude) : 0f;
			Vector3 point = _points[i] + line * along;
			if((point - pos).sqrMagnitude < (nearest - pos).sqrMagnitude)
				nearest = point;
		}
		return nearest;
	}
}
