/*
 * Pebble state that plays the Win animation on entry; its other state hooks do nothing.
 */
using UnityEngine;
using System.Collections;

public class PebbleWinState : MonoBehaviour, IState {
	
	PackedSprite sprite;
	
	string onWinAnimation = "Win";
	
	/// <summary>
	/// The sprite is fetched in Awake, so OnEnter relies on Awake having run first.
	/// </summary>
	void Awake()
	{
		sprite = GetComponent<PackedSprite>();
	}
	
	public void OnEnter()
	{
		SetupState();
		StartCoroutine(PlayWinSound(Random.Range(0f, 1.5f)));
	}
	
	IEnumerator PlayWinSound(float delay)
	{
		yield return new WaitForSeconds(delay);
	}
	
	public void OnResume()
	{
	}
	
	void SetupState()
	{
		sprite.PlayAnim(onWinAnimation);
	}
	
	public void OnUpdate()
	{
	}
	
	public void OnFixedUpdate()
	{
	}
	
	public void OnSuspend()
	{
	}
	
	public void OnExit()
	{
	}
}
