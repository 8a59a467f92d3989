/*
 * Plays the game end to end. Each test launches a Game, enters a level from the menu and drives it
 * with typed commands: key presses, clicks at screen points, left and right clicks on plots by x
 * and z, and steps of frames or seconds. It then checks the world, the saved preferences and the
 * printed screen. Most tests clear the seeded mines and place their own, so outcomes follow the
 * test and not the field. Tests that need zombies launch with development set and spawn them with
 * the cheat key P.
 */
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
        // The mine at (1, 5) touches (0, 4) diagonally, so arriving at (0, 3) reveals (0, 4) with
        // a count of 1 while the mine's own plot stays hidden.
        Game.Plot(1, 5).SetGroundComponent(Game.Plot(0, 0).minePrefab, false);
        foreach (Plot p in Game.Plots.ToList()) p.UpdateNearbyMines();
        game.WalkTo(0, 3);
        Assert.Equal(target.transform.position, Level.Player().transform.position);
        Assert.True(Game.Plot(0, 4).isRevealed);
        Assert.Equal(1, Game.Plot(0, 4).nearbyMines);
        Assert.False(Game.Plot(1, 5).isRevealed);
        Assert.Contains("@", game.Run("board"));
        // Standing on row 3 gives a progress of 0.3. The two text meshes are matched by their
        // exact wording.
        Assert.Equal(0.3f, Level.Director().progressPct, 3);
        Assert.Contains(Engine.LiveObjects, o => o.GetComponent<TextMesh>() != null && o.GetComponent<TextMesh>().text == "10 Meters To Go");
        Assert.Contains(Engine.LiveObjects, o => o.GetComponent<TextMesh>() != null && o.GetComponent<TextMesh>().text == "On Your Way!\n25% complete");
    }

    [Fact]
    public void ForcedSpawnsQueuedPastTheLastSegmentWait()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        // Two walks of 5 rows leave the player past the last segment, where SegmentAt gives null.
        // A forced spawn queued there must not throw and stays queued at 1.
        game.WalkForward(5);
        game.WalkForward(5);
        Assert.Null(GameSettings.l.SegmentAt((int)Level.Player().transform.position.z));
        Level.Director().zombiesToForceSpawn = 1;
        Assert.DoesNotContain("exception", game.Run("frames 3"));
        Assert.Equal(1, Level.Director().zombiesToForceSpawn);
    }
}

public class EndOfLevelTests
{

    [Fact]
    public void SteppingOnAMineKillsThePlayerAndTheEndMenuCanRevealTheSolution()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        Plot mine = Game.Plot(0, 2);
        mine.SetGroundComponent(mine.minePrefab, false);
        // Mines lie at (0, 2), (-1, 3) and (-4, 4). The right clicks flag the mine at (-4, 4) and
        // the empty (-2, 5), then the left click walks onto (0, 2).
        Game.Plot(-1, 3).SetGroundComponent(mine.minePrefab, false);
        Game.Plot(-4, 4).SetGroundComponent(mine.minePrefab, false);
        foreach (Plot p in Game.Plots.ToList()) p.UpdateNearbyMines();
        game.Run("rtile -4 4", "rtile -2 5", "tile 0 2", "seconds 0.5");
        // The level is still being played half a second after the click and is lost a second after
        // that.
        Assert.Equal(Level.GameState.PLAYING, Game.Level.state);
        game.Run("seconds 1");
        Assert.Equal(Level.GameState.DEAD, Game.Level.state);
        string screen = game.Run("seconds 2", "screen");
        Assert.Contains("stars1", screen);
        Assert.Contains("revealMinesButtonUp", screen);
        // Clicking the reveal button marks the unflagged mines with an UnmarkedMineEffect.
        game.Run("click 400 525", "frames 2");
        Assert.Contains(Engine.LiveObjects, o => o.name == "UnmarkedMineEffect");
        string[] board = game.Run("board").Split('\n'); // centred on the plot the player died on, 0,2
        // The printed board puts (0, 2) at row 10, column 10, and rows count down as z grows. So
        // (-1, 3) is row 9, column 9; (-4, 4) is row 8, column 6; and (-2, 5) is row 7, column 8.
        // Unflagged mines read m, the flagged mine v and the flag on empty ground x.
        Assert.Equal(new[] { 'm', 'm', 'v', 'x' }, new[] { board[10][10], board[9][9], board[8][6], board[7][8] });
        string hidden = game.Run("seconds 2", "screen");
        Assert.Contains("hideMinesButtonUp", hidden);
        // While the mines are shown, the follow camera's offset is scaled by 1.3. Hiding them
        // returns it to 1 and brings back the reveal button.
        Assert.Equal(1.3f, Camera.main.GetComponent<FollowCamera>().offsetModifier);
        game.Run("click " + Game.Centre(hidden, "hideMinesButtonUp"), "seconds 2");
        Assert.Equal(1f, Camera.main.GetComponent<FollowCamera>().offsetModifier);
        Assert.Contains("revealMinesButtonUp", game.Screen());
        // The death has also stored the high-score name Player1 in preferences.
        Assert.Equal("Player1", PlayerPrefs.GetString("HighScoreName0"));
        // The click at the bottom right restarts the same level, back to PLAYING with LEVELID
        // Test.
        game.Run("click 700 550", "frames 5");
        Assert.Equal(Level.GameState.PLAYING, Game.Level.state);
        Assert.Equal("Test", GameSettings.l.LEVELID);
    }
}

public class WinTests
{
    [Fact]
    public void ASpeedLevelsTimeRoundsToWholeSecondsBeforeSplittingIntoMinutes()
    {
        using Game game = new Game();
        game.StartLevel(540, 330);
        game.DieOnAMine();
        // Elapsed time is set after death but before the end screen shows, so the screen formats
        // 119.6 s. Rounding first gives 120 and so 2:00, where splitting into minutes first would
        // give 1:59 or 1:60.
        Statistics.Set(FloatStat.elapsedTime, 119.6f);
        Assert.Contains("\"2:00\"", game.Run("seconds 2", "screen"));
    }

    [Fact]
    public void SteppingOnTheHomeBaseWinsAndTheRecordShowsOnTheMenu()
    {
        using Game game = new Game();
        game.StartLevel(710, 250);
        // WalkToHomeBase clears mines and walks a few rows at a time until the home base is
        // stepped on.
        game.WalkToHomeBase();
        Assert.Equal(Level.GameState.WON, Game.Level.state);
        string screen = game.Run("seconds 3", "screen");
        Assert.Contains("winBackground", screen);
        Assert.Contains("\"Mines Cleared\"", screen);
        Assert.Contains("\"Zombies Killed\"", screen);
        Assert.Contains("\"SCORE\"", screen);
        // The level's best stars are saved, and the menu later shows the star texture numbered one
        // below that count.
        int stars = PlayerPrefs.GetInt("levelP1BestStars");
        Assert.InRange(stars, 2, 5);
        // The click at (100, 550) leaves the win screen for the main menu. Hovering over the
        // level's menu point then shows its record.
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
        // Escape pauses by setting the time scale to 0 and shows the resume button and a Music
        // toggle.
        game.Run("key Escape", "seconds 1");
        Assert.Equal(0f, Time.timeScale);
        string screen = game.Screen();
        Assert.Contains("resumeUp", screen);
        Assert.Contains("Toggle 200,550 100x20 \"Music\"", screen);
        // The pause buttons at y 250, 300 and 350 resume, restart the Test level and quit to the
        // main menu. A second Escape also resumes.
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

public class FlagTests
{
    [Fact]
    public void RightClickFlagsAndUnflagsAndAFullyFlaggedNumberCompletesWithSparkles()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        // (0, 3) has exactly one mine neighbour, (0, 4). Revealing it and every other neighbour
        // leaves the mine as its only hidden neighbour, so flagging the mine completes the number.
        Plot mine = Game.Plot(0, 4), number = Game.Plot(0, 3);
        mine.SetGroundComponent(mine.minePrefab, false);
        foreach (Plot p in Game.Plots.ToList()) p.UpdateNearbyMines();
        number.Reveal();
        foreach (Plot p in Level.Field().GetNearbyNodes(0, 3)) if (p != mine) p.Reveal();
        Assert.False(mine.isRevealed);
        game.Run("rtile 0 4", "frames 1");
        Assert.NotNull(mine.GetSurfaceComponent<Flag>());
        Assert.True(number.isCompleted);
        Assert.Equal(1, Statistics.LevelGet(IntStat.minesCleared));
        // Right-clicking the flag again removes it and takes minesCleared back to 0.
        game.Run("rtile 0 4", "frames 1");
        Assert.Null(mine.GetSurfaceComponent<Flag>());
        Assert.Equal(0, Statistics.LevelGet(IntStat.minesCleared));
        // Holding LeftShift makes a left click flag too.
        game.Run("hold LeftShift", "tile 0 4", "release LeftShift", "frames 1");
        Assert.NotNull(mine.GetSurfaceComponent<Flag>());
        // Four seconds later, the completion has added to the score.
        game.Run("seconds 4");
        Assert.True(Game.Inventory.score > 0);
    }
}

public class PickupTests
{
    [Fact]
    public void SteppingOnPowerupsFillsTheInventoryUpToItsCapsAndTheHud()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        PathChunk chunk = Level.Field().chunkRef;
        // One powerup each is placed on rows 1 to 6 of column 0 and walked over in order. The
        // invincibility one on row 6 is taken last, so its effect is still alive on arrival.
        Powerup[] powerups = { chunk.shotgunPowerupReference, chunk.lurePowerupReference, chunk.landminePowerupReference,
            chunk.revealerPowerupReference, chunk.healthpackPowerupReference, chunk.invinciblePowerupReference };
        for (int i = 0; i < powerups.Length; i++) Game.Plot(0, i + 1).SetSurfaceComponent(powerups[i], false);
        // Health starts at 3, which is what the zombie tests wait on, so taking 2 leaves 1 and the
        // pack brings it to 2. The 5 lures plus the one picked up reach the cap of 6.
        Game.Inventory.AdjustCount(Inventory.Item.Health, -2);
        Game.Inventory.AdjustCount(Inventory.Item.Lure, 5);
        game.WalkTo(0, 6);
        Assert.Contains(Engine.LiveObjects, o => o.name == "Invincible(Clone)");
        Inventory inventory = Game.Inventory;
        Assert.Equal(1, inventory.counts[Inventory.Item.Shotgun]);
        Assert.Equal(6, inventory.counts[Inventory.Item.Lure]);
        Assert.Equal(1, inventory.counts[Inventory.Item.Landmine]);
        Assert.Equal(1, inventory.counts[Inventory.Item.Revealer]);
        Assert.Equal(2, inventory.counts[Inventory.Item.Health]);
        Assert.Null(Game.Plot(0, 1).GetSurfaceComponent());
        string screen = game.Screen();
        // The tally names run one above the counts: 6 lures draw lureTally7 and 1 landmine draws
        // landmineTally2.
        Assert.Contains("lureTally7", screen);
        Assert.Contains("landmineTally2", screen);
    }
}

public class ZombieTests
{
    [Fact]
    public void DensSpawnZombiesThatComeForThePlayerAndHitUntilDeath()
    {
        using Game game = new Game(development: true);
        game.StartTestLevel();
        // Health is polled every half second, up to 30 s, until the zombie's first hit. By then
        // its distance to the player must have shrunk.
        Zombie zombie = game.SpawnZombieAhead();
        float start = (zombie.transform.position - Level.Player().transform.position).magnitude;
        for (int i = 0; i < 60 && Game.Inventory.counts[Inventory.Item.Health] == 3; i++) game.Run("seconds 0.5");
        Assert.Equal(2, Game.Inventory.counts[Inventory.Item.Health]);
        Assert.True((zombie.transform.position - Level.Player().transform.position).magnitude < start);
        // The zombie keeps hitting until the level is lost, with at least 3 hits counted.
        for (int i = 0; i < 60 && Game.Level.state == Level.GameState.PLAYING; i++) game.Run("seconds 0.5");
        Assert.Equal(Level.GameState.DEAD, Game.Level.state);
        Assert.True(Statistics.LevelGet(IntStat.hits) >= 3);
    }
}

public class WeaponTests
{
    static string At(Zombie z) { return Mathf.RoundToInt(z.transform.position.x) + " " + Mathf.RoundToInt(z.transform.position.z); }

    [Fact]
    public void PointingAtAZombieWithShellsAimsAndRightClickKillsIt()
    {
        using Game game = new Game(development: true);
        game.StartTestLevel();
        Zombie zombie = game.SpawnZombieAhead();
        // Right-clicking the zombie's plot must leave the zombie alive.
        game.Run("rtile " + At(zombie), "frames 3");
        Assert.True(zombie != null);
        game.Run("key E");
        // WorldToScreenPoint measures y from the bottom, while move and click take it from the
        // top, hence 600 minus y on the 600-pixel screen.
        Vector3 p = Camera.main.WorldToScreenPoint(zombie.transform.position);
        Assert.Contains("shotgunCursor", game.Run("move " + (int)p.x + " " + (int)(600 - p.y), "screen"));
        // A right click under the shotgun cursor kills the zombie, uses its one shell and counts a
        // shotgun kill.
        game.Run("rclick " + (int)p.x + " " + (int)(600 - p.y), "frames 5");
        Assert.True(zombie == null);
        Assert.Equal(0, Game.Inventory.counts[Inventory.Item.Shotgun]);
        Assert.Equal(1, Statistics.LevelGet(IntStat.zombiesKilledWithShotgun));
    }
}

public class LureAndBombTests
{
    // The hidden plot farthest to the side of the player within two rows.
    static Plot HiddenPlotAside()
    {
        Vector3 at = Level.Player().transform.position;
        return Game.Plots.Where(p => !p.isRevealed && !p.isBlocked && Mathf.Abs(p.Y - at.z) <= 2)
            .OrderByDescending(p => Mathf.Abs(p.X - at.x)).First();
    }

    [Fact]
    public void ABombOnARevealedPlotBlowsAfterADelayAndKillsNearbyZombiesInARow()
    {
        using Game game = new Game(development: true);
        game.StartTestLevel();
        game.SpawnZombieAhead();
        // Spawning goes on until two zombies exist, and frames run until both stand within 1 unit
        // of the player.
        for (int i = 0; i < 40 && Game.Zombies.Count < 2; i++) game.Run("key P", "seconds 0.5");
        for (int i = 0; i < 100 && Game.Zombies.Any(z => (z.transform.position - Level.Player().transform.position).magnitude > 1f); i++)
            game.Run("frames 5");
        Vector3 at = Level.Player().transform.position;
        // After key Q, right-clicking the player's own revealed plot lays a Landmine. Both zombies
        // live until it blows a second later, and the double kill shows as Zombie x2.
        game.Run("key Q", "rtile " + Mathf.RoundToInt(at.x) + " " + Mathf.RoundToInt(at.z));
        Assert.NotNull(Game.Plot(Mathf.RoundToInt(at.x), Mathf.RoundToInt(at.z)).GetSurfaceComponent<Landmine>());
        Assert.Equal(2, Game.Zombies.Count);
        game.Run("seconds 1");
        Assert.Empty(Game.Zombies);
        Assert.Equal(2, Statistics.LevelGet(IntStat.zombiesKilledWithBombs));
        Assert.Contains("TextMesh \"Zombie x2\"", game.Screen());
    }

    [Fact]
    public void ALureOnAFlagDrawsZombiesThatDestroyItOnArrival()
    {
        using Game game = new Game(development: true);
        game.StartTestLevel();
        Zombie zombie = game.SpawnZombieAhead();
        Plot spot = HiddenPlotAside();
        string tile = (int)spot.X + " " + (int)spot.Y;
        // The first right click flags the hidden plot. After key W, the second right click puts
        // the only lure on that flag.
        game.Run("rtile " + tile, "key W", "rtile " + tile, "frames 2");
        Assert.NotNull(spot.GetSurfaceComponent<Lure>());
        Assert.Equal(0, Game.Inventory.counts[Inventory.Item.Lure]);
        // The lure becomes the tastiest target. Frames run until a zombie reaches it and it is
        // destroyed, leaving that zombie within 1 unit of the plot.
        Assert.Same(spot.GetSurfaceComponent<Lure>().gameObject, Level.TastiestTarget());
        for (int i = 0; i < 300 && spot.GetSurfaceComponent<Lure>() != null; i++) game.Run("frames 3");
        Assert.Null(spot.GetSurfaceComponent<Lure>());
        Assert.True((zombie.transform.position - spot.transform.position).magnitude < 1f);
    }

    [Fact]
    public void ALureOnAMineFlagDrawsZombiesOntoTheMineWhichBlows()
    {
        using Game game = new Game(development: true);
        game.StartTestLevel();
        game.SpawnZombieAhead();
        Plot spot = HiddenPlotAside();
        // Exposing a mined hidden plot puts a MineFlag on it, and a lure laid there becomes a
        // MineLure. The zombie drawn onto it sets off the mine, leaving the plot Detonated while
        // the level goes on.
        spot.SetGroundComponent(spot.minePrefab, false);
        spot.Expose();
        Assert.NotNull(spot.GetSurfaceComponent<MineFlag>());
        game.Run("key W", "rtile " + (int)spot.X + " " + (int)spot.Y, "frames 2");
        Assert.NotNull(spot.GetSurfaceComponent<MineLure>());
        for (int i = 0; i < 200 && spot.GetGroundComponent<Mine>() != null; i++) game.Run("frames 3");
        Assert.Null(spot.GetGroundComponent<Mine>());
        Assert.Equal(Plot.FlagStatus.Detonated, spot.flagStatus);
        Assert.Equal(Level.GameState.PLAYING, Game.Level.state);
    }
}

public class RadarTests
{
    [Fact]
    public void RadarFlagsMinesAndRevealsTheRestWithinFiveUnits()
    {
        using Game game = new Game(development: true);
        game.StartTestLevel();
        game.Run("key Space");
        Assert.Equal(0, Game.Inventory.counts[Inventory.Item.Revealer]);
        game.Run("key T", "key T", "seconds 1");
        // The leading space keeps names that merely end in upImage from matching first.
        game.Run("click " + Game.Centre(game.Screen(), " upImage"), "frames 2");
        Assert.Equal(1, Game.Inventory.counts[Inventory.Item.Revealer]);
        Vector3 at = Level.Player().transform.position;
        // Plots within 4.5 units are checked, inside the five of the test's name. Mines there
        // carry a MineFlag, stay hidden and have status Revealed, and every other plot is
        // revealed. minesRevealed must equal the MineFlags on the whole field.
        List<Plot> near = Game.Plots.Where(p => (p.transform.position - at).magnitude < 4.5f && !p.isBlocked).ToList();
        Assert.Contains(near, p => p.GetGroundComponent<Mine>() != null);
        Assert.All(near, p => Assert.True(p.GetGroundComponent<Mine>() != null ? p.GetSurfaceComponent<MineFlag>() != null && !p.isRevealed : p.isRevealed));
        Assert.All(near.Where(p => p.GetGroundComponent<Mine>() != null), p => Assert.Equal(Plot.FlagStatus.Revealed, p.flagStatus));
        Assert.Equal(Game.Plots.Count(p => p.GetSurfaceComponent<MineFlag>() != null), Statistics.LevelGet(IntStat.minesRevealed));
        game.Run("key Backspace");
        Assert.Equal(0, Game.Inventory.counts[Inventory.Item.Revealer]);
    }
}

public class HealthTests
{
    [Fact]
    public void AHitGivesRecoveryInvincibilityKillsZombiesAndAHealthPackRestores()
    {
        using Game game = new Game(development: true);
        game.StartTestLevel();
        Zombie zombie = game.SpawnZombieAhead();
        // Frames run until the first hit, then 1.5 s more. After key R the zombie is dead and the
        // Invincible effect is on, and it is gone 5.5 s later.
        for (int i = 0; i < 200 && Game.Inventory.counts[Inventory.Item.Health] == 3; i++) game.Run("frames 1");
        game.Run("seconds 1.5");
        Assert.Equal(2, Game.Inventory.counts[Inventory.Item.Health]);
        game.Run("key R", "frames 5");
        Assert.True(zombie == null);
        Assert.Contains(Engine.LiveObjects, o => o.name == "Invincible(Clone)");
        game.Run("seconds 5.5");
        Assert.DoesNotContain(Engine.LiveObjects, o => o.name == "Invincible(Clone)");
        Vector3 at = Level.Player().transform.position;
        // A health pack on a free neighbouring plot brings health back to 3.
        Plot next = Level.Field().GetNearbyNodes(at.x, at.z).First(p => !p.isBlocked && p.GetSurfaceComponent() == null);
        next.SetSurfaceComponent(Level.Field().chunkRef.healthpackPowerupReference, false);
        game.WalkTo((int)next.X, (int)next.Y);
        Assert.Equal(3, Game.Inventory.counts[Inventory.Item.Health]);

        // A Mushroom zombie's blast made at the player's position counts as a hit of that kind:
        // health drops to 2 and hitsByMushroom to 1, while no rabbit hit is counted.
        SuicideZombie mushroom = (SuicideZombie)Level.Field().chunkRef.zombieReferences.First(z => z.kind == Zombie.Kind.Mushroom);
        UnityEngine.Object.Instantiate(mushroom.blastPrefab, Level.Player().transform.position, Quaternion.identity);
        game.Run("frames 2");
        Assert.Equal(2, Game.Inventory.counts[Inventory.Item.Health]);
        Assert.Equal(1, Statistics.LevelGet(IntStat.hitsByMushroom));
        Assert.Equal(0, Statistics.LevelGet(IntStat.hitsByRabbit));

        ((HealthIndicator)UnityEngine.Object.FindObjectOfType(typeof(HealthIndicator))).setTotalHealth(4);
        // After setTotalHealth(4), the next frame draws four heart lines without an exception.
        string screen = game.Run("frames 1", "screen");
        Assert.DoesNotContain("exception", screen);
        Assert.Equal(4, screen.Split('\n').Count(l => l.Contains("heartFrames")));
    }
}

public class TutorialTests
{
    [Fact]
    public void ATipStartsOnItsTriggerIsNotOfferedAgainOnceDoneAndResetTutorialsBringsItBack()
    {
        using Game game = new Game(development: true);
        game.StartTestLevel();
        // The Tutorializer carries the bomb tip while it is not done. Key Q starts the tip with
        // its model and a boop sound, and laying the bomb finishes it, storing Tut_Bomb as 1 and
        // removing the model.
        GameObject tutorializer = GameObject.Find("Tutorializer");
        Assert.NotNull(tutorializer.GetComponent<FirstBombTutorial>());
        game.Screen();
        game.Run("key Q", "frames 3");
        Assert.Contains(Engine.LiveObjects, o => o.name == "firstBombModel(Clone)");
        Assert.Contains("sound: tutorialBoopSound", game.Screen());
        Vector3 at = Level.Player().transform.position;
        game.Run("rtile " + Mathf.RoundToInt(at.x) + " " + Mathf.RoundToInt(at.z), "frames 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Tut_Bomb"));
        Assert.DoesNotContain(Engine.LiveObjects, o => o.name == "firstBombModel(Clone)");

        // Launch resets statics but keeps the preferences file, so the finished bomb tip is not
        // added again and the shotgun tip is offered instead.
        game.Launch(development: true);
        game.StartTestLevel();
        Assert.Null(GameObject.Find("Tutorializer").GetComponent<FirstBombTutorial>());
        Assert.NotNull(GameObject.Find("Tutorializer").GetComponent<FirstShotgunTutorial>());
        // In the pause menu, the click at (50, 560) resets the tutorials, which sets Tut_Bomb back
        // to 0.
        game.Run("key Escape", "seconds 1", "click 50 560", "key Escape", "frames 2");
        Assert.Equal(0, PlayerPrefs.GetInt("Tut_Bomb"));
    }
}
