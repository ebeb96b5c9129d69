/*
 * Shows how many flowers were picked out of the total and lays out one flower icon for each picked
 * flower, in rows of five. CreateFlowers clones the template flower one at a time and places each
 * copy 0.35 units left of the one before. Every fifth copy starts a new row 0.35 units below the
 * start of the previous row. The clones appear over about two seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Win screen fun park.
/// </summary>
public class WinScreenFunPark : MonoBehaviour 
{
	private const float animationTime = 2;
	
	/// <summary>
	/// The num picked.
	/// </summary>
	public SpriteText numPicked;
	
	/// <summary>
	/// The flower.
	/// </summary>
	public GameObject flower;
	
	/// <summary>
	/// Display this instance.
	/// </summary>
	public void Display()
	{
		FlowerManager manager = FindObjectOfType(typeof(FlowerManager)) as FlowerManager;
		numPicked.Text = manager.numPickedUp + "/"+ manager.numFlowers;
		StartCoroutine( CreateFlowers( manager.numPickedUp ) );
	}
	
	private IEnumerator CreateFlowers( int numFlowers )
	{
		Vector3 originalPos = flower.transform.position;
		GameObject lastObject = flower;
		// The template counts as the first flower, so i starts at 1; with 7 flowers, copies 1 to 4
		// finish the first row and copy 5 starts the second.
		for(int i = 1; i < numFlowers; i++) 
		{
			GameObject newFlower = Instantiate( lastObject ) as GameObject;
			newFlower.transform.parent = lastObject.transform.parent;
			newFlower.transform.position = lastObject.transform.position;
			if( i % 5 == 0 ) {
				newFlower.transform.position = originalPos;
				newFlower.transform.Translate( Vector3.down * 0.35f );
				originalPos = newFlower.transform.position;
			} else {
				newFlower.transform.Translate( Vector3.left * 0.35f );
			}
			lastObject = newFlower;
			// The wait is animationTime divided by the count, for example 0.25 s for 8 flowers.
			yield return new WaitForSeconds( animationTime / numFlowers );
		}
	}
}
