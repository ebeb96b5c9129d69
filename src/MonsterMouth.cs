/*
 * Switches the mouth sprite between its normal, laugh and scream animations by name. Start must
 * run first because it gets the sprite.
 */
using UnityEngine;

public class MonsterMouth : MonoBehaviour 
{
	private PackedSprite sprite;
	private string state = string.Empty;
	
	private string stateNormal = "animation";
	private string stateLaugh = "laugh";
	private string stateScream = "scream";
	
	void Start()
	{
		sprite = gameObject.GetComponent<PackedSprite>();
		ChangeState(stateNormal);
	}
	
	public void StartExtraAnimation(bool isHappy)
	{
		ChangeState(isHappy ? stateLaugh : stateScream);
	}
	
	public void StopExtraAnimation()
	{
		ChangeState(stateNormal);
	}
	
	void ChangeState(string newState)
	{
		state = newState;
		sprite.PlayAnim(state);
	}
}
