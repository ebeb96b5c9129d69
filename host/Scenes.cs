// The start: registers every scene the game loads by name; each is built in code (see MenuScenes.cs and
// LevelScenes.cs) with just the objects and Inspector values the scripts look up or bind.
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		RegisterMenuScenes();
		RegisterLevelScenes();
	}
}
