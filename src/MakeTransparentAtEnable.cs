/*
 * Tints this object's material to match the level. On awake and on every enable, the color is
 * first set to transparent black; then FadeIn chooses the forest color for fun park levels, or
 * otherwise the color for the level's environment.
 */
using UnityEngine;

public class MakeTransparentAtEnable : MonoBehaviour {

	private Level level;

	void Awake() {
		level = FindObjectOfType(typeof(Level)) as Level;

        renderer.material.color = new Color(0, 0, 0, 0);

        FadeIn();
	}

	private void FadeIn() {
		// With no Level in the scene, or an environment outside the three cases, the color stays
		// transparent black.
		if (level != null) {
            if (level.type == LevelType.FunPark) {
                renderer.material.color = BackgroundColorChanger.ForestColor;
            }
            else {
                switch (level.environment) {
                    case EnvironmentType.Forest:
                        renderer.material.color = BackgroundColorChanger.ForestColor;
                        break;
                    case EnvironmentType.Cave:
                        renderer.material.color = BackgroundColorChanger.CaveColor;
                        break;
                    case EnvironmentType.Industry:
                        renderer.material.color = BackgroundColorChanger.IndustryColor;
                        break;
                }
            }
		}
	}

	void OnEnable() {
        renderer.material.color = new Color(0, 0, 0, 0);
		FadeIn();
	}
}
