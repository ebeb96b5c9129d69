/*
 * Moves a transform along an IPathInterpolator path. StartMove samples the path into x and y
 * AnimationCurves. It then picks a back-and-forth or looping update that Move(Transform) calls.
 * Move() reads the path directly instead. _speedModifier works in opposite ways here: Move()
 * multiplies by it, so a larger value is faster, while the curve updates divide by it, so a larger
 * value is slower.
 */
using UnityEngine;
using System;

public class PathFollower
{
	public delegate void UpdateTransform(Transform t);

	public enum MoveType : int
	{
		PingPong = 0,
		Circle = 1
	}
	
	readonly IPathInterpolator _path;
	readonly float _speedModifier = 1f;
	
	float position;
	
	AnimationCurve xCurve;
	AnimationCurve yCurve;
	
	UpdateTransform updateFunction;
	
    public PathFollower(Transform transform, IPathInterpolator path, float initialPosition, float speedModifier)
    {
        _path = path;
        position = initialPosition;
		_speedModifier = speedModifier;
    }
	
	public PathFollower(Transform transform, IPathInterpolator path, float initialPosition)
	{
		_path = path;
		position = initialPosition;
	}
	
	/// <summary>
	/// With 10 samplings, keys are placed at times 0, 0.1, …, and then at the path's end point at
	/// time 1. Only x and y are kept, so the moved transform ends up at z 0.
	/// </summary>
	private void CreateAnimationClipFromPath(IPathInterpolator path, int samplings, bool circular)
	{
		xCurve = new AnimationCurve();
		yCurve = new AnimationCurve();
		
		for(float time = 0f; time <= 1f; time += 1f/samplings)
		{
			Vector3 point = path.GetPointAtTime(time);
			xCurve.AddKey(time, point.x);
			yCurve.AddKey(time, point.y);
		}
		
		Vector3 finalPoint = path.GetPointAtTime(1f);
		xCurve.AddKey(1f, finalPoint.x);
		yCurve.AddKey(1f, finalPoint.y);
	}
	
	public void SetPosition(float p)
	{
		position = p;
	}
	
	public void StartMove(MoveType moveType)
	{
		position = 0f;
		
		switch(moveType)
		{
			case MoveType.PingPong:
				CreateAnimationClipFromPath(_path, 10, false);
				updateFunction = MovePingPong;
				break;
			case MoveType.Circle:
				// Adds the first point again at the end so the sampled path returns to where it
				// began.
				Vector3[] newPoints = new Vector3[_path.Points.Length+1];
				for(int i=0; i<_path.Points.Length; i++)
				{
					newPoints[i] = _path.Points[i];
				}
				newPoints[_path.Points.Length] = _path.Points[0];
				SimplePath simplePath = new SimplePath(newPoints);
				
				CreateAnimationClipFromPath(simplePath, 10, true);
				updateFunction = MoveCircular;
				break;						
		}

	}
	
	public void SetRandomStartPoint()
	{
		position = UnityEngine.Random.Range(0f, _speedModifier);
	}
	
    public Vector3 Move()
    {
        position += Time.fixedDeltaTime * _speedModifier;

        // PingPong turns the ever-growing position into 0→1→0. For example, 1.3 becomes 0.7.
        // SmoothStep then slows the motion near both ends.
        float t = Mathf.SmoothStep(0f, 1f, Mathf.PingPong(position, 1f));

        return _path.GetPointAtTime(t);
    }

	public void Move(Transform t)
	{
		if(updateFunction != null)
		{
			updateFunction(t);
		}
	}

	public void MovePingPong(Transform t)
	{
		position += Time.smoothDeltaTime / _speedModifier;
		float time = Mathf.SmoothStep(0f, 1f, Mathf.PingPong(position, 1f));

		Vector3 newPosition = Vector3.zero;
		newPosition[0] = xCurve.Evaluate(time);
		newPosition[1] = yCurve.Evaluate(time);
		
		t.position = newPosition;
	}

	public void MoveCircular(Transform t)
	{
		if(xCurve != null && yCurve != null)
		{
			position += Time.smoothDeltaTime / _speedModifier;
			// Gives a 0..1 time that starts over each cycle. For example, position 1.25 → Repeat
			// 0.25 → SmoothStep to 2 gives 0.3125 → × 0.5 = 0.15625.
			float time = Mathf.SmoothStep(0f, 2f, Mathf.Repeat(position, 1f)) * 0.5f;
			
			Vector3 newPosition = Vector3.zero;
			newPosition[0] = xCurve.Evaluate(time);
			newPosition[1] = yCurve.Evaluate(time);
			
			t.position = newPosition;
		}
	}
}
