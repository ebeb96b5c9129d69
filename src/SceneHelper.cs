/// <summary>
/// Gives the scene to load for a scene name. There is one build of every scene, so the name is
/// the scene itself (and applying it twice gives the same name).
/// </summary>
public static class SceneHelper
{
	public static string GetCorrectScene(string sceneName)
	{
		return sceneName;
	}
}
