/*
 * Holds the running score as a lazily created singleton and shows a pooled popup for each scored
 * event. Prewarm fills the popup pool once PrefabManager exists. AddScore multiplies the point
 * type's value by a chain bonus, raises OnScoreChanged and places a popup. ResetScore clears both
 * the score and the pool.
 */
using UnityEngine;
using System.Collections;
	
public class ScoreManager : MonoBehaviour
{
	/// <summary>
	/// Each member's numeric value is its point amount, read by casting to int; several members
	/// share a value.
	/// </summary>
	public enum PointType
	{
		ProjectileHit 		= 50,
		AttachmentHit 		= 250,
		
		PebbleLeft 			= 5000,
		NormalMonsterDie 	= 5000,
		PrinceMonsterDie 	= 10000,
		KingMonsterDie 		= 10000,
		
		MedalOfHonor		= 20000,
		
		NormalFlower		= 1000,
		SpecialFlower  		= 20000,
	}
	
	/// <summary>
	/// Any type not listed falls back to PrinceMonsterDie.
	/// </summary>
	public static PointType GetPointByMonsterType(MonsterType type)
	{
		switch(type)
		{
		case MonsterType.Pebble:
			return PointType.PebbleLeft;
		case MonsterType.Normal:
			return PointType.NormalMonsterDie;
		case MonsterType.Prince:
			return PointType.PrinceMonsterDie;
		}
		return PointType.PrinceMonsterDie;
	}
	
	public delegate void ScoreChangedDelegate(int score);
	
	public ScoreChangedDelegate OnScoreChanged;
	
	private static ScoreManager _instance = null;
	private PoolComponent scoreInstancePool;

	public static ScoreManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(@"ScoreManager");
				DontDestroyOnLoad(go.gameObject);
				_instance = go.AddComponent<ScoreManager>();
			}

			return _instance;
		}
	}
	
	private void Awake()
	{
		scoreInstancePool = gameObject.AddComponent<PoolComponent>();
	}
	
	public IEnumerator Prewarm()
	{
		Score = 0;
		
		while (PrefabManager.Instance == null)
			yield return null;
		
		scoreInstancePool.FillPool(PrefabManager.Instance.Score.gameObject, 10);
	}
	
	private int _score;
	public int Score
	{
		get { return _score; }
		// Listeners get the new value before it is stored, so reading Score inside a handler still
		// returns the old one.
		private set
		{
			if (OnScoreChanged != null)
				OnScoreChanged.Invoke(value);
			_score = value;
		}
	}
	
	// Multiplier table
	// When greater than 1, make sure to show it on UI
		
	int[] multiplierTable = new int[] { 1, 2, 3, 4, };
		
	/// <summary>
	/// Chain 0 gives 1, 1 gives 2, 2 gives 3, and any higher chain stays at 4; chain must not be
	/// negative.
	/// </summary>
	private int GetMultiplierFromChain(int chain)
	{
		int multiplier = 1;
		if (chain < multiplierTable.Length)
			multiplier = multiplierTable[chain];
		else
			multiplier = multiplierTable[multiplierTable.Length - 1];
		return multiplier;
	}
	
	public void AddScore(Vector3 position, PointType pointType, int chain, float timeAdjust)
	{
		AddScore(position, pointType, chain, timeAdjust, 1f);
	}
	
	public void AddScore(Vector3 position, PointType pointType, int chain)
	{
		AddScore(position, pointType, chain, 1f, 1f);
	}
	
	public void AddScore(Vector3 position, PointType pointType, int chain, float timeAdjust, float size)
	{
		int multiplier = GetMultiplierFromChain(chain);
		int points = (int)pointType;
		// Example: NormalMonsterDie with chain 2 adds 5000 x 3 = 15000, while the popup gets the
		// base 5000 and the multiplier separately.
		int scoreToAdd = (int)pointType * multiplier;
		Score += scoreToAdd;
		
		// Popups sit at a fixed z of -8, whatever the depth of the hit.
		ScorePopup obj = scoreInstancePool.Aquire<ScorePopup>(new Vector3(position.x, position.y, -8f), Quaternion.identity);
		obj.SetPoints(points, multiplier, timeAdjust, size);
	}
	
	public void AddScore(PointType pointType)
	{
		// Adds the base value only, with no multiplier and no popup.
		Score += (int)pointType;
	}
	
	public void ResetScore()
	{
		Score = 0;
		scoreInstancePool.Restart();
	}	
}
