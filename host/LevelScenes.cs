// The start: the level scenes (one per settings record), InGame and InGameFunPark, built in code.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterLevelScenes()
	{
	}
}
