/*
 * Shows the end-of-level results screen, with a count that rises and a score that rolls up.
 * Display resets the texts and records the new score and whether it beats the old one. It also
 * plays the win music and hides the main camera after 0.4 s. It then starts CountNum with the
 * number of special flowers picked in the flower park, or of monsters killed elsewhere. CountNum
 * counts up to that number and, outside the flower park, awards a medal when everything was
 * collected. It then starts ScoreTicking, which rolls the score up and shows the highscore effects
 * when the score was beaten. OnDisable turns the camera back on and resets the medal, highscore
 * and pebble images.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Win screen.
/// </summary>
public class WinScreen : MonoBehaviour 
{
	public bool flowerPark;
	/// <summary>
	/// The win song.
	/// </summary>
	public AudioClip winSong, scoreSound, medalSound, highscoreSound, monsterCountUpSound;
	
	/// <summary>
	/// The num text.
	/// </summary>
	public SpriteText numText, totalText;
	
	
	public SpriteText scoreText, highscore, totalScoreLabel;
	
	public PackedSprite imageMedal, imageHighscore;
	
	/// <summary>
	/// The image ticket.
	/// </summary>
	public UIBtnChangePanel imageTicket;
	
	public ParticleEmitter starEmitter, starEmitterSmall;
	
	public PackedSprite hideOnHighscorePebble1, hideOnHighscorePebble2, hideOnHighscorePebble3;
	
	public EZScreenPlacement levelText;
	
	/// <summary>
	/// Display the specified score and gotTicket.
	/// </summary>
	/// <param name='score'>
	/// Score.
	/// </param>
	/// <param name='gotTicket'>
	/// Got ticket.
	/// </param>
	public void Display(int score, int oldScore, bool gotTicket, int numMonstersKilled,int totalNumMonsters )
	{
		HUD hud = FindObjectOfType(typeof(HUD)) as HUD;
		hud.ingamePauseButton(false);
		StartCoroutine(DisableCamera(0.4f));
		if(numText!=null)
		{
			numText.Text="0";
		}
		if(scoreText!=null)
		{
			scoreText.Text="0";
		}
		this.newScore = score;
		// A score equal to the old one is not a new highscore.
		this.isNewHighscore = newScore > oldScore;
		this.totalScoreLabel.Text = Localization.GetLocalizedPhrase("WINSCREEN_HIGHSCORE");
		this.highscore.Text = ValueFormatter.formatScore( oldScore );
		// Frame 1 of animation 0 marks a new highscore and frame 0 marks none; pausing keeps that
		// frame on screen.
		this.imageHighscore.PlayAnim(0,isNewHighscore? 1:0);
		this.imageHighscore.PauseAnim();
		
		if( imageTicket!=null) 
		{
			this.imageTicket.Hide(!gotTicket);
		}
		
		MusicPlayer.Instance.FadeInMusic(winSong, 0, false);

		if(this.flowerPark) 
		{
			FlowerManager manager = FindObjectOfType(typeof(FlowerManager)) as FlowerManager;	
			if(totalText!=null)
			{
				totalText.Text ="/"+manager.numSpecialFlowers;
			}
			// The flag is true only when every special flower was picked.
			StartCoroutine( CountNum(manager. numSpecialPickedUp, manager.numSpecialPickedUp>=manager.numSpecialFlowers));
		} 
		else 
		{
			if(totalText!=null)
			{
				totalText.Text = "/"+GameSave.Instance.SelectedLevel.NumberOfEnemies;
			}
			// The flag is true only when at least every enemy of the selected level was killed.
			StartCoroutine( CountNum(numMonstersKilled, numMonstersKilled>= GameSave.Instance.SelectedLevel.NumberOfEnemies) );		
		}
		this.levelText.PositionOnScreen();
	}
	
	private IEnumerator DisableCamera(float delay)
	{
		yield return new WaitForSeconds(delay);
		// The camera is kept so OnDisable can turn it back on; if the screen is disabled before
		// this runs, no camera is restored.
		cam = Camera.main;
		if(cam !=null) {
			cam.enabled=false;
		}
	}
	
	private void OnDisable()
	{
		if(cam !=null) {
			cam.enabled=true;
		}
		if(imageMedal != null) 
		{
			imageMedal.Hide(true);
		}
		if( imageHighscore!=null )
		{
			imageHighscore.Hide(true);
		}
		if( totalText!= null) 
		{
			totalText.Hide(false);
		}
		if(hideOnHighscorePebble1 != null) 
		{
			hideOnHighscorePebble1.Hide(false);
		}
		if(hideOnHighscorePebble2 != null) 
		{
			hideOnHighscorePebble2.Hide(false);
		}
		if(hideOnHighscorePebble3 != null) 
		{
			hideOnHighscorePebble3.Hide(false);
		}
	}
	
	private IEnumerator CountNum(int goal, bool isAll)
	{
		yield return new WaitForSeconds(0.5f);
		
		// Each step waits a fifth of the count-up sound's length, and a goal of 0 skips the loop.
		for(int i = 1; i<=goal; i++) {
			AudioSource.PlayClipAtPoint(monsterCountUpSound,Vector3.zero,1);	
			numText.Text=i.ToString();
			iTween.ScaleFrom(numText.gameObject, numText.gameObject.transform.localScale * 1.1f, 0.5f);
			yield return new WaitForSeconds(monsterCountUpSound.length * 0.2f);
		}
		if(isAll) 
		{
			StartCoroutine(DelayedEmitter( 0.35f ));
			if(!flowerPark)
			{
				totalText.Hide(true);
				imageMedal.Hide(false);
				iTween.MoveFrom(imageMedal.gameObject, imageMedal.transform.position + Vector3.right * 10, 0.25f);
				iTween.ScaleFrom(numText.gameObject, numText.gameObject.transform.localScale * 2, 1);
				AudioSource.PlayClipAtPoint(medalSound, Vector3.zero, 1);
				scoreText.Text = ValueFormatter.formatScore((int)ScoreManager.PointType.MedalOfHonor);
				iTween.ScaleFrom(scoreText.gameObject, scoreText.gameObject.transform.localScale * 2, 1.5f);
			}
		}
		
		
		// With the medal, the roll-up starts from the medal's point value, which is already shown;
		// otherwise it starts from 0.
		StartCoroutine(ScoreTicking( isAll && !flowerPark ? (int)ScoreManager.PointType.MedalOfHonor : 0, this.newScore, this.isNewHighscore  ));
	}
	
	private IEnumerator ScoreTicking(int startScore, int goalScore,bool isHighscore )
	{
		yield return new WaitForSeconds(0.9f);
		
		AudioSource.PlayClipAtPoint(scoreSound, Vector3.zero, 1);
		
		float animTime = scoreSound.length * 0.5f;
		float currentTime = 0;
		// For example, with a 2 s sound animTime is 1 s, so after 0.5 s of added smoothDeltaTime a
		// climb from 0 to 1000 reads 500.
		int current = startScore;
		float delayTimer = scoreSound.length / goalScore;
		while(current < goalScore)
		{
			scoreText.Text = ValueFormatter.formatScore(current);
			// The value grows from startScore to goalScore over half of scoreSound's length.
			current = (int) Mathf.Lerp(startScore, goalScore, Mathf.InverseLerp(0, animTime, currentTime));
			// The clock advances by smoothDeltaTime once per pass, not by the delayTimer that was
			// waited.
			currentTime += Time.smoothDeltaTime;
			yield return new WaitForSeconds(delayTimer);
		}
		
		// Each pass shows the value before working out the next one, so the exact goal is written
		// here after the loop.
		scoreText.Text = ValueFormatter.formatScore(goalScore);
		
		if(isHighscore)
		{
			StartCoroutine(DelayedEmitter(0.35f));
			
			imageHighscore.Hide(false);
			
			iTween.MoveFrom(imageHighscore.gameObject, imageHighscore.transform.position + Vector3.right * 10, 0.5f);
			iTween.ScaleFrom(highscore.gameObject, highscore.gameObject.transform.localScale * 2, 1.5f);
			
			highscore.Text = ValueFormatter.formatScore(goalScore);
			// Only pebbles 2 and 3 are hidden for a highscore; pebble 1 stays visible.
			hideOnHighscorePebble2.Hide(true);
			hideOnHighscorePebble3.Hide(true);
			AudioSource.PlayClipAtPoint(highscoreSound, Vector3.zero, 1);
		}
	}
	
	private IEnumerator DelayedEmitter(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Both emitters burst after the delay, for the medal and for a new highscore.
		starEmitterSmall.Emit();
		starEmitter.Emit();
	}
    
    /// <summary>
    /// These are set by Display and read when CountNum starts ScoreTicking.
    /// </summary>
    private int newScore;
    private bool isNewHighscore;
	private Camera cam;
}
