/*
 * Holds the in-game scene's shared prefabs, monster and pebble sounds and per-environment music,
 * and publishes itself through the static Instance as it wakes. On waking it adds one
 * PoolComponent per particle prefab to its own object, each filled with poolSize instances.
 * Restart rewinds every pool, so handing out starts again from the first instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene object of the in-game scene holding the shared prefabs and sounds. Instance is null until
/// it wakes; it then fills the particle pools from its prefabs.
/// </summary>
public class PrefabManager : MonoBehaviour
{
	[System.Serializable]
	public class MonsterSounds
	{
		public List<AudioClip> onExplode = new List<AudioClip>();
		public List<AudioClip> onDeath = new List<AudioClip>();
	}
	
	[System.Serializable]
	public class PebbleSounds
	{
		public List<AudioClip> happy = new List<AudioClip>();
	}
	
	[System.Serializable]
	public class EnvironmentMusic
	{
		public EnvironmentType environment;
		public AudioClip music;
	}
	
	public static PrefabManager Instance { get; private set; }
	
	public GameObject ClickButton;
	public GameObject WebArrow;
	public ScorePopup Score;
	
	public GameObject ParticleExplosion;
	public GameObject ParticleExplosionParticles;
	public GameObject ParticleMonsterHit;
	public GameObject ParticleDustLeft;
	public GameObject ParticleDust;
	public int poolSize = 10;
	
	public MonsterSounds monsterSounds = new MonsterSounds();
	public PebbleSounds pebbleSounds = new PebbleSounds();
	public List<EnvironmentMusic> environmentMusic = new List<EnvironmentMusic>();
	
	[HideInInspector] public PoolComponent ParticleExplosionPool;
	[HideInInspector] public PoolComponent ParticleExplosionParticlesPool;
	[HideInInspector] public PoolComponent ParticleMonsterHitPool;
	[HideInInspector] public PoolComponent ParticleDustLeftPool;
	[HideInInspector] public PoolComponent ParticleDustPool;
	
	void Awake()
	{
		Instance = this;
		
		// Each CreatePool call adds a separate PoolComponent to this same object, so these fields
		// are the only way to tell the five pools apart; GetComponent would return just one of
		// them.
		ParticleExplosionPool = CreatePool(ParticleExplosion);
		ParticleExplosionParticlesPool = CreatePool(ParticleExplosionParticles);
		ParticleMonsterHitPool = CreatePool(ParticleMonsterHit);
		ParticleDustLeftPool = CreatePool(ParticleDustLeft);
		ParticleDustPool = CreatePool(ParticleDust);
	}
	
	private PoolComponent CreatePool(GameObject prefab)
	{
		PoolComponent pool = gameObject.AddComponent<PoolComponent>();
		// poolSize is read only here, during Awake, so changing it afterwards does not resize the
		// pools.
		pool.FillPool(prefab, poolSize);
		return pool;
	}
	
	/// <summary>
	/// The music of an environment; false when none is set for it.
	/// </summary>
	public bool GetSound(EnvironmentType environment, out AudioClip clip)
	{
		// Find returns the first entry whose environment matches, so a later entry for the same
		// environment is ignored; an entry whose music is null also gives false.
		EnvironmentMusic found = environmentMusic.Find(m => m.environment == environment);
		clip = found != null ? found.music : null;
		return clip != null;
	}
	
	public void Restart()
	{
		ParticleExplosionPool.Restart();
		ParticleExplosionParticlesPool.Restart();
		ParticleMonsterHitPool.Restart();
		ParticleDustLeftPool.Restart();
		ParticleDustPool.Restart();
	}
}
