/*
 * Builds the in-game HUD from prefabs and is the one place game code updates it through. Start
 * instantiates each icon, counter and the vignette copy, and the Set methods forward values to
 * those instances. Update keeps the progress bar tied to the level director. Remove destroys every
 * created object and then this one, so Remove and the setters rely on Start having run first.
 */
using UnityEngine;
public class HUDMaster : MonoBehaviour 
{
		public CounterIcon lureIconPrefab;
		public CounterIcon landmineIconPrefab;
		public RadarButtonIcon radarIconPrefab;
		private CounterIcon lureIcon;
		private CounterIcon landmineIcon;
		private RadarButtonIcon radarIcon;
	
		public HealthIndicator healthIndicatorIconPrefab;
		private HealthIndicator healthIndicator;
	
		public ShotgunIndicator shotgunIndicatorPrefab;
		private ShotgunIndicator shotgunIndicator;

		public ScoreCounter scoreCounterPrefab;
		public SimpleIcon scoreCounterBackgroundPrefab;
		private ScoreCounter scoreCounter;
		
		public SimpleIcon progressBackgroundPrefab;
		public ProgressIndicator progressIndicatorPrefab;
		private SimpleIcon progressBackground;
		private ProgressIndicator progressIndicator;

		public GUITexture vignette;
		private GUITexture vignetteCopy;
		
		private void Start()
		{
			lureIcon = (CounterIcon)Object.Instantiate(lureIconPrefab);
			landmineIcon = (CounterIcon)Object.Instantiate(landmineIconPrefab);
			radarIcon = (RadarButtonIcon)Object.Instantiate(radarIconPrefab);
			healthIndicator = (HealthIndicator)Object.Instantiate(healthIndicatorIconPrefab);
			scoreCounter = (ScoreCounter)Object.Instantiate(scoreCounterPrefab);
			shotgunIndicator = (ShotgunIndicator)Object.Instantiate(shotgunIndicatorPrefab);
			progressBackground = (SimpleIcon)Object.Instantiate(progressBackgroundPrefab);
			progressIndicator = (ProgressIndicator)Object.Instantiate(progressIndicatorPrefab);
			vignetteCopy = (GUITexture)Object.Instantiate(vignette);
		}
	
		public void Remove()
		{
			Destroy(lureIcon.gameObject);
			Destroy(landmineIcon.gameObject);
			Destroy(radarIcon.gameObject);
			Destroy(healthIndicator.gameObject);
			Destroy(scoreCounter.gameObject);
			Destroy(shotgunIndicator.gameObject);
			Destroy(progressBackground.gameObject);
			Destroy(progressIndicator.gameObject);
			Destroy(vignetteCopy.gameObject);
			Destroy(gameObject);
		}
		
		private void Update()
		{
			// This runs every frame while a director exists, so a value passed to SetProgress is
			// overwritten on the next frame.
			if(Level.Director()!=null) progressIndicator.setProgress(Level.Director().progressPct);
		}
		
		/// <summary>
		/// Returns true while the mouse pointer is over the radar button, which also handles its
		/// own click.
		/// </summary>
		public bool CheckInput()
		{
			return radarIcon.CheckInput();
		}
		
		public void SetScore(int score)
		{
			scoreCounter.SetScore(score);
		}
		
		public void SetLures(int count)
		{
			lureIcon.setTally(count);
			// A count of zero or below slides the icon out of view, but the tally is still updated
			// so it is correct when the icon returns.
			if (count>0) lureIcon.UnHide();
			else lureIcon.Hide();
		}
		
		public void SetBombs(int count)
		{
			landmineIcon.setTally(count);
			if (count>0) landmineIcon.UnHide();
			else landmineIcon.Hide();
		}
		
		public void SetRadars(int count)
		{
			radarIcon.setTally(count);
			if (count>0) radarIcon.UnHide();
			else radarIcon.Hide();
		}
		
		public void SetHealth(int count)
		{
			// Health has no hide step, so the indicator stays visible at any count.
			healthIndicator.setHealth(count);
		}
		
		public void SetShotgunRounds(int count)
		{
			shotgunIndicator.setRounds(count);
			if (count>0) shotgunIndicator.UnHide();
			else shotgunIndicator.Hide();
		}
		
		public void SetProgress(float percent)
		{
			progressIndicator.setProgress(percent);
		}
}
