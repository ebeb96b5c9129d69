using UnityEngine;

/// <summary>
/// The fun-park level menu on the "FlowerPark" panel. Each FlowerLevelItem shows the fun park at
/// its order (0 is the first record) in GameSave.FunParks. Tapping an unlocked park plays
/// "funpark_&lt;id&gt;" through the Loading scene and returns to this panel afterwards.
/// </summary>
public class FlowerParkMenu : MonoBehaviour
{
	private FlowerLevelItem[] items;

	void Awake()
	{
		items = GetComponentsInChildren<FlowerLevelItem>();
		foreach (FlowerLevelItem item in items)
		{
			FlowerLevelItem tapped = item;
			foreach (UIButton button in item.unlocked.GetComponentsInChildren<UIButton>())
			{
				button.AddInputDelegate((ref POINTER_INFO ptr) =>
				{
					if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
					{
						Play(tapped);
					}
				});
			}
		}
	}

	/// <summary>
	/// Refreshed on every visit, so tickets found since show up unlocked.
	/// </summary>
	void OnEnable()
	{
		foreach (FlowerLevelItem item in items)
		{
			item.SetData(GameSave.Instance.FunParks[item.order]);
		}
	}

	void Play(FlowerLevelItem item)
	{
		if (TicketVO.IsTicketUnlocked(item.GetLevelId()))
		{
			PersistantGameData.Instance.SetValue(MenuController.InitialPanelKey, MenuController.FlowerParkPanelName);
			PersistantGameData.Instance.SetValue(Loading.loadingKey, "funpark_" + item.GetLevelId());

			Application.LoadLevelAdditive(SceneHelper.GetCorrectScene("Loading"));
		}
	}
}
