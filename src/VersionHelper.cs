/// <summary>
/// Store links of the game's editions.
/// </summary>
public static class VersionHelper
{
	public static string GetFullVersionGooglePlayUrl()
	{
		return "https://play.google.com/store/apps/details?id=YOUR_FULL_VERSION_PACKAGE_NAME";
	}
}
