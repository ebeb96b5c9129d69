/*
 * On each enable, shows the localized total ticket score once localization is ready; otherwise
 * leaves the text unchanged.
 */
using UnityEngine;

public class WorldMenuItemFunpark : MonoBehaviour 
{
    public SpriteText scoreText;

    void OnEnable()
    {
        if (Localization.isReady)
        {
            scoreText.Text = Localization.GetLocalizedPhrase("SCORE") + " " + ValueFormatter.formatScore(TicketVO.ScoreTotal());
        }
    }
}
