/*
 * Builds a version label at runtime: Awake adds a SpriteText reading "V 0.42 (10)" from the
 * constants and an EZScreenPlacement anchoring it to the screen's top-right corner.
 */
using UnityEngine;

public class VersionDisplay : MonoBehaviour {
	
	public const int BUILD = 10;
	public const int MAJOR_VERSION = 0;
	public const int MINOR_VERSION = 42;
	
	SpriteText spriteText;
	EZScreenPlacement placement;

	void Awake () {
		spriteText = gameObject.AddComponent<SpriteText>();
		spriteText.Anchor = SpriteText.Anchor_Pos.Upper_Right;
		spriteText.Text = string.Format("V {0}.{1} ({2})",MAJOR_VERSION,MINOR_VERSION,BUILD);
		spriteText.SetCharacterSize(0.4f);
		spriteText.SetColor(new Color(0.0f, 0.0f, 0.0f,1.0f));
		
		placement = gameObject.AddComponent<EZScreenPlacement>();
		placement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
		placement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.SCREEN_TOP;
		// Offsets the text 10 units from the right and top edges it is anchored to.
		placement.screenPos[0]= -10;
		placement.screenPos[1]= -10; 
		
	}

}
