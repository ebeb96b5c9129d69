/*
 * Sizes the attached scroll list's viewable area to the screen: 250 wide on a 480x320 screen, 500
 * wide otherwise, and always the full screen height. Screens taller than 1000 pixels also get a
 * small shift to the left.
 */
using UnityEngine;

/// <summary>
/// Scroll size fixer.
/// </summary>
public class ScrollSizeFixer : MonoBehaviour
{
	private UIScrollList scrollList;
	
	private void Awake()
	{
		this.scrollList = GetComponent<UIScrollList>();
		int viewableWidth = 500;
		if(Screen.width == 480 && Screen.height == 320)
		{
			viewableWidth = 250;
		}
		if(Screen.height > 1000)
		{
			Debug.Log("TWEAK FOR IPAD");
			transform.localPosition = new Vector3(-2,0,0);
		}
		scrollList.viewableArea[0]=viewableWidth;
		scrollList.viewableArea[1]=Screen.height;
	}
}
