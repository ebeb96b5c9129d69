/*
 * Counts the scene's FlowerPickups at Awake, links each to this manager, and tallies the pickups
 * they report back, firing a delegate per pick.
 */
using UnityEngine;

public class FlowerManager : MonoBehaviour
{
	public int numFlowers;
	public int numPickedUp;
	
	public int numSpecialFlowers;
	public int numSpecialPickedUp;

	public VoidDelegate onAllFlowersPicked;

	public VoidDelegate onFlowerPicked;

	public bool AllPicked { get{ return numFlowers == numPickedUp; }}
	
	void Awake()
	{
		numSpecialFlowers = 0;
		var flowers = FindObjectsOfType(typeof(FlowerPickup)) as FlowerPickup[];
		foreach(var flower in flowers)
		{
			if( flower.isSpecial )
				numSpecialFlowers++;
			flower.AttachManager( this );	
		}

		numFlowers = flowers.Length;
	}
	
	public void Restart()
	{
		numPickedUp = 0;
		numSpecialPickedUp = 0;
	}
	
	public void OnFlowerPickedUp( FlowerPickup pickup )
	{
		numPickedUp ++;

		if( pickup.isSpecial )
			numSpecialPickedUp++;

		// With three flowers, picks one and two fire onFlowerPicked and pick three fires only
		// onAllFlowersPicked, or onFlowerPicked if that delegate is null.
		if( AllPicked && onAllFlowersPicked != null )
			onAllFlowersPicked();
		else if( onFlowerPicked != null )
			onFlowerPicked();
	}
}
