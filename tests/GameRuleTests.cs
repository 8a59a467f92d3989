/*
 * Checks game rules by calling the game's classes directly: star ratings, how levels fold into
 * totals, where stats go on submit, inventory caps, the powerup chosen for a plot, mine counters,
 * travel costs, paths, mine placement and combo milestones. Each test opens its own Game, so
 * statics start fresh. The using declaration disposes the Game at the test's end, which restores
 * the console and deletes its preferences file. Tests that need a live field first enter the
 * menu's test level.
 */
using UnityEngine;
using Xunit;

public class StarRuleTests
{
    // Ends a fresh level of that kind with these figures; returns its stars.
    static int Stars(GameSettings.LevelSettings.Kind kind, bool completed, int generated, int cleared, int hits, float elapsed, float length)
    {
        GameSettings.l.kind = kind;
        GameSettings.l.LEVELID = "rule";
        Statistics.BeginLevel();
        if (completed) Statistics.Increment(IntStat.levelCompleted);
        Statistics.Set(IntStat.minesGenerated, generated);
        Statistics.Set(IntStat.minesCleared, cleared);
        Statistics.Set(IntStat.hits, hits);
        Statistics.Set(FloatStat.elapsedTime, elapsed);
        Statistics.Set(FloatStat.levelLength, length);
        Statistics.EndLevel();
        return Statistics.LevelGet(IntStat.stars);
    }

    [Fact]
    public void PuzzleStarsFollowTheShareOfMinesClearedAndHits()
    {
        using Game game = new Game();
        // Stars writes the kind and id through GameSettings.l, so a GameSettings with fresh
        // LevelSettings is set up first.
        ScriptableObject.CreateInstance<GameSettings>().level = new GameSettings.LevelSettings();
        var puzzle = GameSettings.LevelSettings.Kind.Puzzle;
        // Clearing all 100 of 100 mines with one hit earns 5, and 99 drops to 4, so the top rating
        // needs the full share. 61 cleared with 4 hits gives 3 and 30 with none gives 2. A level
        // not completed gets 1 even with every mine cleared.
        Assert.Equal(5, Stars(puzzle, true, 100, 100, 1, 0, 10));
        Assert.Equal(4, Stars(puzzle, true, 100, 99, 1, 0, 10));
        Assert.Equal(3, Stars(puzzle, true, 100, 61, 4, 0, 10));
        Assert.Equal(2, Stars(puzzle, true, 100, 30, 0, 0, 10));
        Assert.Equal(1, Stars(puzzle, false, 100, 100, 0, 0, 10));
    }

    [Fact]
    public void SpeedStarsFollowTimeAgainstLengthAndHits()
    {
        using Game game = new Game();
        ScriptableObject.CreateInstance<GameSettings>().level = new GameSettings.LevelSettings();
        var speed = GameSettings.LevelSettings.Kind.Speed;
        // Elapsed time is weighed against level length. 105 s on a 100 s level with one hit still
        // earns 5, and a second hit costs a star. Twice the length with no hits gives 3. Half the
        // length with 7 hits gives only 2, so hits can outweigh speed.
        Assert.Equal(5, Stars(speed, true, 0, 0, 1, 105, 100));
        Assert.Equal(4, Stars(speed, true, 0, 0, 2, 105, 100));
        Assert.Equal(3, Stars(speed, true, 0, 0, 0, 200, 100));
        Assert.Equal(2, Stars(speed, true, 0, 0, 7, 50, 100));
    }

    [Fact]
    public void LevelsJoinIntoTotalsBySumMaxAndMin()
    {
        using Game game = new Game();
        ScriptableObject.CreateInstance<GameSettings>().level = new GameSettings.LevelSettings();
        // Stars has already ended this level, so the Max and Min below land in its figures and the
        // extra EndLevel folds the same level into the totals a second time.
        Stars(GameSettings.LevelSettings.Kind.Puzzle, false, 10, 4, 2, 0, 10);
        Statistics.Max(IntStat.zombiesKilledInARow, 5);
        Statistics.Min(IntStat.minHitPoints, 1);
        Statistics.EndLevel();
        Stars(GameSettings.LevelSettings.Kind.Puzzle, false, 10, 3, 1, 0, 10);
        Statistics.Max(IntStat.zombiesKilledInARow, 2);
        Statistics.Min(IntStat.minHitPoints, 2);
        Statistics.EndLevel();
        // Each level is folded in twice, so minesCleared adds 4, 4, 3 and 3 to make 14. Max keeps
        // 5 over 2 and Min keeps 1 over 2, however often they are folded.
        Assert.Equal(4 + 4 + 3 + 3, Game.GlobalGet(IntStat.minesCleared));
        Assert.Equal(5, Game.GlobalGet(IntStat.zombiesKilledInARow));
        Assert.Equal(1, Game.GlobalGet(IntStat.minHitPoints));
    }

    [Fact]
    public void StatsGoToKongregateOrAreSavedByTheirMixType()
    {
        using Game game = new Game();
        // Only output printed after this mark is searched.
        int mark = game.All.Length;
        Stat.Int("kills", 3, true).Submit();
        Assert.Contains("kongregate: kills 3", game.All.Substring(mark));
        foreach ((Stat.MixType mix, int expected) in new[] { (Stat.MixType.Max, 7), (Stat.MixType.Min, 4), (Stat.MixType.Sum, 11), (Stat.MixType.Set, 4) })
        {
            // The fourth argument saves the stat in preferences. Submitting 7 and then 4 shows how
            // each mix type combines a new value with the saved one: Max keeps 7, Min takes 4, Sum
            // gives 11 and Set keeps the last value, 4.
            Stat stat = Stat.Int("saved" + mix, 7, false, true);
            stat.mixType = mix;
            stat.Submit();
            stat.i = 4;
            stat.Submit();
            Assert.Equal(expected, PlayerPrefs.GetInt("saved" + mix));
        }
    }
}

public class InventoryAndPlotTests
{
    [Fact]
    public void CountsStayWithinZeroAndTheirCaps()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Inventory inventory = Game.Inventory;
        // Counts are capped per item. 10 lures stop at 6, taking 8 off stops at 0 rather than
        // going negative, and 100 shells stop at 70.
        inventory.AdjustCount(Inventory.Item.Lure, 10);
        Assert.Equal(6, inventory.counts[Inventory.Item.Lure]);
        inventory.AdjustCount(Inventory.Item.Lure, -8);
        Assert.Equal(0, inventory.counts[Inventory.Item.Lure]);
        inventory.AdjustCount(Inventory.Item.Shotgun, 100);
        Assert.Equal(70, inventory.counts[Inventory.Item.Shotgun]);
        // powerupsCollected counts the amounts asked for, not the capped gains. 10 and 100 make
        // 110, and taking off 8 subtracts nothing.
        Assert.Equal(10 + 100, Statistics.LevelGet(IntStat.powerupsCollected));
    }

    [Fact]
    public void ThePredictedActionForAPlotIsTheOneApplied()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        Inventory inventory = Game.Inventory;
        Plot revealed = Game.Plot(0, 0), hidden = Game.Plots.First(p => !p.isRevealed && !p.isBlocked);
        // Each row gives a start surface and the lure and bomb counts, then the item expected to
        // be predicted and the surface type left after applying it, where null means none. A bomb
        // goes on a revealed plot only when one is held. A bare hidden plot gets a flag. A held
        // lure turns a flag into a Lure and a mine flag into a MineLure. Without a lure, a flag or
        // a lure is removed, while a mine flag stays.
        var cases = new (Plot plot, SurfaceComponent surface, Inventory.Item item, int lures, int bombs, Type result)[] {
            (revealed, null, Inventory.Item.Landmine, 0, 1, typeof(Landmine)),
            (revealed, null, Inventory.Item.None, 0, 0, null),
            (hidden, null, Inventory.Item.Flag, 0, 0, typeof(Flag)),
            (hidden, inventory.flagPrefab, Inventory.Item.Remove, 0, 0, null),
            (hidden, inventory.flagPrefab, Inventory.Item.Lure, 1, 0, typeof(Lure)),
            (hidden, inventory.mineFlagPrefab, Inventory.Item.Lure, 1, 0, typeof(MineLure)),
            (hidden, inventory.mineFlagPrefab, Inventory.Item.None, 0, 0, typeof(MineFlag)),
            (hidden, inventory.lurePrefab, Inventory.Item.Remove, 0, 0, null),
        };
        foreach (var c in cases)
        {
            // Each case sets its start directly, and the loop's last line clears the surface so no
            // case leaks into the next.
            c.plot.SetSurfaceComponent(c.surface, false);
            inventory.counts[Inventory.Item.Lure] = c.lures;
            inventory.counts[Inventory.Item.Landmine] = c.bombs;
            // The prediction is checked before the item is applied, so any gap between what is
            // predicted and what is done fails one of the two asserts.
            Assert.Equal(c.item, inventory.CheckNextPowerupForPlot(c.plot));
            inventory.ApplyPowerupToPlot(c.plot);
            SurfaceComponent after = c.plot.GetSurfaceComponent();
            Assert.Equal(c.result, after == null ? null : after.GetType());
            c.plot.SetSurfaceComponent(null, false);
        }
    }

    [Fact]
    public void FlagStatusesKeepTheMineCountersBalancedAndZeroCountsNeverComplete()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Plot plot = Game.Plots.First(p => !p.isRevealed && !p.isBlocked);
        // Going from Flagged to Revealed moves the plot's count from flagged to revealed while
        // minesCleared stays at 1. Going back to None must take both counts away again.
        plot.ChangeFlagStatus(Plot.FlagStatus.Flagged);
        plot.ChangeFlagStatus(Plot.FlagStatus.Revealed);
        Assert.Equal(1, Statistics.LevelGet(IntStat.minesCleared));
        Assert.Equal(0, Statistics.LevelGet(IntStat.minesFlagged));
        Assert.Equal(1, Statistics.LevelGet(IntStat.minesRevealed));
        plot.ChangeFlagStatus(Plot.FlagStatus.None);
        Assert.Equal(0, Statistics.LevelGet(IntStat.minesCleared) + Statistics.LevelGet(IntStat.minesRevealed));

        // With every mine gone, the start plot has zero nearby mines, and such a plot must not
        // count as completed.
        Game.ClearMines();
        Plot open = Game.Plot(0, 0);
        open.EvaluateCompletion();
        Assert.False(open.isCompleted);
    }

    [Fact]
    public void TravelCostsAddMinesNearbyFeaturesAndTheUnknownAndNegativeCostsBlock()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        GroundRules rules = Level.Player().GetComponent<GroundRules>();
        rules.nearbyMinesMultiplier = 5;
        rules.unexploredCost = 20;
        // The plot is chosen with no blocked neighbours, so the first two entries of its neighbour
        // list can take mines.
        Plot plot = Game.Plots.First(p => !p.isRevealed && !p.isBlocked && Level.Field().GetNearbyNodes(p.X, p.Y).All(n => !n.isBlocked));
        Level.Field().GetNearbyNodes(plot.X, plot.Y)[0].SetGroundComponent(plot.minePrefab, false);
        Level.Field().GetNearbyNodes(plot.X, plot.Y)[1].SetGroundComponent(plot.minePrefab, false);
        plot.UpdateNearbyMines();
        // With the values set above, two nearby mines add 2 × 5 and being unexplored adds 20,
        // which on top of 10 makes 40.
        Assert.Equal(10 + 2 * 5 + 20, plot.TravelCost(rules));
        Assert.True(plot.Traversible(rules));
        // A flag makes the plot untraversible, and so does blocking it once the flag is gone.
        plot.SetSurfaceComponent(Game.Inventory.flagPrefab, false);
        Assert.False(plot.Traversible(rules));
        plot.SetSurfaceComponent(null, false);
        plot.Block();
        Assert.False(plot.Traversible(rules));
    }
}

public class FieldRuleTests
{
    [Fact]
    public void APathGoesAroundBlockedPlots()
    {
        using Game game = new Game();
        game.StartTestLevel();
        Game.ClearMines();
        GroundRules rules = Level.Player().GetComponent<GroundRules>();
        Plot start = Game.Plot(0, 0);
        Plot end = Game.Plots.Where(p => !p.isBlocked && p.Y == 3).OrderBy(p => Mathf.Abs(p.X)).First();
        List<Plot> wall = Game.Plots.Where(p => p.Y == 2 && !p.isBlocked).OrderBy(p => Mathf.Abs(p.X - end.X)).ToList();
        // The end is row 3's free plot nearest column 0, and the wall is row 2's free plots
        // ordered by distance from the end's column. Flagging all but the farthest leaves that
        // plot as the only way through, so the path must use it.
        foreach (Plot p in wall.Take(wall.Count - 1)) p.SetSurfaceComponent(Game.Inventory.flagPrefab, false);
        Pathfinder path = new Pathfinder(Level.Field(), rules, start.transform.position, end.transform.position);
        List<Plot> steps = new List<Plot>();
        // Next hands out plots along the path until it returns null.
        for (Plot p = path.Next(); p != null; p = path.Next()) steps.Add(p);
        Assert.Same(end, steps.Last());
        Assert.All(steps, p => Assert.True(p.Traversible(rules)));
        Assert.Contains(wall.Last(), steps);
    }

    [Fact]
    public void MinesThatWouldStopDeductionAreNotLaid()
    {
        using Game game = new Game();
        game.StartTestLevel();
        int before = Statistics.LevelGet(IntStat.minesGenerated);
        List<Plot> corridor = new List<Plot>();
        // Rows 200 to 209 are generated from column -1 to 1, and the assert shows only column 0 is
        // free, which makes a one-plot corridor.
        for (int y = 200; y < 210; y++) corridor.AddRange(FieldGenerator.GenStrip(-1, 1, y, Level.Field().chunkRef.plotRef));
        Assert.Equal(corridor.Where(p => p.X == 0), corridor.Where(p => !p.isBlocked));
        Plot start = Game.Plot(0, 200), end = Game.Plot(0, 209);
        // With density 1, every free plot between start and end is offered, but each lies on the
        // only route. No mine may be laid, so minesGenerated stays where it was.
        FieldGenerator.MinePlots(corridor.Where(p => !p.isBlocked && p != start && p != end).ToList(), 1f, start, end);
        Assert.Equal(before, Statistics.LevelGet(IntStat.minesGenerated));
        Assert.DoesNotContain(Game.Plots, p => p.Y >= 200 && p.GetGroundComponent<Mine>() != null);
    }
}

public class ComboRuleTests
{
    [Fact]
    public void MineMilestonesPopUpOnceAtFiveTenTwentyThirtyFiveAndEveryTwentyFive()
    {
        using Game game = new Game();
        game.StartTestLevel();
        List<int> shown = new List<int>();
        // Each count from 1 to 80 gets one MineFlag call and a frame, and the count is recorded
        // when a new ComboEffect appears. The expected counts are 5, 10, 20 and 35, then 50 and
        // 75.
        for (int cleared = 1; cleared <= 80; cleared++)
        {
            Statistics.Set(IntStat.minesCleared, cleared);
            int before = Engine.LiveObjects.Count(o => o.GetComponent<ComboEffect>() != null);
            Level.GetComboSystem().MineFlag(Vector3.zero);
            game.Run("frames 1");
            if (Engine.LiveObjects.Count(o => o.GetComponent<ComboEffect>() != null) > before) shown.Add(cleared);
        }
        Assert.Equal(new[] { 5, 10, 20, 35, 50, 75 }, shown);
    }
}
