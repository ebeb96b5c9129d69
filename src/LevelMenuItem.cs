/*
 * Level tile. SetData stores a LevelVO and shows the level id and the completed/total enemy count;
 * the id, the count and the eye are visible only for unlocked levels. Update re-applies the locked
 * or unlocked object and the medal every frame, so changes to the stored LevelVO appear without
 * another SetData call.
 */
using UnityEngine;

public class LevelMenuItem : MonoBehaviour {
	public SpriteText levelIdText;
	public SpriteText enemiesText;

	public GameObject medal;
	public GameObject eye;

	public GameObject lockedObject;
	public GameObject unlockedObject;

	private LevelVO data;
	/// <summary>
	/// Hides both objects. When SetData ran before Start, as it does right after Instantiate in
	/// LevelMenu, the first Update turns the correct one back on.
	/// </summary>
	void Start () {
		lockedObject.SetActive(false);
		unlockedObject.SetActive(false);
	}
	
	public void SetData(LevelVO inputData){
		data = inputData;
		enemiesText.Text = data.NumberOfEnemiesCompleted + "/" + data.NumberOfEnemies;
        levelIdText.Text = inputData.LevelId.ToString();

		eye.gameObject.SetActive(data.IsUnlocked);
		medal.gameObject.SetActive(data.haveMedal);

		enemiesText.gameObject.SetActive(data.IsUnlocked);
		levelIdText.gameObject.SetActive(data.IsUnlocked);

		SetActiveObject();
	}

	//Check if unlocked and enable the right gameobject
	private void SetActiveObject(){
		if(data != null){
			if(data.IsUnlocked){
				lockedObject.SetActive(false);
				unlockedObject.SetActive(true);
			}
			else{
				lockedObject.SetActive(true);
				unlockedObject.SetActive(false);
			}

			medal.gameObject.SetActive(data.haveMedal);
		}
	}

	void Update(){
		SetActiveObject();
	}
	
	public LevelVO GetData(){
		return data;
	}
}
