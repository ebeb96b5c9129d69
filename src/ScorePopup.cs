/*
 * Pooled floating score text that starts hidden at zero scale. SetPoints colours, sizes and grows
 * it by point tier, then shrinks it back to zero after the show time.
 */
using UnityEngine;
using System.Collections;
	
public class ScorePopup : MonoBehaviour
{
	private SpriteText text;
	
	public Color smallColor = Color.white;
	public Color mediumColor = Color.yellow;
	public Color bigColor = Color.green;
	
	private int mediumLimit = 5000;
	private int bigLimit = 10000;
	
	private const float smallSize = 0.7f;
	private const float mediumSize = 0.8f;
	private const float bigSize = 1.0f;
	
	private const float smallTime = 0.8f;
	private const float mediumTime = 1.0f;
	private const float bigTime = 1.5f;
	
	private void Awake()
	{
		text = gameObject.GetComponent<SpriteText>();
    	transform.localScale = Vector3.zero;
	}
	
	public void SetPoints(int points, int multiplier, float timeAdjust, float sizeFactor)
	{
		var sMultiplier = "";
		if (multiplier > 1)
			sMultiplier += multiplier.ToString() + "x";
		
		
		float showTime = smallTime;
		float showSize = smallSize;
		Color showColor = smallColor;
		
		// Tiers are chosen by base points: 10000 and up is big, 5000 to 9999 is medium, and
		// anything lower is small. A WinState pebble bonus of 5000 with timeAdjust 0.7 shows
		// medium for 0.7 seconds.
		if (points >= bigLimit)
		{
			showSize = bigSize;
			showTime = bigTime;
			showColor = bigColor;
		}
		else if (points >= mediumLimit)
		{
			showSize = mediumSize;
			showTime = mediumTime;
			showColor = mediumColor;
		}
		showTime *= timeAdjust;
		
		text.Color = showColor;
		text.Text = sMultiplier + ValueFormatter.formatScore(points);
		
		// At exactly 480 by 320, the scale is set at once and a timed coroutine hides the popup.
		// Stopping the earlier coroutine first keeps a reused popup from being hidden early.
		if (Screen.width == 480 && Screen.height == 320)
		{
			StopCoroutine("CompleteDelay");
            this.gameObject.transform.localScale = Vector3.one * showSize * sizeFactor;
			StartCoroutine("CompleteDelay", showTime);
		}
		else
		{
			// On other screens, iTween animates the growth and sends Complete when it finishes.
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one * showSize * sizeFactor, "time", showTime, "easetype", "easeOutElastic", "oncomplete", "Complete"));
		}
	}
	
	private IEnumerator CompleteDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		Complete();
	}
	
	private void Complete()
    {
        transform.localScale = Vector3.zero;
    }
}
