/*
 * A collectible flower that, on its first trigger contact, scores points, reports to its
 * FlowerManager, plays a sound and hides itself until Restart re-enables it.
 */
using UnityEngine;

/// <summary>
/// Flower of life :D
/// </summary>
public class FlowerPickup : MonoBehaviour
{
	private const float destroyTime = .3f;

	public AudioClip pickupSound;
	
	public bool isSpecial;

	private bool picked;

	private FlowerManager flowerManager;
	
	void Start ()
	{
	}
	
	public void Restart()
	{
		picked = false;
		collider.enabled = true;
		renderer.enabled = true;
	}
	
	public void AttachManager( FlowerManager manager )
	{
		flowerManager = manager;
	}

	void OnTriggerEnter( Collider other )
	{
		if( picked )
			return;
		
		ScoreManager.Instance.AddScore( this.transform.position, isSpecial ? ScoreManager.PointType.SpecialFlower : ScoreManager.PointType.NormalFlower, 0, 1f, 0.6f );
		if( flowerManager != null )
		{
			flowerManager.OnFlowerPickedUp( this );
			// picked is set only when a manager is attached, but disabling the collider below
			// still stops further triggers.
			picked = true;
		}

		if(pickupSound!=null)
			SoundEffectPlayer.Instance.PlayWithCooldown(0.1f, pickupSound, SoundEffectChannels.Pickup);

		renderer.enabled = false;
		collider.enabled = false;
	}
}
