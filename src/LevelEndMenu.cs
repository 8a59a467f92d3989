using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the end-of-level screen. It draws a fading background, stat panels, a score and menu
/// buttons, and on a loss it can switch to a view of the mine field. The fields below are the
/// textures, sounds, styles and screen rectangles it draws from.
/// </summary>
public class LevelEndMenu : BaseMenu
{
	public GUIStyle backgroundStyle;
	
	/// <summary>
	/// Seconds that FadeInBackground takes to raise backgroundFade from 0 to 1. OnGUI uses
	/// backgroundFade as the alpha of the full-screen background box.
	/// </summary>
	public float backgroundFadeTime;
	private float backgroundFade;
	
	public Texture2D winBackground;
	public Texture2D loseBackground;
	
	/// <summary>
	/// scaleInTime sets the delay before ScaleInInterface plays its sound and animations. It is
	/// also the time Update takes to move fullGuiFade across its whole 0 to 1 range, and part of
	/// the wait in ShowField.
	/// </summary>
	public float scaleInTime;
	/// <summary>
	/// Update rewrites this every frame as a lerp from (5,5) to (1,1) by fullGuiFade. OnGUI then
	/// scales the panels by it.
	/// </summary>
	private Vector2 scale;
	
	/// <summary>
	/// Both run from 0 to 1 in ScaleInInterface. bloodsplashScale widens the score background;
	/// buttonsScale slides the button row up into place.
	/// </summary>
	private float bloodsplashScale;
	private float buttonsScale;
	

	public AudioClip winSound;
	public AudioClip loseSound;

	//Button Textures
	public Texture2D backButtonUp;
	public Texture2D backButtonOver;
	public Texture2D backButtonDown;
	
	public Texture2D againButtonUp;
	public Texture2D againButtonOver;
	public Texture2D againButtonDown;
	
	public Texture2D continueButtonUp;
	public Texture2D continueButtonOver;
	public Texture2D continueButtonDown;

	public Texture2D revealMinesButtonUp;
	public Texture2D revealMinesButtonOver;
	public Texture2D revealMinesButtonDown;

	public Texture2D hideMinesButtonUp;
	public Texture2D hideMinesButtonOver;
	public Texture2D hideMinesButtinDown;

	public Texture2D girlSprite;
	public Texture2D bloodSprite;
	public Texture2D scoreBackgroundSprite;

	public GameObject victoryGirlModel;
	public GameObject victoryFlowersModel;
	
	public Texture2D stars1;
	public Texture2D stars2;
	public Texture2D stars3;
	public Texture2D stars4;
	public Texture2D stars5;

	
	
	/// <summary>
	/// Built in Start from the up/over/down textures. OnGUI calls Draw(x, y) each frame and treats
	/// a true result as a click.
	/// </summary>
	private MenuButton backButton;
	private MenuButton againButton;
	private MenuButton continueButton;
	private MenuButton revealButton;
	private MenuButton hideButton;
	
	public Rect statusRect;
	public Rect detailsRect;
	public Rect talliesRect;
	public Rect scoreRect;
	
	public GUIStyle statusHeaderText;
	public GUIStyle statusText;
	public GUIStyle detailsHeaderText;
	public GUIStyle detailsText;
	public GUIStyle talliesHeaderText;
	public GUIStyle talliesText;
	public GUIStyle scoreHeaderText;
	public GUIStyle scoreText;
	
	/// <summary>
	/// True while the mine field is shown. Update then drives fullGuiFade toward 0, which fades the
	/// panels out and scales them up; false drives it back toward 1.
	/// </summary>
	private bool fadeGui = false;
	private float fullGuiFade = 0f;

	/// <summary>
	/// On a win, an empty object is placed 0.7 units above the player and the FollowCamera is aimed
	/// at it, if one is present. The victory models become children of that object and the player
	/// is removed. On a loss only the background texture changes.
	/// </summary>
	private void Start()
	{
		Level.GetHudMaster().Remove();
	
		backButton = new MenuButton(backButtonUp,backButtonOver,backButtonDown);
		againButton = new MenuButton(againButtonUp,againButtonOver,againButtonDown);
		continueButton = new MenuButton(continueButtonUp,continueButtonOver,continueButtonDown);
		revealButton = new MenuButton(revealMinesButtonUp,revealMinesButtonOver,revealMinesButtonDown);
		hideButton = new MenuButton(hideMinesButtonUp,hideMinesButtonOver,hideMinesButtinDown);
		
		StartCoroutine(FadeInBackground());
		StartCoroutine(ScaleInInterface());
		
		scale = new Vector2(100f,100f);
		
		FollowCamera ctr = Camera.mainCamera.GetComponent<FollowCamera>();
		
		if(Statistics.LevelGet(IntStat.levelCompleted)==1)
		{
			backgroundStyle.normal.background = winBackground;
			
			GameObject lookAtMe = new GameObject();
			lookAtMe.transform.position = Level.Player().transform.position + new Vector3(0,0.7f,0);
			
			if(ctr!=null)
			{
				ctr.offsetModifier = 0.7f;
				ctr.target = lookAtMe.transform;
			}
			
			GameObject victoryGirl = (GameObject)GameObject.Instantiate(victoryGirlModel);
			GameObject victoryFlowers = (GameObject)GameObject.Instantiate(victoryFlowersModel);
			
			// gp is the prefab position minus 0.7 up, set as a local position under lookAtMe,
			// which sits at player plus 0.7 up. The world position is then player plus the prefab
			// position. Example: prefab at (1,0,0) ends at player + (1,0,0).
			Vector3 gp = victoryGirl.transform.position - new Vector3(0,0.7f,0);
			Vector3 fp = victoryFlowers.transform.position  - new Vector3(0,0.7f,0);
			
			victoryGirl.transform.parent = lookAtMe.transform;
			victoryFlowers.transform.parent = lookAtMe.transform;
			
			
			victoryGirl.transform.localPosition = gp;
			victoryFlowers.transform.localPosition = fp;

			// The player's position was already read for lookAtMe above, so removing it here does
			// not affect the placement.
			Level.Player().Remove();

		}
		else
		{
			backgroundStyle.normal.background = loseBackground;
		}
		
	}
	
	/// <summary>
	/// Each frame adds deltaTime/backgroundFadeTime. A 2 second fade at 60 fps adds about 0.0083
	/// per frame and takes about 120 frames. The last step may overshoot, so the value is pinned to
	/// 1 afterwards.
	/// </summary>
	private IEnumerator FadeInBackground()
	{
		while(backgroundFade < 1f)
		{
			backgroundFade += (Time.deltaTime / backgroundFadeTime);
			yield return null;
		}
		backgroundFade = 1f;
	}
	
	/// <summary>
	/// After scaleInTime, plays the win or lose clip at the world origin at 0.55 volume. The blood
	/// splash then grows over 0.1 s, and only after that do the buttons take 1.5 s. Lerp clamps t,
	/// and the final assignments pin both values at exactly 1.
	/// </summary>
	private IEnumerator ScaleInInterface()
	{
		yield return new WaitForSeconds(scaleInTime);
		if(Statistics.LevelGet(IntStat.levelCompleted)==1)
		{
			AudioSource.PlayClipAtPoint(winSound,Vector3.zero,0.55f);
		}
		else
		{
			AudioSource.PlayClipAtPoint(loseSound,Vector3.zero,0.55f);
		}
		
		float t = 0;
		while(t < 1f)
		{
			t += (Time.deltaTime / 0.1f);
			bloodsplashScale = Mathf.Lerp(0f,1f,t);
			yield return null;
		}
		bloodsplashScale = 1f;
		
		t = 0f;
		while(t < 1)
		{
			t	+= (Time.deltaTime / 1.5f);
			buttonsScale = Mathf.Lerp(0f,1f,t);
			yield return null;
		}
		buttonsScale = 1f;

	
	}
	
	/// <summary>
	/// fullGuiFade moves by deltaTime/scaleInTime and is clamped to [0,1]. With scaleInTime = 1 it
	/// crosses the range in one second, and at fullGuiFade 0.5 the scale is (3,3).
	/// </summary>
	private void Update()
	{
		if(fadeGui)
			fullGuiFade = Mathf.Max(fullGuiFade - (Time.deltaTime/scaleInTime), 0f);
		else
			fullGuiFade = Mathf.Min(fullGuiFade + (Time.deltaTime/scaleInTime), 1f);
		
		scale = Vector2.Lerp(new Vector2(5f,5f), new Vector2(1f,1f), fullGuiFade);
	}
	
	private void OnGUI()
	{
		// GUI.color alpha fades everything drawn up to the colour reset near the end. The
		// background box is also tinted by backgroundFade, so its alpha combines both values.
		// backgroundColor is then reset so later boxes ignore backgroundFade.
		GUI.color = new Color(1f,1f,1f,fullGuiFade);
		GUI.backgroundColor = new Color(1f,1f,1f,backgroundFade);
		GUI.Box(new Rect(0f,0f,Screen.width, Screen.height),string.Empty, backgroundStyle);
		GUI.backgroundColor = new Color(1f,1f,1f,1f);
		
		float mw = Screen.width * 0.5f;
		float mh = Screen.height * 0.5f;
		
		// The original matrix is kept so it can be restored at the end. The translation moves the
		// GUI origin to the screen centre, so later rect and button positions are offsets from the
		// centre (for example ±300 for the side buttons).
		Matrix4x4 initialMatrix = GUI.matrix;
		Matrix4x4 translationMatrix = Matrix4x4.identity;
        translationMatrix.m03 = mw;
		translationMatrix.m13 = mh;
		GUI.matrix = translationMatrix;
		
		
		// Applies the current scale around the pivot (0, half screen height). At scale 5 the
		// panels are drawn five times larger while fullGuiFade is low.
		GUIUtility.ScaleAroundPivot(scale, new Vector2(0, (Screen.height * 0.5f)));

		GUIStyle bgStyle = new GUIStyle();
		bgStyle.normal.background = scoreBackgroundSprite;
		// Centres the sprite horizontally on scoreRect at full width and places its top 0.4 sprite
		// heights above the rect centre. Only the width is multiplied by bloodsplashScale, so the
		// box grows rightward from a fixed left edge. Example: a 200 px sprite at 0.5 is 100 px
		// wide.
		GUI.Box(new Rect(scoreRect.x + scoreRect.width*0.5f - scoreBackgroundSprite.width*0.5f, scoreRect.y + scoreRect.height*0.5f - scoreBackgroundSprite.height * 0.4f, scoreBackgroundSprite.width * bloodsplashScale,scoreBackgroundSprite.height),string.Empty, bgStyle);
		
		if(continueButton.Draw(400f,500f))
		{
			Debug.Log("To where!?!?!");
		}
		
		// Inside the group, coordinates are relative to statusRect. Win messages are tested in
		// order: no hits, more than 10 kills, fewer than 3 hits, otherwise the last one. For
		// example, 2 hits and 12 kills gives "Fought your way to victory!".
		GUI.BeginGroup(statusRect);
			
			string statusMessage = string.Empty;
			if(Statistics.LevelGet(IntStat.levelCompleted)==1)
			{
				if(Statistics.LevelGet(IntStat.hits)==0)
				{
					statusMessage = "Got the flower without a scratch!";
				}
				else if(Statistics.LevelGet(IntStat.zombiesKilled) > 10)
				{
					statusMessage = "Fought your way to victory!";
				}
				else if(Statistics.LevelGet(IntStat.hits) < 3)
				{
					statusMessage = "Achieved victory!";
				}
				else
				{
					statusMessage = "The struggle is over!";
				}

				
			}
			else if(Statistics.LevelGet(IntStat.deathsByMine)>0)
			{

				// Picks the first message when less than 20 units of the level remained. If no
				// death counter below is positive, statusMessage stays empty.
				if(Statistics.LevelGet(FloatStat.levelLength)-Statistics.LevelGet(FloatStat.distanceTraveled)<20)
				{
					statusMessage = "Dodged so many, stepped on one.";
				}
				else
				{
					statusMessage = "You're everywhere!";
				}
			}
			else if(Statistics.LevelGet(IntStat.deathsByBear)>0)
			{
				statusMessage = "In unBEARable pain.";
			}
			else if(Statistics.LevelGet(IntStat.deathsByWolf)>0)
			{
				statusMessage = "Thrown to the wolves.";
			}
			else if(Statistics.LevelGet(IntStat.deathsByFox)>0)
			{
				statusMessage = "You were outfoxed.";
			}
			else if(Statistics.LevelGet(IntStat.deathsByRabbit)>0)
			{
				statusMessage = "Being nibbled on.";
			}
			else if(Statistics.LevelGet(IntStat.deathsByMushroom)>0)
			{
				statusMessage = "Never eating mushrooms again.";
			}
			else if(Statistics.LevelGet(IntStat.deathsBySnail)>0)
			{
				statusMessage = "Being eaten. Slooowwwwly.";
			}
			else if(Statistics.LevelGet(IntStat.deathsByMineRadius)>0)
			{
				statusMessage = "Somewhere over the horizon.";
			}
			//Header
			GUI.Label(new Rect(0f,0f,statusRect.width/3f,statusRect.height/2f),"Status",statusHeaderText);
			//Body
			GUI.Label(new Rect(statusRect.width/3f,0f,statusRect.width*2f/3f,statusRect.height/2f),statusMessage,statusText);
		
			// Any star count other than 2 to 5 (such as 0, 1 or above 5) falls back to stars1. The
			// texture is drawn at its own size, vertically centred on the lower half of the group.
			Texture2D star = stars1;
			if(Statistics.LevelGet(IntStat.stars)==5)
			{
				star = stars5;
			}else if(Statistics.LevelGet(IntStat.stars)==4)
			{
				star = stars4;
			}else if(Statistics.LevelGet(IntStat.stars)==3)
			{
				star = stars3;
			}else if(Statistics.LevelGet(IntStat.stars)==2)
			{
				star = stars2;
			}
			else
			{
				star = stars1;
			}
			
			GUI.Label(new Rect(0f,statusRect.height/2f,statusRect.width/3f,statusRect.height/2f),"Rating",statusHeaderText);
			GUI.DrawTexture(new Rect(statusRect.width/3f, statusRect.height*0.75f - star.height*0.5f, star.width, star.height), star);
			
		
		GUI.EndGroup();
		
		GUI.BeginGroup(detailsRect);
				
			// The group is split into four rows of height/4. Puzzle and Speed show Mines Cleared
			// and Time in swapped order, with the tallies styles on the first row. Any other kind
			// leaves the first two rows blank.
			if(GameSettings.l.kind == GameSettings.LevelSettings.Kind.Puzzle)
			{
				GUI.Label(new Rect(0f,0f,detailsRect.width/2f,detailsRect.height/4f),"Mines Cleared",talliesHeaderText);
				
				int mc = Statistics.LevelGet(IntStat.minesCleared);
				//Body
				GUI.Label(new Rect(detailsRect.width/2f,0f,detailsRect.width/2f,detailsRect.height/4f),mc+"",talliesText);

				
				GUI.Label(new Rect(0f,detailsRect.height/4f,detailsRect.width/2f,detailsRect.height/4f),"Time",detailsHeaderText);
				
				// The elapsed time is rounded once for both parts. Example: 125.6 s rounds to 126
				// and shows as 2:06, because {0:00} pads the seconds.
				int minutes = Mathf.RoundToInt(Statistics.LevelGet(FloatStat.elapsedTime))/60;
				int seconds = Mathf.RoundToInt(Statistics.LevelGet(FloatStat.elapsedTime))%60;
				
				GUI.Label(new Rect(detailsRect.width/2f,detailsRect.height/4f,detailsRect.width/2f,detailsRect.height/4f),minutes+":"+string.Format("{0:00}",seconds),detailsText);
				
				
			}
			else if(GameSettings.l.kind == GameSettings.LevelSettings.Kind.Speed)
			{
				
				GUI.Label(new Rect(0f,0f,detailsRect.width/2f,detailsRect.height/4f),"Time",talliesHeaderText);

				int minutes = Mathf.RoundToInt(Statistics.LevelGet(FloatStat.elapsedTime))/60;
				int seconds = Mathf.RoundToInt(Statistics.LevelGet(FloatStat.elapsedTime));
				seconds %= 60;
				
				GUI.Label(new Rect(detailsRect.width/2f,0f,detailsRect.width/2f,detailsRect.height/4f),minutes+":"+string.Format("{0:00}",seconds),talliesText);

				GUI.Label(new Rect(0f,detailsRect.height/4f,detailsRect.width/2f,detailsRect.height/4f),"Mines Cleared",detailsHeaderText);
				
				int mc = Statistics.LevelGet(IntStat.minesCleared);
				//Body
				GUI.Label(new Rect(detailsRect.width/2f,detailsRect.height/4f,detailsRect.width/2f,detailsRect.height/4f),mc+"",detailsText);

				
			}
			

			
			
			
				GUI.Label(new Rect(0f,detailsRect.height*2f/4f,detailsRect.width/2f,detailsRect.height/4f),"Progress",detailsHeaderText);
				// Percentage of the level length travelled, rounded and capped at 100. Example: 45
				// of 60 units gives 75%.
				int distance = Mathf.RoundToInt((Statistics.LevelGet(FloatStat.distanceTraveled) / Statistics.LevelGet(FloatStat.levelLength)) * 100f);
				distance = Mathf.Min(distance,100);
				GUI.Label(new Rect(detailsRect.width/2f,detailsRect.height*2f/4f,detailsRect.width/2f,detailsRect.height/4f),distance+"%",detailsText);
				
				
				GUI.Label(new Rect(0f,detailsRect.height*3f/4f,detailsRect.width/2f,detailsRect.height/4f),"Hits Taken",detailsHeaderText);
				GUI.Label(new Rect(detailsRect.width/2f,detailsRect.height*3f/4f,detailsRect.width/2f,detailsRect.height/4f),Statistics.LevelGet(IntStat.hits)+"",detailsText);
				
				
		GUI.EndGroup();
		
		
		// Drawn before BeginGroup, so the position is in outer coordinates: 10 px right of the
		// tallies centre and 4.9/6 of its height down, behind the tallies text.
		GUI.DrawTexture(CenteredImage(talliesRect.x + talliesRect.width/2f + 10f,talliesRect.y + talliesRect.height*4.9f/6f,bloodSprite),bloodSprite);
		
		GUI.BeginGroup(talliesRect);
		
		
		// The loop keeps a key only when its count is strictly higher, so on a tie the entry
		// visited first stays. When every count is 0 it still shows the first visited entry with
		// "x 0".
		Dictionary<string,int> powerups = new Dictionary<string, int>();
		powerups.Add("Shotgun",Statistics.LevelGet(IntStat.shotgunUsed));
		powerups.Add("Lure",Statistics.LevelGet(IntStat.lureUsed));
		powerups.Add("Revealer",Statistics.LevelGet(IntStat.revealerUsed));
		powerups.Add("Bomb",Statistics.LevelGet(IntStat.bombUsed));
		powerups.Add("Invincible",Statistics.LevelGet(IntStat.invincibleUsed));
		powerups.Add("Health",Statistics.LevelGet(IntStat.healthCollected));
		
		string mostPowerupUsed = string.Empty;
		foreach(KeyValuePair<string,int> pu in powerups)
		{
			if(mostPowerupUsed == string.Empty || pu.Value > powerups[mostPowerupUsed])
			{
				mostPowerupUsed = pu.Key;
			}
		}

		//Header
		GUI.Label(new Rect(0f,0f,talliesRect.width/2f,talliesRect.height/3f),"Favourite Powerup",talliesHeaderText);
		//Body
		GUI.Label(new Rect(talliesRect.width/2f,0f,talliesRect.width/2f,talliesRect.height/3f),mostPowerupUsed + " x " + powerups[mostPowerupUsed],talliesText);

		
		//Best Combo
		float shotgunKillScore = Statistics.LevelGet(IntStat.mostZombiesKilledWithOneShotgun) * 1f;
		float bombKillScore = Statistics.LevelGet(IntStat.mostZombiesKilledWithOneBomb) * 1.2f;
		float lureKillScore = Statistics.LevelGet(IntStat.mostZombiesKilledWithOneLure) * 1.9f;
		float consecutiveKillScore = Statistics.LevelGet(IntStat.zombiesKilledInARow) * 0.5f;
		
		// Each combo's count is weighted (shotgun 1, bomb 1.2, lure 1.9, in a row 0.5) and a
		// branch needs a strict win. Example: 4 shotgun (4.0), 3 bomb (3.6), 2 lure (3.8) and 7 in
		// a row (3.5) picks the shotgun. If two top scores tie, no branch matches and the label
		// stays empty.
		string bestCombo = string.Empty;
		if(shotgunKillScore > bombKillScore && shotgunKillScore > lureKillScore && shotgunKillScore > consecutiveKillScore)
			bestCombo = Statistics.LevelGet(IntStat.mostZombiesKilledWithOneShotgun) + " zombies with one Shotgun Shell!";
		else if(bombKillScore > shotgunKillScore && bombKillScore > lureKillScore && bombKillScore > consecutiveKillScore)
			bestCombo = Statistics.LevelGet(IntStat.mostZombiesKilledWithOneBomb) + " zombies with one Bomb!";
		else if(lureKillScore > shotgunKillScore && lureKillScore > bombKillScore && lureKillScore > consecutiveKillScore)
			bestCombo = Statistics.LevelGet(IntStat.mostZombiesKilledWithOneLure) + " zombies with one Lure!";
		else if(consecutiveKillScore > shotgunKillScore && consecutiveKillScore > bombKillScore && consecutiveKillScore > lureKillScore)
			bestCombo = Statistics.LevelGet(IntStat.zombiesKilledInARow) + " zombies in a row!";
			
		//Header
		GUI.Label(new Rect(0f,talliesRect.height/3f,talliesRect.width/2f,talliesRect.height/3f),"Best Combo",talliesHeaderText);
		//Body
		GUI.Label(new Rect(talliesRect.width/2f,talliesRect.height/3f,talliesRect.width/2f,talliesRect.height/3f),bestCombo,talliesText);

		
		
		//Header
		GUI.Label(new Rect(0f,talliesRect.height*2f/3f,talliesRect.width/2f,talliesRect.height/3f),"Zombies Killed",talliesHeaderText);
		//Body
		GUI.Label(new Rect(talliesRect.width/2f,talliesRect.height*2f/3f,talliesRect.width/2f,talliesRect.height/3f),Statistics.LevelGet(IntStat.zombiesKilled)+"",talliesText);
		
		GUI.EndGroup();
		
		
		// GUILayout stacks the header and the inventory score inside scoreRect.
		GUILayout.BeginArea(scoreRect);
			//Header
			GUILayout.Label("SCORE",scoreHeaderText);
			//Body
			GUILayout.Label(Level.GetInventory().score+"",scoreText);
		GUILayout.EndArea();
		
		// Reset so the buttons are drawn at full opacity whatever fullGuiFade is.
		GUI.color = Color.white;
		
		// Replaces the scaled matrix, so the buttons ignore scale. The y offset starts 20% of the
		// screen height lower and slides to 0 as buttonsScale reaches 1. Example: an 800 px screen
		// at 0.5 is 80 px lower.
		Matrix4x4 extraTranslationMatrix = translationMatrix;
		extraTranslationMatrix.m13 = (Screen.height * 0.5f) + Mathf.Lerp(Screen.height*0.2f,0f,buttonsScale);
		GUI.matrix = extraTranslationMatrix;

		
		// Only after a loss: Reveal raises the camera offset, runs ShowField and sets fadeGui.
		// Hide sets the offset back to 1 and clears fadeGui, so the panels fade back in.
		if(Statistics.LevelGet(IntStat.levelCompleted)==0){
			if(!fadeGui)
			{
				if(revealButton.Draw(0f,225f)){
					Camera.mainCamera.GetComponent<FollowCamera>().offsetModifier = 1.3f;
					StartCoroutine(ShowField());
					fadeGui = true;
				}
			}
			else
			{
				if(hideButton.Draw(0f,225f)){
					Camera.mainCamera.GetComponent<FollowCamera>().offsetModifier = 1f;
					fadeGui = false;
				}
			}
		}
		
		if(backButton.Draw(-300f,250f))
		{
			Click();
			Application.LoadLevel("mainMenu");
		}
		
		if(againButton.Draw(300f,250f))
		{
			Click();
			Application.LoadLevel("main");
		}
		
		// Restored so GUI drawn after this menu is not translated.
		GUI.matrix = initialMatrix;
		
	}
	
	/// <summary>
	/// ShowSolution runs once at once and again after scaleInTime + 0.25 s. Each call uses the
	/// camera's lastTargetPosition at that moment.
	/// </summary>
	private IEnumerator ShowField()
	{
		Level.Field().ShowSolution(Camera.mainCamera.GetComponent<FollowCamera>().lastTargetPosition);
		yield return new WaitForSeconds(scaleInTime + 0.25f);
		Level.Field().ShowSolution(Camera.mainCamera.GetComponent<FollowCamera>().lastTargetPosition);
		
	}
	
	/// <summary>
	/// Returns a rect of the image's pixel size centred on (x, y). Example: a 64×32 image at
	/// (100,100) gives (68, 84, 64, 32).
	/// </summary>
	private Rect CenteredImage(float x, float y, Texture2D image)
	{
		return new Rect(x - image.width * 0.5f, y - image.height*0.5f, image.width, image.height);
	}
}
