/*
 * Copies an anchor and screen position onto the sibling EZScreenPlacement from the first interval
 * whose range holds the main camera's pixel height. Place runs from Awake, Start and OnEnable,
 * also in the editor, and leaves the placement unchanged when no interval matches.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof (EZScreenPlacement))]
[ExecuteInEditMode()]
public class EZPlacementResolutionFixer : MonoBehaviour
{
	
	public List<ResolutionInterval> _resolutions = new List<ResolutionInterval>();
	
	
	private EZScreenPlacement _placement;
	
	[System.Serializable()]
	public class ResolutionInterval
	{
		public int minScreenHeight;
		public int maxScreenHeight;
		public Vector3 screenPos;
		public EZScreenPlacement.RelativeTo relativeTo;
	}
	
	// Use this for initialization
	void Awake ()
	{
		_placement = gameObject.GetComponent<EZScreenPlacement>();
		
		Place ();
	}
	
	void Start ()
	{
		Place ();
	}
	
	void OnEnable ()
	{
		Place ();
	}

	ResolutionInterval CurrentResolution ()
	{
		foreach (ResolutionInterval r in _resolutions)
		{
			// Ranges are half-open, so a 768-pixel camera matches 768..1024 but not 640..768;
			// where intervals overlap, the earlier list entry wins.
			if (Camera.main.pixelHeight >= r.minScreenHeight && Camera.main.pixelHeight < r.maxScreenHeight)
			{	
				return r;
			}
		}
		return null;
	}
	
	public void Place ()
	{
		ResolutionInterval res = CurrentResolution ();
		
		if (res != null)
		{
			_placement.relativeTo.Copy(res.relativeTo);
			_placement.screenPos = res.screenPos;
		}
	}
}
