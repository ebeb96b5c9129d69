/*
 * Jitters the camera's local position for a short time after a collision. It removes each frame's
 * offset before adding the next, so the camera ends where it started.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	float shakeCounter = 0f;
	CameraMover cameraMover;
	
	bool isActive = false;
	
	float decreaseFactor = 1f;
	
	float shakeAmount = .3f;
	
	Vector3 shakeOffset = Vector3.zero;
	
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
	
		// Subtracting last frame's offset recovers the unshaken position; z is kept, so only x and
		// y shake.
		Vector3 originalPos = camera.transform.localPosition - shakeOffset;
		
		Vector3 calcShake = originalPos + (Random.insideUnitSphere * shakeAmount);
		calcShake.z = camera.transform.localPosition.z;
		shakeOffset = calcShake - originalPos;
		
		camera.transform.localPosition = calcShake;
			
	}
	
	void Completed()
	{
		isActive = false;
		camera.transform.localPosition -= shakeOffset;
		shakeOffset = Vector3.zero;
	}
	
	public void ShakePebbleCollision()
	{
		isActive = true;
		
		// CameraMover is disabled so its easing does not fight the shake offsets.
		cameraMover.enabled = false;
		
		shakeCounter = .2f;
		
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
