/*
 * Fun-park win condition. The round is won once the flower manager reports all flowers picked, and
 * lost once no spawn point has a child pebble left.
 */
using UnityEngine;

public class PickAllFlowers : IWinCondition
{
	private readonly FlowerManager _flowerManager;
	private readonly SpawnPoint[] _spawnPoints;
	
	public PickAllFlowers(FlowerManager flowerManager, SpawnPoint[] spawnPoints)
	{
		_flowerManager = flowerManager;
		_spawnPoints = spawnPoints;
	}
	
	
	public bool CheckWin()
	{
		if (_flowerManager.AllPicked)
		{
			return true;
		}
		
		foreach (var spawnPoint in _spawnPoints)
		{
			if (spawnPoint.spawns.Length > 0)
			{
				return false;
			}
		}
		return false;
	}

    public bool CheckLoss()
    {
		// Any spawn point that still holds a child pebble rules out a loss.
		foreach (var spawnPoint in _spawnPoints)
		{
			if (spawnPoint.spawns.Length > 0)
			{
				return false;
			}
		}
		return true;
    }
}
