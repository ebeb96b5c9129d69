/*
 * Adapts a RageSpline to IPathInterpolator by forwarding position, normal and nearest-point
 * queries. It also exposes the outline width at a given parameter.
 */
using UnityEngine;

public class RageSplineWrapper : IPathInterpolator {
  private readonly RageSpline _rageSpline;

  public RageSplineWrapper(RageSpline rageSpline){
    _rageSpline = rageSpline;
  }

  #region PathInterpolator implementation
  Vector3 IPathInterpolator.GetPointAtTime(float t){
    return _rageSpline.GetPosition(t);
  }
  Vector3 IPathInterpolator.GetNormalAtTime (float t)
  {
    return _rageSpline.GetNormalInterpolated(t);
  }

  /// <summary>
  /// Builds a new array on each access. It passes each integer index, from 0 up to the point count
  /// minus one, as the parameter of GetPosition.
  /// </summary>
  Vector3[] IPathInterpolator.Points{
    get {
      Vector3[] points = new Vector3[_rageSpline.GetPointCount()];
      for (int i=0; i<points.Length; i++){
        points[i] = _rageSpline.GetPosition(i);
      }
      return points;
    }
  }

  Vector3 IPathInterpolator.NearestPosition (Vector3 pos)
  {
    return _rageSpline.GetNearestPositionWorldSpace(pos);
  }

  #endregion

  public float GetWidth(float t){
    return _rageSpline.GetOutlineWidth(t);
  }

}
