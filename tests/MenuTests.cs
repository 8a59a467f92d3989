/*
 * Xunit tests that drive the menu through scripted Run steps and then search the printed screen,
 * log or engine state for expected text. Each test builds its own Game in a using block. Launch is
 * called between steps so that values stored in PlayerPrefs beforehand are checked as the menu
 * reads them back. Screen lines are matched as literal strings, so the label text, positions and
 * sizes in the assertions must match what the menu draws exactly.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleFadesToTheMenuWithVersionLevelsAndMusic()
    {
        using Game game = new Game();
        Assert.Contains("titleSlide", game.Run("seconds 1", "screen"));
        // Seven more seconds puts the run eight seconds in, after the title slide is gone; the
        // other menu tests wait at least this long before they click.
        string screen = game.Run("seconds 7", "screen");
        Assert.DoesNotContain("titleSlide", screen);
        // The version label is matched with its full position and size, so moving or resizing it
        // breaks this assertion.
        Assert.Contains("Label 5,575 100x20 \"v1.0\"", screen);
        foreach (string name in new[] { "The Zombie Minefield", "Walk in the Woods", "Ponderous", "Mushroom Fields",
            "Storm Before the Calm", "What's With The Bunnies?", "Sweep This!", "Run Like Heck" })
            Assert.Contains("\"" + name + "\"", screen);
        Assert.Contains("music: menuLoop playing", screen);
    }
}

public class MenuButtonTests
{
    [Fact]
    public void LevelButtonsShowStarsAndTheirRecordOnHover()
    {
        using Game game = new Game();
        string menu = game.Run("seconds 8", "move 540 250", "screen");
        // With no stored record, the hovered button shows its caption and the placeholder time,
        // and no star texture is drawn.
        Assert.Contains("\"Fastest Time\n\"", menu);
        Assert.Contains("\"\n--:--\"", menu);
        Assert.DoesNotContain("starTextures", menu);
        PlayerPrefs.SetInt("levelS1BestTime", 75);
        PlayerPrefs.SetInt("levelS1BestStars", 3);
        PlayerPrefs.SetInt("levelP2BestMines", 12);
        // Launch runs after the PlayerPrefs writes, so the menu reads the new records when it is
        // built.
        game.Launch();
        menu = game.Run("seconds 8", "move 540 250", "screen");
        // 75 stored seconds is shown as 1:15, which is one minute and 15 seconds.
        Assert.Contains("\"\n1:15\"", menu);
        // A stored best of 3 stars is drawn with the texture named starTextures2.
        Assert.Contains("starTextures2", menu);
        // A second hover point shows a level whose record is mines cleared, here the 12 stored for
        // P2.
        menu = game.Run("move 710 330", "screen");
        Assert.Contains("\"Mines Cleared\n\"", menu);
        Assert.Contains("\"\n12\"", menu);
    }

    [Fact]
    public void CreditsSlideInAndOutAndTheBuyButtonOpensTheMusicStore()
    {
        using Game game = new Game();
        // The credits panel starts at x 800; once it slides in it sits at 425, which is 800 minus
        // its width of 375.
        Assert.Contains("Texture 800,0 375x600 credits", game.Run("seconds 8", "screen"));
        Assert.Contains("Texture 425,0 375x600 credits", game.Run("click 375 490", "seconds 2", "screen"));
        // The buy button inside the open panel emits the openurl line within one frame.
        Assert.Contains("openurl: http://music.example/", game.Run("click 730 410", "frames 1"));
        Assert.Contains("Texture 800,0 375x600 credits", game.Run("click 740 570", "seconds 2", "screen"));
        // The same button that opened the panel also closes it, so two more clicks slide it in and
        // then out again.
        Assert.Contains("Texture 425,0 375x600 credits", game.Run("click 375 490", "seconds 2", "screen"));
        Assert.Contains("Texture 800,0 375x600 credits", game.Run("click 375 490", "seconds 2", "screen"));
    }

    [Fact]
    public void UpsellOpensTheStoreAndEveryThirdLoadComesBeforeTheLevel()
    {
        using Game game = new Game();
        game.Run("seconds 10", "click 50 560", "frames 1");
        Assert.Contains("upsellScreen", game.Screen());
        // The store button opens the URL and also closes the upsell screen.
        Assert.Contains("openurl: http://store.example/", game.Run("click 400 250", "frames 1"));
        Assert.DoesNotContain("upsellScreen", game.Screen());
        game.Run("click 50 560", "click 400 550", "frames 1");
        Assert.DoesNotContain("upsellScreen", game.Screen());
        // Each pass starts a level and then leaves it through Escape and the quit click, so each
        // pass counts as one load.
        for (int load = 2; load <= 3; load++)
        {
            game.StartLevel(710, 250);
            game.Run("key Escape", "click 400 350", "frames 2");
        }
        // After the loop's loads, the next level click stays on the main menu and shows the upsell
        // screen instead of loading.
        game.Run("seconds 1", "click 540 250", "frames 2");
        Assert.Equal("mainMenu", Engine.LoadedLevel);
        Assert.Contains("upsellScreen", game.Screen());
        // The upsell's other button continues into the level that was clicked, S1.
        game.Run("click 400 550", "frames 3");
        Assert.Equal("main", Engine.LoadedLevel);
        Assert.Equal("S1", GameSettings.l.LEVELID);
    }

    [Fact]
    public void OptionsSlideTheirPanelToggleMusicAndSoundAndAreReadBackAtLaunch()
    {
        using Game game = new Game();
        // Once open, the options panel draws the Music toggle at y 550.
        Assert.Contains("Toggle 200,550 100x20 \"Music\"", game.Run("seconds 8", "click 375 410", "seconds 1", "screen"));
        Assert.Contains("music: menuLoop stopped", game.Run("click 250 560", "frames 2", "screen"));
        Assert.Contains("music: menuLoop playing", game.Run("click 250 560", "frames 2", "screen"));
        // Turning music off and then the all-sounds toggle off sets the listener volume to 0.
        string muted = game.Run("click 250 560", "click 350 560", "frames 1", "screen");
        Assert.Contains("\"All Sounds\" off", muted);
        Assert.Contains("volume: 0", muted);
        // Clicking the options button again slides the panel back down to y 650, 100 below its
        // open place.
        Assert.Contains("Toggle 200,650 100x20 \"Music\"", game.Run("click 375 410", "seconds 1", "screen"));
        game.Launch();
        // After relaunching, nothing plays, because the muted sound setting is read back from
        // storage.
        Assert.DoesNotContain("playing", game.Run("seconds 1", "screen"));
        Assert.False(OptionsMenu.SoundEnabled);
        game.Run("seconds 7", "click 375 410", "seconds 1", "click 350 560", "frames 1");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void ALevelButtonLoadsTheLevelWithItsSettingsAndMusic()
    {
        using Game game = new Game();
        // "Preparing Level" appears in the same step as the click; the load itself finishes three
        // frames later.
        Assert.Contains("Preparing Level", game.Run("seconds 8", "click 540 330", "screen"));
        game.Run("frames 3");
        Assert.Equal("main", Engine.LoadedLevel);
        Assert.Equal("S2", GameSettings.l.LEVELID);
        Assert.Equal(GameSettings.LevelSettings.Kind.Speed, GameSettings.l.kind);
        Assert.Equal(1, GameSettings.l.zombieSet);
        // The level's own music starts two frames after the level has loaded.
        Assert.Contains("music: speed.ogg playing", game.Run("frames 2", "screen"));
    }

    [Fact]
    public void KeyLStartsTheTestLevel()
    {
        using Game game = new Game();
        game.Run("seconds 8", "key L", "frames 3");
        Assert.Equal("main", Engine.LoadedLevel);
        Assert.Equal("Test", GameSettings.l.LEVELID);
    }
}
