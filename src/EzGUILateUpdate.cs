/*
 * One frame after Start, makes each listed EZScreenPlacement reposition itself on screen.
 */
using UnityEngine;
using System.Collections;

public class EzGUILateUpdate : MonoBehaviour 
{
    public EZScreenPlacement[] list;
	
	void Start () 
    {
		StartCoroutine(fix());        
	}

    IEnumerator fix() {
        yield return null;

        foreach (EZScreenPlacement e in list)
        {
            e.PositionOnScreen();
        }
    }
}
