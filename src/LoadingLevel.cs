/*
 * Waits until the main camera named "Camera Main" exists. It then fades out the tagged loading
 * images and background, and destroys itself after 2.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadingLevel : MonoBehaviour 
{
	void Start()
	{
		StartCoroutine(wait());
	}
	
	IEnumerator wait()
	{
		// Camera.main can be null, or can belong to another scene, while loading is still going
		// on.
		while(Camera.main == null || Camera.main.name != "Camera Main")
		{
			yield return null;
		}
		
		setup();
		
	}
	
	void setup()
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("TMPLoad");
		
		foreach(GameObject obj in objs)
		{
			switch(obj.name)
			{
				case "img":
				case "img hero":
				// Images fade right away over one second; the background waits one second and then
				// fades over one second.
				StartCoroutine(waitForFade(obj,0.0f, 1.0f));
				break;
				
				case "BackgroundLoading":
					StartCoroutine(waitForFade(obj, 1.0f, 1.0f));
				break;
			}
		}
		
		// 2.1 seconds outlasts the background's 1 second delay plus 1 second fade. Real time is
		// used, so a timeScale of 0 does not stall these waits.
		StartCoroutine(waitToDestroy(2.1f));
	}
	
	IEnumerator waitForFade(GameObject obj, float delay, float time)
	{
		float timeStamp = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < timeStamp + delay)
		{
			yield return null;
		}
		
		Color color = new Color(0,0,0,0);
		iTween.ColorTo(obj, color, time);
	}
	
	IEnumerator waitToDestroy(float delay)
	{
		float timeStamp = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < timeStamp + delay)
		{
			yield return null;
		}
		Destroy(gameObject);
	}
	
}
