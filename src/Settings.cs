	
/// <summary>
/// Static switches read by other classes: setting PanoramaActive false makes CameraPanorama skip to
/// its last point, and ForceFullVersion gates GameAPI's score saving and availability check.
/// </summary>
public static class Settings
{
	public static readonly bool SandboxMode  			= false;
	
	public static readonly bool PanoramaActive 			= true;
	
	public static readonly bool IAPSamsung				= false;
	
	public static readonly bool ForceUnlockLevels		= false;
	public static readonly bool ForceFreshStart			= false;
	public static readonly bool ForceFullVersion		= true;

	public static readonly string AndroidGoogleIAPFull 	= "YOUR_GOOGLE_PLAY_LICENSE_KEY_FULL";
	public static readonly string AndroidGoogleIAPFree 	= "YOUR_GOOGLE_PLAY_LICENSE_KEY_FREE";
}
