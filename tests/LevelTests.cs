using UnityEngine;
using Xunit;

public class FieldAndMoveTests
{
    [Fact]
    public void FieldHasAClearStartMinesDensAndGrowsAheadOfThePlayer()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Plot start = Game.Plot(0, 0);
        Assert.Null(start.GetGroundComponent<Mine>());
        Assert.True(start.isRevealed);
        Assert.Contains(Game.Plots, p => p.GetGroundComponent<Mine>() != null);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType(typeof(ZombieDen)));
        Assert.True(Level.Field().GeneratedLength() >= 8);
    }

    [Fact]
    public void ClickingAPlotWalksThereAndRevealsWithNeighbourCounts()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        Plot target = Game.Plot(0, 3);
        target.SetGroundComponent(null, false);
        Game.Plot(1, 5).SetGroundComponent(Game.Plot(0, 0).minePrefab, false);
        foreach (Plot p in Game.Plots.ToList()) p.UpdateNearbyMines();
        game.WalkTo(0, 3);
        Assert.Equal(target.transform.position, Level.Player().transform.position);
        Assert.True(Game.Plot(0, 4).isRevealed);
        Assert.Equal(1, Game.Plot(0, 4).nearbyMines);
        Assert.False(Game.Plot(1, 5).isRevealed);
        Assert.Contains("@", game.Run("board"));
    }
}

public class EndOfLevelTests
{
    // The screen centre of the element whose printed line names it.
    static string Centre(string screen, string name)
    {
        string[] parts = screen.Split('\n').First(l => l.Contains(name)).Split(' ');
        string[] xy = parts[1].Split(','), wh = parts[2].Split('x');
        return (int.Parse(xy[0]) + int.Parse(wh[0]) / 2) + " " + (int.Parse(xy[1]) + int.Parse(wh[1]) / 2);
    }

    [Fact]
    public void SteppingOnAMineKillsThePlayerAndTheEndMenuCanRevealTheSolution()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        Plot mine = Game.Plot(0, 2);
        mine.SetGroundComponent(mine.minePrefab, false);
        Game.Plot(-1, 3).SetGroundComponent(mine.minePrefab, false);
        foreach (Plot p in Game.Plots.ToList()) p.UpdateNearbyMines();
        game.Run("tile 0 2", "seconds 0.5");
        Assert.Equal(Level.GameState.PLAYING, Game.Level.state);
        game.Run("seconds 1");
        Assert.Equal(Level.GameState.DEAD, Game.Level.state);
        string screen = game.Run("seconds 2", "screen");
        Assert.Contains("stars1", screen);
        Assert.Contains("revealMinesButtonUp", screen);
        game.Run("click 400 525", "frames 2");
        Assert.Contains(Engine.LiveObjects, o => o.name == "UnmarkedMineEffect");
        Assert.Contains(Engine.LiveObjects, o => o.name == "unmarkedMineDoodad(Clone)" && o.transform.parent.parent == Game.Plot(-1, 3).transform);
        string hidden = game.Run("seconds 2", "screen");
        Assert.Contains("hideMinesButtonUp", hidden);
        Assert.Equal(1.3f, Camera.main.GetComponent<FollowCamera>().offsetModifier);
        game.Run("click " + Centre(hidden, "hideMinesButtonUp"), "seconds 2");
        Assert.Equal(1f, Camera.main.GetComponent<FollowCamera>().offsetModifier);
        Assert.Contains("revealMinesButtonUp", game.Screen());
        Assert.Equal("Player1", PlayerPrefs.GetString("HighScoreName0"));
        game.Run("click 700 550", "frames 5");
        Assert.Equal(Level.GameState.PLAYING, Game.Level.state);
        Assert.Equal("Test", GameSettings.l.LEVELID);
    }
}

public class WinTests
{
    [Fact]
    public void SteppingOnTheHomeBaseWinsAndTheRecordShowsOnTheMenu()
    {
        using Game game = new Game();
        game.StartLevel(710, 250);
        game.WalkToHomeBase();
        Assert.Equal(Level.GameState.WON, Game.Level.state);
        string screen = game.Run("seconds 3", "screen");
        Assert.Contains("winBackground", screen);
        Assert.Contains("\"Mines Cleared\"", screen);
        Assert.Contains("\"Zombies Killed\"", screen);
        Assert.Contains("\"SCORE\"", screen);
        int stars = PlayerPrefs.GetInt("levelP1BestStars");
        Assert.InRange(stars, 2, 5);
        game.Run("click 100 550", "frames 3");
        Assert.Equal("mainMenu", Engine.LoadedLevel);
        string menu = game.Run("seconds 2", "move 710 250", "screen");
        Assert.Contains("starTextures" + (stars - 1), menu);
        Assert.Contains("\"Mines Cleared\n\"", menu);
    }
}

public class PauseTests
{
    [Fact]
    public void EscapePausesWithOptionsAndTheButtonsResumeRestartAndQuit()
    {
        using Game game = new Game();
        game.StartTestLevel();
        game.Run("key Escape", "seconds 1");
        Assert.Equal(0f, Time.timeScale);
        string screen = game.Screen();
        Assert.Contains("resumeUp", screen);
        Assert.Contains("Toggle 200,550 100x20 \"Music\"", screen);
        game.Run("click 400 250", "frames 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Level.GameState.PLAYING, Game.Level.state);
        game.Run("key Escape", "key Escape", "frames 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("resumeUp", game.Screen());
        game.Run("key Escape", "click 400 300", "frames 3");
        Assert.Equal("main", Engine.LoadedLevel);
        Assert.Equal(Level.GameState.PLAYING, Game.Level.state);
        Assert.Equal("Test", GameSettings.l.LEVELID);
        game.Run("key Escape", "click 400 350", "frames 3");
        Assert.Equal("mainMenu", Engine.LoadedLevel);
    }
}
