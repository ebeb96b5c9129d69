using UnityEngine;
using System.Collections;

/// <summary>
/// Colours the main camera's background, at once or faded over time. A fade runs on a changer
/// added to the camera's object, so it ends with the camera's scene.
/// </summary>
public class BackgroundColorChanger : MonoBehaviour
{
	public enum BackgroundColor
	{
		Forest,
		Cave,
		Industry
	}

	public static Color ForestColor = new Color(0.62f, 0.80f, 0.45f, 1f);
	public static Color CaveColor = new Color(0.24f, 0.22f, 0.36f, 1f);
	public static Color IndustryColor = new Color(0.55f, 0.50f, 0.46f, 1f);
	public static Color InGameLooseColor = new Color(0.35f, 0.12f, 0.12f, 1f);

	private Camera cam;

	public static Color GetColorByScreen(BackgroundColor screen)
	{
		switch (screen)
		{
			case BackgroundColor.Cave:
				return CaveColor;
			case BackgroundColor.Industry:
				return IndustryColor;
		}
		return ForestColor;
	}

	/// <summary>
	/// Sets the colour at once and stops a running fade. A scene without a main camera has no
	/// background to colour.
	/// </summary>
	public static void ChangeColor(Color color)
	{
		BackgroundColorChanger changer = GetChanger();
		if (changer != null)
		{
			changer.StopAllCoroutines();
			changer.cam.backgroundColor = color;
		}
	}

	public static void FadeToColor(Color color, float seconds)
	{
		BackgroundColorChanger changer = GetChanger();
		if (changer != null)
		{
			changer.StopAllCoroutines();
			changer.StartCoroutine(changer.Fade(color, seconds));
		}
	}

	private static BackgroundColorChanger GetChanger()
	{
		Camera main = Camera.main;
		if (main == null)
		{
			return null;
		}

		BackgroundColorChanger changer = main.GetComponent<BackgroundColorChanger>();
		if (changer == null)
		{
			changer = main.gameObject.AddComponent<BackgroundColorChanger>();
			changer.cam = main;
		}
		return changer;
	}

	private IEnumerator Fade(Color color, float seconds)
	{
		Color from = cam.backgroundColor;
		for (float t = 0f; t < seconds; t += Time.deltaTime)
		{
			cam.backgroundColor = Color.Lerp(from, color, t / seconds);
			yield return null;
		}
		cam.backgroundColor = color;
	}
}
