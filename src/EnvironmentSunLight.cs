/*
 * Fades a sprite in and out on a random loop, moving it to a new random spot and width once it has
 * faded out. Start fades it down for 1.2 seconds. PerformCycle then sets the fade direction, which
 * FixedUpdate integrates at one unit per second.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentSunLight : MonoBehaviour {
	
	float currentInterpolationDirection = 0;
	
	Color fullColor = new Color(1f, 1f, 1f, 1f);
	Color fadeColor = new Color(1f, 1f, 1f, 0f);
	
	float startXPos = 0.0f;
	float startXScale = 0.0f;
	
	float fadeLevel = 0f;
	
	
	float currentModifier = 0f;
	bool forceOnlyBG = false;
	
	PackedSprite sprite;
	
	IEnumerator Start () {
	
		sprite = GetComponent<PackedSprite>();
		
		// The fade level is clamped between 0 and 0.8 in FixedUpdate.
		fadeLevel = Random.Range(.4f, 0.8f);
		
		startXPos = transform.position.x;
		startXScale = transform.localScale.x;
		
		Level level = FindObjectOfType(typeof(Level)) as Level;
		
		if(level.environment == EnvironmentType.Cave ||
			level.environment == EnvironmentType.Industry)
		{
			// Cave and Industry levels cap the full colour at 60% opacity.
			fullColor.a = .6f;
		}
		
		forceOnlyBG = true;
		
		sprite.SetColor(fadeColor);
		
		updateValues();
		
		currentInterpolationDirection = -1f;

		yield return new WaitForSeconds(1.2f);
		
		StartCoroutine(PerformCycle());
	}
	
	IEnumerator PerformCycle()
	{
		yield return new WaitForSeconds(Random.Range(1f, 2f));
		
		currentInterpolationDirection = 1f;
		
		yield return new WaitForSeconds(Random.Range(0f, 1f));
		
		currentInterpolationDirection = 0f;
		
		yield return new WaitForSeconds(Random.Range(1f, 2f));
		
		currentInterpolationDirection = -1f;
		
		// Waits until FixedUpdate has faded the level to 0.05 or below, then repositions.
		while(fadeLevel > .05f)
		{
			yield return new WaitForSeconds(0f);
		}
		
		updateValues();
		
		StartCoroutine(PerformCycle());
	}
	
	void updateValues()
	{
		// Lerp with 0 yields fadeColor, so the sprite is fully transparent while it moves.
		sprite.SetColor(Color.Lerp(fadeColor, fullColor, 0f));
		
		// Random.Range with ints excludes 50, so 12 of the 50 values give 10 and the rest give
		// -12. This value is written to z.
		float yPos = Random.Range(0, 50) >= (45-7) ? 10 : -12;
		if(forceOnlyBG)
		{
			yPos = 10f;
		}
		
		transform.position = new Vector3(startXPos + Random.Range(-4f, 4f), transform.position.y, yPos);
		transform.localScale = new Vector3(startXScale + Random.Range(-0.1f, 0.2f), transform.localScale.y, transform.localScale.z);
	}

	void FixedUpdate ()
	{	
		fadeLevel = Mathf.Clamp(fadeLevel + Time.fixedDeltaTime * currentInterpolationDirection, 0f, .8f);
		
		sprite.SetColor(Color.Lerp(fadeColor, fullColor, fadeLevel));
	}
}
