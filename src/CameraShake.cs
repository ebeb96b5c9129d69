using UnityEngine;

/// <summary>
/// Jitters the camera for a short time after an impact.
/// </summary>
public class CameraShake : MonoBehaviour {

	float shakeCounter = 0f;
	CameraMover cameraMover;
	
	bool isActive = false;
	
	float decreaseFactor = 1f;
	
	float shakeAmount = .3f;
	
	void Start()
	{
		cameraMover = GetComponent<CameraMover>();
	}

	void Update () {
	
		if(!isActive)
		{
			return;
		}
		
		shakeCounter -= Time.deltaTime * decreaseFactor;
	
		if(shakeCounter <= 0f)
		{
			Completed();
			
			return;
		}
	
		Vector3 originalPos = camera.transform.localPosition;
		
		Vector3 calcShake = originalPos + (Random.insideUnitSphere * shakeAmount);
		calcShake.z = camera.transform.localPosition.z;
		
		camera.transform.localPosition = calcShake;
			
	}
	
	void Completed()
	{
		isActive = false;
	}
	
	public void ShakePebbleCollision()
	{
		isActive = true;
		
		// The mover is switched off so its smoothing does not cancel the shake; the shake never
		// switches it back on.
		cameraMover.enabled = false;
		
		shakeCounter = .2f;
		
		// Small iPhone screens get a stronger shake, and it stays at that amount from then on.
		if(Screen.currentResolution.width <= 960 && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			shakeAmount = .5f;
		}
	}
	
	public void ShakeClusterCollision()
	{
		ShakePebbleCollision();
	}
}
