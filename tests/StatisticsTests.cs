/*
 * Tests for statistics and reporting: per-level counters rolled into global totals, analytics
 * strings found in printed requests, cheat keys that work only in a development build, and the
 * high score entries written when a level ends. They use the same Game helper, and some relaunch
 * it as a development build to compare behaviour.
 */
using UnityEngine;
using Xunit;

public class StatisticsTests
{
    [Fact]
    public void LevelCountersJoinIntoTotalsAndStatsAreSubmittedToKongregate()
    {
        using Game game = new Game(development: true);
        for (int run = 0; run < 2; run++)
        {
            game.StartTestLevel();
            string printed = game.DieOnAMine();
            // Dying on a mine leaves the level's star counter at 1.
            Assert.Equal(1, Statistics.LevelGet(IntStat.stars));
            Assert.Contains("kongregate: totalZombiesKilled ", printed);
            Assert.Contains("kongregate: totalMinesCleared", printed);
            // Clicking through the end screen returns to the menu, so the second pass starts a
            // fresh level.
            game.Run("seconds 3", "click 100 550", "frames 2");
        }
        // Each of the two runs adds one to levels ended, deaths and deaths by mine.
        Assert.Equal(2, Game.GlobalGet(IntStat.levelEnded));
        Assert.Equal(2, Game.GlobalGet(IntStat.deaths));
        Assert.Equal(2, Game.GlobalGet(IntStat.deathsByMine));
    }

    [Fact]
    public void AnalyticsViewsPlaysCustomAndLevelMetricsAreSent()
    {
        using Game game = new Game();
        string printed = game.Run("seconds 8", "click 375 490", "frames 2");
        // Opening the credits sends both a view metric and the ViewedCredits custom metric.
        Assert.Contains("q=v/1", printed);
        Assert.Contains("q=c/ViewedCredits/Menu/1", printed);
        printed = game.Run("key L", "frames 3");
        Assert.Contains("q=p/1", printed);
        Assert.Contains("q=lc/levelLoaded_count/Test", printed);
        // Leaving the level through Escape and the quit click sends the level's average metric.
        Assert.Contains("q=la/levelLoaded_average/Test/1", game.Run("key Escape", "click 400 350", "frames 2"));
    }

    [Fact]
    public void CheatKeysWorkInALevelOnlyInADevelopmentBuild()
    {
        using Game release = new Game();
        release.StartTestLevel();
        release.Run("key Q", "key W", "key E", "key T", "key A", "key P", "frames 2");
        // In a release build the cheat keys add nothing, so all four item counts stay at 0.
        Assert.Equal(0, Game.Inventory.counts[Inventory.Item.Landmine] + Game.Inventory.counts[Inventory.Item.Lure]
            + Game.Inventory.counts[Inventory.Item.Shotgun] + Game.Inventory.counts[Inventory.Item.Revealer]);
        release.Launch(development: true);
        release.StartTestLevel();
        release.Run("key Q", "key W", "key E", "key T", "key Y", "frames 2");
        // In a development build the keys add one of each of the four items.
        Assert.Equal(1, Game.Inventory.counts[Inventory.Item.Landmine]);
        Assert.Equal(1, Game.Inventory.counts[Inventory.Item.Lure]);
        Assert.Equal(1, Game.Inventory.counts[Inventory.Item.Shotgun]);
        Assert.Equal(1, Game.Inventory.counts[Inventory.Item.Revealer]);
    }

    [Fact]
    public void EachFinishedLevelsScoreGoesIntoAHighScoreListKeptAcrossRuns()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.Inventory.score = 20;
        game.DieOnAMine();
        game.Launch();
        game.StartTestLevel();
        Game.Inventory.score = 50;
        game.DieOnAMine();
        // The run that scored 50 ranks first and the run that scored 20 ranks second; each range
        // accepts a stored score up to ten points above the score that was set.
        Assert.InRange(PlayerPrefs.GetInt("HighScore0"), 50, 60);
        Assert.InRange(PlayerPrefs.GetInt("HighScore1"), 20, 30);
        Assert.Equal("Player1", PlayerPrefs.GetString("HighScoreName1"));
    }
}
