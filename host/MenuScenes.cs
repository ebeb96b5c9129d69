// The start: the menu scenes (Splash, MainMenu, Loading, Movie), built in code.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterMenuScenes()
	{
	}
}
