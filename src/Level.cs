/*
 * Sets up a level scene according to its type. Awake loads the matching in-game scene additively,
 * removes any MonsterHandler already present, and starts score prewarming and an initialization
 * coroutine. That coroutine waits until the main camera is named "Camera Main", then configures or
 * disables the camera mover and starts the environment music. GetRoundController builds a matching
 * pair of win condition and round controller: a monster handler with KillAllPrinces for Normal, a
 * flower manager with PickAllFlowers for FunPark, and no-win versions for any other type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour
{
    public LevelType type;
    public EnvironmentType environment;
    public IWinCondition winCondition;
    public WorldName worldName;

    public SpawnPoint[] SpawnPoints
    {
        // Each access searches the children again. The pebbles property builds on it and collects
        // each spawn point's current child pebbles, so a pebble no longer parented under a spawn
        // point is left out.
        get { return GetComponentsInChildren<SpawnPoint> (); }
    }
    public List<Pebble> pebbles
    {
        get
        {
            List<Pebble> myPebbles = new List<Pebble>();
            foreach (var spawnPoint in SpawnPoints)
            {
				foreach (var pebble in spawnPoint.spawns)
				{
					myPebbles.Add(pebble);
				}
            }
            return myPebbles;
        }
    }

    // Use this for initialization
    private void Awake()
    {
        if (type == LevelType.Normal)
        {
            Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("InGame"));
        }
        else if (type == LevelType.FunPark)
        {
            Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("InGameFunPark"));
        }

        if (gameObject.GetComponent<MonsterHandler>())
        {
            Debug.Log("Already have a monster handler");
            // Any handler already on the object is destroyed here. For Normal levels,
            // GetRoundController adds a new one.
            DestroyObject(gameObject.GetComponent<MonsterHandler>());
        }

        StartCoroutine(ScoreManager.Instance.Prewarm());
        StartCoroutine(Initailize());
    }

    private IEnumerator Initailize()
    {
        // Polls every frame because the camera comes from the additively loaded scene, which may
        // not be present yet during Awake.
        while (Camera.main == null || Camera.main.name != "Camera Main")
        {
            yield return null;
        }

        var bounds = GetComponentInChildren<CameraBounds>();
        var mover = FindObjectOfType(typeof(CameraMover)) as CameraMover;

        if (mover == null)
        {
            Debug.LogError("Could not find camera mover");
        }
        else if (type == LevelType.FunPark)
        {
            mover.SetCameraData(bounds.GetBounds(), Camera.main.transform, SpawnPoints);
            mover.enabled = true;
        }
        else
        {
            mover.enabled = false;
        }

		PlayLevelMusic();
    }

	private void PlayLevelMusic()
	{
		AudioClip clip;
		if (PrefabManager.Instance.GetSound(environment, out clip))
		{
			MusicPlayer.Instance.FadeInMusic(clip, 1f);
		}
		else
		{
			Debug.LogError("No sound attached to prefabManager for environment: " + environment.ToString());
		}
	}

	public void OnRestart()
	{
		PlayLevelMusic();
	}

    public IRoundController GetRoundController(TemplateDelegate<bool> onRoundDone)
    {
		if (type == LevelType.Normal)
		{
	        MonsterHandler mHandler = gameObject.AddComponent<MonsterHandler>();
	        winCondition = new KillAllPrinces(mHandler);
	        return new NormalPlayRoundController(onRoundDone, ref mHandler.onMonsterHit, pebbles, mHandler.monsters);
		}
		if (type == LevelType.FunPark)
		{
			FlowerManager flowerManager = gameObject.AddComponent<FlowerManager>();
			winCondition = new PickAllFlowers(flowerManager, SpawnPoints);
			Camera mCamera = Camera.main;

			
			SmoothFollow smoothFollow = mCamera.gameObject.AddComponent<SmoothFollow>();
			// The follow camera's handler is chained onto the delegate, so it receives the same
			// result when the fun-park round ends.
			onRoundDone += smoothFollow.OnRoundDone;
			
			return new FunParkRoundController(onRoundDone, flowerManager, pebbles);
			
		}
		
		winCondition = new NoWinCondition();
		return new NoWinRoundController();
    }
}
