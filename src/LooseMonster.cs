/*
 * Animates a monster that bobs up and down, sways sideways, and repeats a laugh animation on its
 * eye and mouth.
 */
using UnityEngine;
using System.Collections;

public class LooseMonster : MonoBehaviour 
{
	
	public float moveSpeedModifier = 2;
	
	private float startXPos;
	private float randomOffset;
	
	
	
	//Animation
	private MonsterEye eye;
	private MonsterMouth mouth;
	
	void Awake()
	{
		
		eye = GetComponentInChildren<MonsterEye>();
		mouth = GetComponentInChildren<MonsterMouth>();
		
	}
	void Start () 
	{
		startXPos = transform.position.x;
		
		Vector3[] path = new Vector3[2];
		path[0] = transform.position;
		path[1] = transform.position + Vector3.up * 0.2f;
		
		// Ping-pongs between the start point and 0.2 units above it. Each cycle takes
		// moveSpeedModifier times a random factor from 0.95 to 1.05, which keeps monsters out of
		// step.
		iTween.MoveTo(gameObject, iTween.Hash ("path", path, "time", moveSpeedModifier * UnityEngine.Random.Range(0.95f,1.05f), "orienttopath", false, "easetype", "easeInOutCubic", "looptype", "pingpong"));
		
		
		randomOffset = UnityEngine.Random.Range(0.0f,10.0f);
		
		StartCoroutine(RunLaughAnimation());
	}
	
	/// <summary>
	/// Runs after iTween's update and replaces only x, so the vertical bob is kept. Example: x
	/// swings up to 0.04 on either side of startXPos, and randomOffset shifts the phase.
	/// </summary>
	void LateUpdate()
	{
		transform.position = new Vector3 (startXPos + Mathf.Sin(Time.timeSinceLevelLoad * 0.8f + randomOffset) * 0.04f, transform.position.y, transform.position.z);
	}
	
	IEnumerator RunLaughAnimation()
	{
		
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f,0.8f));	
		if (mouth != null)
			mouth.StartExtraAnimation(true);  
		
		if (eye != null)
			eye.StartExtraAnimation(true);
		
		yield return new WaitForSeconds(6.0f);	
		
		// Starts a new copy of itself, so the laugh repeats every 6.4 to 6.8 seconds for as long
		// as the object is active.
		StartCoroutine (RunLaughAnimation());
	}
}
