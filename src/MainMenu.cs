using UnityEngine;
using System.Collections;

public class MainMenu : BaseMenu {

    public const float N_SCREENWIDTH=800f;
    public const float N_SCREENHEIGHT=600f;

    #region Version
    public int MAJORVERSION;
    public int MINORVERSION;
    #endregion

    public GUIStyle userStyle;
    private GUIStyle userShadowStyle;
    public GUIStyle levelButtonStyle;
	
	public Texture2D titleSlide;
    public Texture2D background;
    public Texture2D storyButtonUp;
	public Texture2D storyButtonOver;
	public Texture2D storyButtonDown;
	public Texture2D arcadeButtonUp;
	public Texture2D arcadeButtonOver;
	public Texture2D arcadeButtonDown;
	public Texture2D tutorialButtonUp;
	public Texture2D tutorialButtonOver;
	public Texture2D tutorialButtonDown;
	public Texture2D optionsButtonUp;
	public Texture2D optionsButtonOver;
	public Texture2D optionsButtonDown;
	public Texture2D credits;
	public Texture2D backButtonUp;
	public Texture2D backButtonOver;
	public Texture2D backButtonDown;
    public Texture2D loadingBackground;
    public Texture2D solidBackground;
    public Texture2D[] starTextures;
    public Texture2D scoreBubble;
    public GUIStyle scoreHeaderStyle;
    public GUIStyle scoreStyle;

    private MenuButton storyButton;
	private MenuButton arcadeButton;
    private MenuButton tutorialButton;
    private MenuButton optionsButton;
	private MenuButton backButton;
	private bool loading;

	private Vector3 mainMenuPosition;
	private Vector3 mainMenuVelocity;
	private Vector3 levelSelectPosition;
	private Vector3 levelSelectVelocity;
	private Vector3 creditsMenuPosition;
	private Vector3 creditsMenuVelocity;
	private int currentScreen=1;

    private float titleSlideAlpha=1f;
    private float titleSlideBrightness;

    private float screenScaleRatio=1f;


    #region Upsell
#if !UNITY_IPHONE && !UNITY_ANDROID
    private bool isPirated;
#endif
    private static int numberOfLoads;

    public Texture2D buyButtonUp;
    public Texture2D buyButtonOver;
    public Texture2D buyButtonDown;
    public Texture2D itunesButtonUp;
    public Texture2D itunesButtonOver;
    public Texture2D itunesButtonDown;

    public Texture2D upsellScreen;
    private bool showUpsellScreen;

    public Texture2D closeUpsellUp;
    public Texture2D closeUpsellOver;
    public Texture2D closeUpsellDown;
    public Texture2D launchUpsellUp;
    public Texture2D launchUpsellOver;
    public Texture2D launchUpsellDown;

    private MenuButton closeUpsellbutton;
    private MenuButton launchUpsellbutton;

	private MenuButton buyButton;
    private MenuButton itunesButton;
    #endregion

    private static bool SHOWEDTITLE=false;

    void Start () {
		UpdateLocalStorage ();

        numberOfLoads++;

        Level.Unpause();

		Playtomic.Log.View(0, "PLAYTOMIC_GUID", Application.absoluteURL);

        GameObject.Find("TheMaestro").GetComponent<Maestro>().PlaySong(Maestro.Kind.Menu);
        storyButton=new MenuButton(storyButtonUp, storyButtonOver, storyButtonDown);
        arcadeButton = new MenuButton(arcadeButtonUp, arcadeButtonOver, arcadeButtonDown);
        tutorialButton = new MenuButton(tutorialButtonUp, tutorialButtonOver, tutorialButtonDown);
        optionsButton = new MenuButton(optionsButtonUp, optionsButtonOver, optionsButtonDown);
		backButton = new MenuButton (backButtonUp, backButtonOver, backButtonDown);
        buyButton = new MenuButton (buyButtonUp, buyButtonOver, buyButtonDown);
        itunesButton = new MenuButton(itunesButtonUp, itunesButtonOver, itunesButtonDown);
		closeUpsellbutton = new MenuButton (closeUpsellUp, closeUpsellOver, closeUpsellDown);
		launchUpsellbutton = new MenuButton (launchUpsellUp, launchUpsellOver, launchUpsellDown);

        mainMenuPosition=Vector3.zero;
        mainMenuVelocity=Vector3.zero;
        levelSelectPosition=Vector3.zero;
        levelSelectVelocity=Vector3.zero;
        creditsMenuPosition=new Vector3(N_SCREENWIDTH, 0f, 0f);
        creditsMenuVelocity=Vector3.zero;

        userShadowStyle=new GUIStyle(userStyle);
        userShadowStyle.normal.textColor=new Color(0f, 0f, 0f, 0.3f);

		if(!SHOWEDTITLE) {
            StartCoroutine(FadeThroughTitleSlides());
        } else {
            titleSlideAlpha = 0;
        }

        StartCoroutine(UpsellButtonAnimation());
    }

    private IEnumerator FadeThroughTitleSlides()
    {
        float fadeInTime = 1.0f;
        float holdTime = 3.0f;
        float fadeOutTime = 1.0f;

        float fadeRemaining = 1;

        // Fade in through the white
        while (fadeRemaining > 0)
        {
            fadeRemaining -= Time.deltaTime / fadeInTime;
            titleSlideBrightness = 0 + (1 - fadeRemaining);
            yield return null;
        }

        titleSlideBrightness = 1;

        // Hold
        fadeRemaining = 1;
        while (fadeRemaining > 0)
        {
            fadeRemaining -= Time.deltaTime / holdTime;
            yield return null;
        }

        // Fade through to black
        fadeRemaining = 1;
        while (fadeRemaining > 0)
        {
            fadeRemaining -= Time.deltaTime / fadeOutTime;
            titleSlideBrightness = 0 + fadeRemaining;
            yield return null;
        }

        titleSlideBrightness = 0;

        // Fade away the full image
        fadeRemaining = 1;
        while (fadeRemaining > 0)
        {
            fadeRemaining -= Time.deltaTime / fadeInTime;
            titleSlideAlpha = 0 + fadeRemaining;
            yield return null;
        }

        titleSlideAlpha = 0;

        SHOWEDTITLE = true;
    }
    void Update () {
		if (loading && Application.CanStreamedLevelBeLoaded ("main")) {
			Application.LoadLevel("main");
		}

        if (Level.CHEATS && (Input.GetKeyDown(KeyCode.L)))
        {
            StartCommand(TestLevel());
        }

        Vector3 mainMenuPositionAim=(currentScreen!=0)? new Vector3(375f, 0f, 0f):Vector3.zero;
        Vector3 levelSelectPositionAim=(currentScreen!=1)? new Vector3(0f, N_SCREENHEIGHT, 0f):Vector3.zero;
        Vector3 creditsMenuPositionAim=(currentScreen!=2)? new Vector3(375f, 0f, 0f):Vector3.zero;

        mainMenuPosition=Vector3.SmoothDamp(mainMenuPosition, mainMenuPositionAim, ref mainMenuVelocity, 0.25f);
        levelSelectPosition=Vector3.SmoothDamp(levelSelectPosition, levelSelectPositionAim, ref levelSelectVelocity, 0.25f);
        creditsMenuPosition=Vector3.SmoothDamp(creditsMenuPosition, creditsMenuPositionAim, ref creditsMenuVelocity, 0.25f);
	}

    // Slide up, wait, bounce, repeat
    private IEnumerator UpsellButtonAnimation()
    {
        // Wait for title slide to be off screen
        while (titleSlideAlpha > 0)
            yield return null;

        float slideInDelay = 0 /* 0s delayed after title slide disappears */;
        yield return new WaitForSeconds(slideInDelay);

        float slideInTime = 2; // 2s to slide up
        while (slideInAmount < 1)
        {
            yield return null;
            slideInAmount += Time.deltaTime / slideInTime;
        }
        slideInAmount = 1;

        float bounceWaitTime = 3; // 3s between bouncing
        float numBounces = 3; // 3 bounces
        float bounceDuration = 0.2f; // 0.2s per bounce
        while (true)
        {
            yield return new WaitForSeconds(bounceWaitTime);

            int bounceNum = 0;
            float bounceProgress = 0;
            while (bounceNum < numBounces)
            {
                bounceProgress += Time.deltaTime / bounceDuration;
                bounceAmount = Mathf.Clamp01(Mathf.Sin(bounceProgress * Mathf.PI));
                if (bounceProgress >= 1)
                {
                    bounceProgress = 0;
                    bounceNum++;
                    bounceAmount = 0;
                }
                yield return null;
            }

            yield return null;
        }
    }

    private float slideInAmount;
    private float bounceAmount;

	void OnGUI(){
        screenScaleRatio=Screen.width/N_SCREENWIDTH;
        GUIUtility.ScaleAroundPivot(new Vector2(screenScaleRatio, screenScaleRatio), Vector2.one);

		GUI.Label(new Rect(5,575,100,20),"v"+MAJORVERSION+"."+MINORVERSION);
#if !UNITY_IPHONE && !UNITY_ANDROID
        if (isPirated)
        {
            GUILayout.Box("Application loaded from an untrusted source.\n" + Application.absoluteURL);
            return;
        }
#endif

        GUI.DrawTexture(new Rect(0,0,N_SCREENWIDTH, N_SCREENHEIGHT), background);

        GUI.Label(new Rect(5, Screen.height - 25, 100, 20), "v" + MAJORVERSION + "." + MINORVERSION);

        if (titleSlideAlpha < 1)
        {
            if (!showUpsellScreen) {
                if(tutorialButton.Draw(375, 490)) {
                    Click();
                    if (currentScreen==1) {
                        currentScreen=2;
						Playtomic.Log.CustomMetric("ViewedCredits", "Menu", true);
                    } else {
                        currentScreen=1;
                    }
                }

                if(optionsButton.Draw(375, 410)) {
                    Click();
                    OptionsCommand();
                }

                if(itunesButton.Draw(50, Mathf.Lerp(880, 560, slideInAmount) + Mathf.Lerp(0, -20, bounceAmount)))
                {
                    Click();
                    showUpsellScreen = true;
                }

                GUI.BeginGroup(new Rect(
                                levelSelectPosition.x,
                                levelSelectPosition.y,
                                N_SCREENWIDTH, N_SCREENHEIGHT));

                GUIStyle myButtonStyle=new GUIStyle(GUI.skin.button);
                myButtonStyle.wordWrap=true;

                if(LevelButton(710, 250, "P1")) {
                    StartCommand(P1BasicLevel());
                }
                if(LevelButton(540, 250, "S1")) {
                    StartCommand(S1SkinnyLevel());
                }
                if(LevelButton(710, 330, "P2")) {
                    StartCommand(P2PondLevel());
                }
                if(LevelButton(540, 330, "S2")) {
                    StartCommand(S2MushroomCrush());
                }
                if (LevelButton(710, 410, "P3"))
                {
                    StartCommand(P3HardLevel());
                }
                if (LevelButton(540, 410, "S3"))
                {
                    StartCommand(S3RabbitWaves());
                }
                if (LevelButton(710, 490, "P4"))
                {
                    StartCommand(P4ManyMines());
                }
                if (LevelButton(540, 490, "S4"))
                {
                    StartCommand(S4AllZombiesNoMines());
                }

                GUI.EndGroup();

                GUI.BeginGroup(new Rect(
                                creditsMenuPosition.x,
                                creditsMenuPosition.y,
                                N_SCREENWIDTH, N_SCREENHEIGHT));
                GUI.DrawTexture(new Rect(425,0,375,N_SCREENHEIGHT), credits);

				if(buyButton.Draw(730, 410)) {
					Click();
					LaunchMusicStore();
				}

                if (backButton.Draw(740, 570))
                {
                    Click();
                    currentScreen = 1;
                }
                GUI.EndGroup();
            }


            if (loading)
            {
                GUI.DrawTexture(new Rect(0, 0, N_SCREENWIDTH, N_SCREENHEIGHT), solidBackground);
                GUI.DrawTexture(CenteredRect(400f, 300f, loadingBackground.width, loadingBackground.height), loadingBackground);
                float progress = Application.GetStreamProgressForLevel("main");
                int progressPercent = Mathf.RoundToInt(progress * 100f);

                if (progress < 0.99f)
                {
                    GUI.Label(CenteredRect(400f, 300f, 200, 100), "Downloading Assets...\n" + progressPercent + "%", userStyle);
                }
                else
                {
                    GUI.Label(CenteredRect(400f, 300f, 200, 100), "Preparing Level...\n ", userStyle);
                }
            }
        }

        if (showUpsellScreen)
		{
			GUI.DrawTexture(new Rect(0, 0, N_SCREENWIDTH, N_SCREENHEIGHT), upsellScreen);

            if (launchUpsellbutton.Draw(400, 250))
			{
				LaunchGameStore ();
                showUpsellScreen = false;
			}

            if (closeUpsellbutton.Draw(400, 550))
			{
				showUpsellScreen = false;
				if (levelToLoad != null)
				{
					DoStartCommand(levelToLoad);
				}
			}
		}
        if (titleSlideAlpha > 0)
        {
            GUI.color = new Color(titleSlideBrightness, titleSlideBrightness, titleSlideBrightness, titleSlideAlpha);
            GUI.DrawTexture(new Rect(0, 0, N_SCREENWIDTH, N_SCREENHEIGHT), titleSlide);
            GUI.color = Color.white;
        }

        GUI.matrix = Matrix4x4.identity;
    }

    private bool LevelButton(float x, float y, string levelID)
    {
        // Determine part of text, score for the specified level, from LevelSettings
        bool result=false;
        string levelName="";
        int levelStars=0;

        int levelBestTime=999999;
        int levelMines=-1;


        if(levelID=="P1")
        {
            levelName = P1BasicLevel().name;
            levelStars = PlayerPrefs.GetInt(IntStat.levelP1BestStars.ToString(), 0);
            levelMines = PlayerPrefs.GetInt(IntStat.levelP1BestMines.ToString(), 0);
        }
        else if (levelID == "P2")
        {
            levelName = P2PondLevel().name;
            levelStars = PlayerPrefs.GetInt(IntStat.levelP2BestStars.ToString(), 0);
            levelMines = PlayerPrefs.GetInt(IntStat.levelP2BestMines.ToString(), 0);
        }
        else if (levelID == "P3")
        {
            levelName = P3HardLevel().name;
            levelStars = PlayerPrefs.GetInt(IntStat.levelP3BestStars.ToString(), 0);
            levelMines = PlayerPrefs.GetInt(IntStat.levelP3BestMines.ToString(), 0);
        }
        else if (levelID == "P4")
        {
            levelName = P4ManyMines().name;
            levelStars = PlayerPrefs.GetInt(IntStat.levelP4BestStars.ToString(), 0);
            levelMines = PlayerPrefs.GetInt(IntStat.levelP4BestMines.ToString(), 0);
        }
        else if(levelID == "S1")
        {
            levelName = S1SkinnyLevel().name;
            levelStars = PlayerPrefs.GetInt(IntStat.levelS1BestStars.ToString(), 0);
            levelBestTime = PlayerPrefs.GetInt(IntStat.levelS1BestTime.ToString(), 9999);
        }
        else if(levelID == "S2")
        {
            levelName = S2MushroomCrush().name;
            levelStars = PlayerPrefs.GetInt(IntStat.levelS2BestStars.ToString(), 0);
            levelBestTime = PlayerPrefs.GetInt(IntStat.levelS2BestTime.ToString(), 9999);
        }
        else if (levelID == "S3")
        {
            levelName = S3RabbitWaves().name;
            levelStars = PlayerPrefs.GetInt(IntStat.levelS3BestStars.ToString(), 0);
            levelBestTime = PlayerPrefs.GetInt(IntStat.levelS3BestTime.ToString(), 9999);
        }
        else if (levelID == "S4")
        {
            levelName = S4AllZombiesNoMines().name;
            levelStars = PlayerPrefs.GetInt(IntStat.levelS4BestStars.ToString(), 0);
            levelBestTime = PlayerPrefs.GetInt(IntStat.levelS4BestTime.ToString(), 9999);
        }


        result=GUI.Button(CenteredRect(x, y, 127, 68), levelName, levelButtonStyle);

        if(levelStars>0) {
            int stars=levelStars-1;
            GUI.DrawTexture(CenteredRect(x, y-28f, starTextures[stars].width*0.35f, starTextures[stars].height*0.35f), starTextures[stars]);
        }

        #region Best Time/Best Mines Tooltip
        Rect buttonRect=CenteredRect(x, y, 127, 68);
        if(buttonRect.Contains(new Vector2(Input.mousePosition.x/screenScaleRatio, N_SCREENHEIGHT-Input.mousePosition.y/screenScaleRatio))) {
            GUI.DrawTexture(CenteredRect(x+5f, y-52f, scoreBubble.width, scoreBubble.height), scoreBubble);
			if (levelMines >= 0) {
				GUI.Label(CenteredRect(x+5f, y-52f, scoreBubble.width, scoreBubble.height), "Mines Cleared\n", scoreHeaderStyle);
				GUI.Label(CenteredRect(x+5f, y-52f, scoreBubble.width, scoreBubble.height), "\n"+levelMines, scoreStyle);
			} else if (levelBestTime <= 9999) {
				GUI.Label(CenteredRect(x+5f, y-52f, scoreBubble.width, scoreBubble.height), "Fastest Time\n", scoreHeaderStyle);
				string s = (levelBestTime < 9999) ? string.Format("{0}:{1:00}", levelBestTime/60, levelBestTime%60) : "--:--";
				GUI.Label(CenteredRect(x+5f, y-52f, scoreBubble.width, scoreBubble.height), "\n"+s, scoreStyle);
			}
        }
        #endregion

        return result;
    }

    private Rect CenteredRect(float x, float y, float width, float height)
    {
        return new Rect(x - width * 0.5f, y - height * 0.5f, width, height);
    }

    private void UpdateLocalStorage()
    {
        #region V2 -> V3 Score Differences
        if (PlayerPrefs.GetInt("statisticsVersion", 0) < 3)
        {
            PlayerPrefs.SetInt(IntStat.levelP1BestStars.ToString(), 0);
            PlayerPrefs.SetInt(IntStat.levelP1BestMines.ToString(), 0);

            PlayerPrefs.SetInt(IntStat.levelP2BestStars.ToString(), 0);
            PlayerPrefs.SetInt(IntStat.levelP2BestMines.ToString(), 0);

            PlayerPrefs.SetInt(IntStat.levelP3BestStars.ToString(), 0);
            PlayerPrefs.SetInt(IntStat.levelP3BestMines.ToString(), 0);

            PlayerPrefs.SetInt(IntStat.levelP4BestStars.ToString(), 0);
            PlayerPrefs.SetInt(IntStat.levelP4BestMines.ToString(), 0);

            PlayerPrefs.SetInt(IntStat.levelS1BestStars.ToString(), 0);
            PlayerPrefs.SetInt(IntStat.levelS1BestTime.ToString(), 9999);

            PlayerPrefs.SetInt(IntStat.levelS2BestStars.ToString(), 0);
            PlayerPrefs.SetInt(IntStat.levelS2BestTime.ToString(), 9999);

            PlayerPrefs.SetInt(IntStat.levelS3BestStars.ToString(), 0);
            PlayerPrefs.SetInt(IntStat.levelS3BestTime.ToString(), 9999);

            PlayerPrefs.SetInt(IntStat.levelS4BestStars.ToString(), 0);
            PlayerPrefs.SetInt(IntStat.levelS4BestTime.ToString(), 9999);

            PlayerPrefs.SetInt("statisticsVersion", 3);
        }
        #endregion
    }

    private void OptionsCommand ()
    {
        OptionsMenu menu=GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();

        if(menu!=null) {
            menu.ToggleVisible();
        }
    }

    private void DoStartCommand(GameSettings.LevelSettings level)
    {
        Click();

        if(GameSettings.g==null) {
            ScriptableObject.CreateInstance<GameSettings>();
        }

        GameSettings.g.level=level;
        loading = true;
    }
    private void StartCommand(GameSettings.LevelSettings level)
    {
        if ((numberOfLoads % 3) == 0)
        {
            levelToLoad = level;
            showUpsellScreen = true;
        }
        else
        {
            DoStartCommand(level);
        }
    }

    #region Upsell
    private void LaunchGameStore(){
        if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			Application.ExternalEval("top.location = 'http://store.example/'");
		}
		else
		{
        	Application.OpenURL ("http://store.example/");
		}
		Playtomic.Log.CustomMetric("LaunchedGameStore", "Menu", true);
    }

    private GameSettings.LevelSettings levelToLoad;

    private void LaunchMusicStore() {
        if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			Application.ExternalEval("window.open('http://music.example/')");
		}
		else
		{
        	Application.OpenURL ("http://music.example/");
		}
		Playtomic.Log.CustomMetric("LaunchedMusicStore", "Menu", true);
    }


    #endregion

    // Test level, started with the cheat key
    private GameSettings.LevelSettings TestLevel()
    {
        GameSettings.LevelSettings level=new GameSettings.LevelSettings();

        level.LEVELID="Test";
        level.pathWidthModifier=0;
        level.baseDifficulty=0.1f;
        level.difficultyPerDistance=0.003f;
        level.difficultyPerTime=0.0f;
        level.maxDifficulty=0.5f;

        level.baseZombieDensity=0f;
        level.maxZombieDensity=999f;
        level.maxZombieDifficulty=0.11f;

        level.maxMineCounter=8;
        level.baseMineDensity=0f;
        level.maxMineDensity=1f;

        level.basePowerupDensity=0.1f;
        level.powerupSet=0;

        level.tileSet=0;
        level.doodadSet=0;

        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.1f, 0.11f, 1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));

        return level;
    }

    private GameSettings.LevelSettings P1BasicLevel()
    {
        GameSettings.LevelSettings level=new GameSettings.LevelSettings();

        level.LEVELID="P1";
        level.name="The Zombie Minefield";
        level.kind=GameSettings.LevelSettings.Kind.Puzzle;
        level.pathWidthModifier=0;
        level.baseDifficulty=0.1f;
        level.difficultyPerDistance=0.000f;
        level.difficultyPerTime=0.0f;
        level.maxDifficulty=0.5f;

        level.baseZombieDensity=0f;
        level.maxZombieDensity=999f;
        level.maxZombieDifficulty=0.11f;

        level.maxMineCounter=8;
        level.baseMineDensity=0f;
        level.maxMineDensity=1f;

        level.basePowerupDensity=1f;
        level.powerupSet=1;

        level.tileSet=0;
        level.doodadSet=0;

        level.pattern.AddSegment(new LevelSegment(10, 8, 12, 0.0f, 0.0f, 1f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 8, 12, 0.5f, 0.65f, 0.6f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(7, 4, 8, 1f, 1f, 0.1f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 4, 8, 1f, 1f, 0.4f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(8, 4, 6, 0.2f, 1f, 1f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));

        return level;
    }

    private GameSettings.LevelSettings S1SkinnyLevel()
    {
        GameSettings.LevelSettings level=new GameSettings.LevelSettings();

        level.LEVELID="S1";
        level.name="Walk in the Woods";
        level.kind=GameSettings.LevelSettings.Kind.Speed;
        level.pathWidthModifier=0;
        level.baseDifficulty=0.1f;
        level.difficultyPerDistance=0.003f;
        level.difficultyPerTime=0.0f;
        level.maxDifficulty=0.5f;

        level.baseZombieDensity=0f;
        level.maxZombieDensity=999f;
        level.maxZombieDifficulty=0.11f;

        level.maxMineCounter=8;
        level.baseMineDensity=0f;
        level.maxMineDensity=1f;

        level.basePowerupDensity=0.2f;
        level.powerupSet=2;

        level.tileSet=0;
        level.doodadSet=0;

        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.1f, 0.11f, 0.8f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 8, 1.1f, 0.11f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 8, 0.1f, 0.11f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 3));
        level.pattern.AddSegment(new LevelSegment(10, 12, 14, 0.1f, 0.11f, 0.8f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 4, 6, 0.5f, 0.1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        level.pattern.AddSegment(new LevelSegment(10, 12, 14, 0.5f, 0.1f, 0.5f, 0f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 6, 0.5f, 0.1f, 0.1f, 0f,
                                                LevelSegment.Kind.Gradient, 8));
        level.pattern.AddSegment(new LevelSegment(5, 4, 6, 3f, 1f, 1.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        return level;
    }

    private GameSettings.LevelSettings P2PondLevel()
    {
        GameSettings.LevelSettings level=new GameSettings.LevelSettings();

        level.LEVELID="P2";
        level.name="Ponderous";
        level.kind=GameSettings.LevelSettings.Kind.Puzzle;
        level.pathWidthModifier=0;
        level.baseDifficulty=0.2f;
        level.difficultyPerDistance=0.000f;
        level.difficultyPerTime=0.0f;
        level.maxDifficulty=0.5f;

        level.baseZombieDensity=0f;
        level.maxZombieDensity=999f;
        level.maxZombieDifficulty=0.11f;

        level.maxMineCounter=8;
        level.baseMineDensity=0.1f;
        level.maxMineDensity=1f;

        level.basePowerupDensity=0.1f;
        level.powerupSet=2;

        level.tileSet=1;
        level.doodadSet=1;
        level.doodadDensity=0.8f;

        level.pattern.AddSegment(new LevelSegment(10, 8, 12, 0.0f, 0.0f, 1f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 8, 12, 0.5f, 0.65f, 0.6f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(7, 4, 8, 1f, 1f, 0.1f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 4, 8, 1f, 1f, 0.4f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(8, 4, 6, 0.2f, 1f, 1f, 0.1f,
                                                LevelSegment.Kind.Gradient, 0));

        return level;
    }

    private GameSettings.LevelSettings S2MushroomCrush()
    {
        GameSettings.LevelSettings level=new GameSettings.LevelSettings();

        level.LEVELID="S2";
        level.name="Mushroom Fields";
        level.kind=GameSettings.LevelSettings.Kind.Speed;
        level.pathWidthModifier=0;
        level.baseDifficulty=0.15f;
        level.difficultyPerDistance=0.003f;
        level.difficultyPerTime=0.0f;
        level.maxDifficulty=0.6f;

        level.baseZombieDensity=1.2f;
        level.maxZombieDensity=999f;
        level.maxZombieDifficulty=0.11f;

        level.maxMineCounter=8;
        level.baseMineDensity=0f;
        level.maxMineDensity=1f;

        level.basePowerupDensity=0.2f;
        level.powerupSet=3;

        level.tileSet=1;
        level.doodadSet=1;
        level.zombieSet=1;

        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.1f, 0.6f, 1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 8, 0.5f, 0.6f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 3));
        level.pattern.AddSegment(new LevelSegment(10, 4, 8, 0.1f, 0.6f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 3));
        level.pattern.AddSegment(new LevelSegment(20, 4, 6, 1f, 0.6f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 3));

        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.5f, 0.6f, 0.5f, 0f,
                                                LevelSegment.Kind.Gradient, 3));
        level.pattern.AddSegment(new LevelSegment(10, 4, 6, 0.5f, 0.6f, 0.1f, 0f,
                                                LevelSegment.Kind.Gradient, 8));
        level.pattern.AddSegment(new LevelSegment(5, 4, 6, 3f, 1f, 1.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        return level;
    }

    private GameSettings.LevelSettings S4AllZombiesNoMines()
    {
        GameSettings.LevelSettings level=new GameSettings.LevelSettings();

        level.LEVELID="S4";
        level.name="Run Like Heck";
        level.kind=GameSettings.LevelSettings.Kind.Speed;
        level.pathWidthModifier=0;
        level.baseDifficulty=0.5f;
        level.difficultyPerDistance=0.003f;
        level.difficultyPerTime=0.0f;
        level.maxDifficulty=0.7f;

        level.baseZombieDensity=0.5f;
        level.maxZombieDensity=999f;
        level.maxZombieDifficulty=10f;

        level.maxMineCounter=8;
        level.baseMineDensity=0f;
        level.maxMineDensity=0.2f;

        level.basePowerupDensity=0.2f;
        level.powerupSet=1;

        level.tileSet=4;
        level.doodadSet=2;

        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        return level;
    }

    private GameSettings.LevelSettings S3RabbitWaves()
    {
        GameSettings.LevelSettings level = new GameSettings.LevelSettings();

        level.LEVELID = "S3";
        level.name = "What's With The Bunnies?";
        level.kind = GameSettings.LevelSettings.Kind.Speed;
        level.pathWidthModifier = 0;
        level.baseDifficulty = 0.5f;
        level.difficultyPerDistance = 0.003f;
        level.difficultyPerTime = 0.0f;
        level.maxDifficulty = 0.7f;

        level.baseZombieDensity = 0.5f;
        level.maxZombieDensity = 999f;
        level.maxZombieDifficulty = 10f;

        level.maxMineCounter = 8;
        level.baseMineDensity = 0f;
        level.maxMineDensity = 0.25f;

        level.basePowerupDensity = 0.2f;
        level.powerupSet = 3;

        level.tileSet = 2;
        level.doodadSet = 2;
        level.zombieSet = 2;

        level.pattern.AddSegment(new LevelSegment(4, 4, 8, 0.1f, 0.5f, 1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(9, 4, 8, 0.1f, 0.5f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(8, 4, 8, 1f, 2f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 3));
        level.pattern.AddSegment(new LevelSegment(10, 12, 14, 0.2f, 0.5f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 12, 14, 0.3f, 0.5f, 0.2f, 3f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(6, 10, 12, 0.4f, 2f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));

        level.pattern.AddSegment(new LevelSegment(10, 8, 10, 0.5f, 0.5f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 6, 8, 0.7f, 0.5f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(6, 4, 6, 1f, 2f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 3));
        level.pattern.AddSegment(new LevelSegment(20, 4, 10, 3f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(6, 4, 10, 3f, 1f, 1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        return level;
    }

    private GameSettings.LevelSettings P3HardLevel()
    {
        GameSettings.LevelSettings level=new GameSettings.LevelSettings();

        level.LEVELID="P3";
        level.name="Storm Before the Calm";
        level.kind=GameSettings.LevelSettings.Kind.Puzzle;
        level.pathWidthModifier=-3;
        level.baseDifficulty=0.4f;
        level.difficultyPerDistance=0.003f;
        level.difficultyPerTime=0.0f;
        level.maxDifficulty=0.7f;

        level.baseZombieDensity=0f;
        level.maxZombieDensity=999f;
        level.maxZombieDifficulty=10f;

        level.maxMineCounter=8;
        level.baseMineDensity=0f;
        level.maxMineDensity=1f;

        level.basePowerupDensity=0.1f;
        level.powerupSet=2;

        level.tileSet=3;
        level.doodadSet=3;

        level.pattern.AddSegment(new LevelSegment(15, 6, 10, 0.0f, 0.65f, 1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.5f, 0.65f, 0.6f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 4, 6, 1f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 6, 1f, 1f, 0.4f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 6, 0.2f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        level.pattern.AddSegment(new LevelSegment(15, 6, 10, 0.5f, 0.65f, 0.6f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 0.5f, 0.65f, 0.6f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 6, 1f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(15, 4, 6, 1f, 1f, 0.1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 4, 6, 0.2f, 1f, 1f, 1f,
                                                LevelSegment.Kind.Gradient, 0));

        return level;
    }

    private GameSettings.LevelSettings P4ManyMines()
    {
        GameSettings.LevelSettings level = new GameSettings.LevelSettings();

        level.LEVELID = "P4";
        level.name = "Sweep This!";
        level.kind = GameSettings.LevelSettings.Kind.Puzzle;
        level.pathWidthModifier = 6;
        level.baseDifficulty = 0.6f;
        level.difficultyPerDistance = 0.003f;
        level.difficultyPerTime = 0.0f;
        level.maxDifficulty = 1f;

        level.baseZombieDensity = 0f;
        level.maxZombieDensity = 999f;
        level.maxZombieDifficulty = 10f;

        level.maxMineCounter = 8;
        level.baseMineDensity = 0f;
        level.maxMineDensity = 1f;

        level.basePowerupDensity = 0.1f;
        level.powerupSet = 4;

        level.tileSet = 3;
        level.doodadSet = 4;

        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 0.5f, 0.5f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 0.1f, 0.11f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 0.1f, 0.11f, 1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 1.1f, 1f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));

        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.5f, 0.5f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.1f, 0.11f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.1f, 0.11f, 1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.1f, 1f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));

        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 0.5f, 0.5f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 0.1f, 0.11f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 0.1f, 0.11f, 1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(5, 6, 10, 1f, 1f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));

        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.5f, 0.5f, 0.1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.1f, 0.11f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 0.1f, 0.11f, 1f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        level.pattern.AddSegment(new LevelSegment(10, 6, 10, 1.1f, 1f, 0.5f, 0.5f,
                                                LevelSegment.Kind.Gradient, 0));
        return level;
    }
};
