/*
 * Sets a uniform local scale chosen by screen size, applied on Awake and OnEnable and also in the
 * editor. Width overrides are checked before the height intervals; with no match or no main
 * camera, the scale stays as it is.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class EZScaleResolutionFixer : MonoBehaviour 
{
	public List<ResolutionInterval> _resolutions = new List<ResolutionInterval>();
	public List<ResolutionInterval> _resolutionsWidthOveride = new List<ResolutionInterval>();
	
	[System.Serializable()]
	public class ResolutionInterval
	{
		public int minScreenHeight;
		public int maxScreenHeight;
		public float uniformScale=1;
	}
	
	// Use this for initialization
	void Awake ()
	{		
		Place ();
	}
	
	void OnEnable ()
	{
		Place ();
	}

	
	ResolutionInterval CurrentResolution ()
	{
		// Override entries reuse the height-named bounds against pixelWidth; e.g. 0..800 matches
		// any camera narrower than 800 pixels, whatever its height.
		foreach (ResolutionInterval r in _resolutionsWidthOveride)
		{
			if (Camera.main && Camera.main.pixelWidth >= r.minScreenHeight && Camera.main.pixelWidth < r.maxScreenHeight)
			{	
				return r;
			}
		}
		foreach (ResolutionInterval r2 in _resolutions)
		{
			if (Camera.main && Camera.main.pixelHeight >= r2.minScreenHeight && Camera.main.pixelHeight < r2.maxScreenHeight)
			{	
				return r2;
			}
		}
		return null;

	}
	
	void Place ()
	{
		ResolutionInterval res = CurrentResolution ();
		
		if (res != null)
		{
			transform.localScale = Vector3.one * res.uniformScale;
		}
	}
}
