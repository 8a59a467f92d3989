/*
 * Unit tests for the level rules: segment lookup and length in level settings, the three pattern
 * orders, plot placement in the growable field graph, batching of queued log events into requests,
 * and the local high score list. Tests that need scene objects or PlayerPrefs open a Game, while
 * the pure data tests build settings and patterns directly. The pattern test seeds the engine's
 * random generator so that the Shuffle and Random draws repeat from run to run.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class LevelSettingsTests
{
    /// <summary>
    /// Builds a Gradient segment in which only the length varies, so the lookup tests depend on
    /// length alone.
    /// </summary>
    static LevelSegment Segment(int length) { return new LevelSegment(length, 6, 10, 0f, 0f, 0f, 0f, LevelSegment.Kind.Gradient, 0); }

    [Fact]
    public void SegmentAtABoundaryIsTheNextSegment()
    {
        GameSettings.LevelSettings settings = new GameSettings.LevelSettings();
        LevelSegment first = Segment(5), second = Segment(3);
        settings.pattern.AddSegment(first);
        settings.pattern.AddSegment(second);
        // The first segment, of length 5, covers positions 0 to 4, so position 5 is the first
        // position of the second segment.
        Assert.Same(first, settings.SegmentAt(4));
        Assert.Same(second, settings.SegmentAt(5));
        // Position 8 equals 5 plus 3, one past the end, so no segment is found there.
        Assert.Null(settings.SegmentAt(8));
        Assert.Equal(8, settings.LevelLength());
        Assert.Equal(40, LevelSegmentPattern.MineFlowDeep().Length());
    }

    [Fact]
    public void PatternsYieldInOrderAsAPermutationOrAsPicks()
    {
        UnityEngine.Random.seed = 3;
        LevelSegment[] segments = { Segment(1), Segment(2), Segment(3), Segment(4) };
        foreach (LevelSegmentPattern.Type type in new[] { LevelSegmentPattern.Type.Linear, LevelSegmentPattern.Type.Shuffle, LevelSegmentPattern.Type.Random })
        {
            LevelSegmentPattern pattern = new LevelSegmentPattern(type);
            foreach (LevelSegment s in segments) pattern.AddSegment(s);
            // Enumerating the pattern gives one full pass of four segments.
            List<LevelSegment> pass = pattern.ToList();
            Assert.Equal(4, pass.Count);
            Assert.All(pass, s => Assert.Contains(s, segments));
            if (type == LevelSegmentPattern.Type.Linear) Assert.Equal(segments, pass);
            // Shuffle must give a permutation, with four distinct segments; Random may repeat a
            // pick, so only membership and count are checked for it.
            if (type == LevelSegmentPattern.Type.Shuffle) Assert.Equal(4, pass.Distinct().Count());
            // Enumerating a pattern leaves its segment list intact.
            Assert.Equal(4, pattern.segments.Count);
        }
        Assert.Empty(new LevelSegmentPattern(LevelSegmentPattern.Type.Random));
    }

    [Fact]
    public void InstantSegmentsHaveNoLength()
    {
        // An Instant segment reports length 0 even though it is built with length 10.
        Assert.Equal(0, new LevelSegment(10, 6, 10, 0f, 0f, 0f, 0f, LevelSegment.Kind.Instant, 3).length);
    }
}

public class FieldGraphNodeTests
{
    [Fact]
    public void TheRootGrowsToHoldPlotsOnEverySideAndKeepsTheFirstPlotOfACell()
    {
        using Game game = new Game();
        // The root is static, so the test installs a new one before adding plots.
        FieldGraphNode.SetRoot(new FieldGraphNode(2, .5f, .5f));
        Engine.BuildingPrefabs = true;
        Dictionary<(int, int), Plot> placed = new Dictionary<(int, int), Plot>();
        // The points reach far negative and positive coordinates, so the root must grow past its
        // starting size on every side.
        foreach ((int x, int y) in new[] { (0, 0), (1, 1), (-3, 2), (7, -9), (-20, -20), (33, 12) })
        {
            Plot p = new GameObject("plot").AddComponent<Plot>();
            FieldGraphNode.Root().AddNode(x, y, p);
            placed[(x, y)] = p;
        }
        foreach (var pair in placed)
        {
            Assert.Same(pair.Value, FieldGraphNode.Root().GetNode(pair.Key.Item1, pair.Key.Item2));
            // AddNode moves each plot's transform to (x, 0, y).
            Assert.Equal(new Vector3(pair.Key.Item1, 0, pair.Key.Item2), pair.Value.transform.position);
        }
        Assert.Null(FieldGraphNode.Root().GetNode(5, 5));
        Engine.BuildingPrefabs = false;
        Plot second = new GameObject("plot").AddComponent<Plot>();
        // With BuildingPrefabs off, adding to a cell that is already filled keeps the first plot.
        FieldGraphNode.Root().AddNode(7, -9, second);
        Assert.Same(placed[(7, -9)], FieldGraphNode.Root().GetNode(7, -9));
        // Passing false as the fourth argument replaces the plot that is in the cell.
        FieldGraphNode.Root().AddNode(7, -9, second, false);
        Assert.Same(second, FieldGraphNode.Root().GetNode(7, -9));

        // A second root built with other arguments must still place and find plots at neighbouring
        // cells.
        FieldGraphNode.SetRoot(new FieldGraphNode(1, 0, 0));
        FieldGraphNode.Root().AddNode(0, 0, placed[(0, 0)]);
        FieldGraphNode.Root().AddNode(1, 1, second);
        Assert.Same(placed[(0, 0)], FieldGraphNode.Root().GetNode(0, 0));
        Assert.Same(second, FieldGraphNode.Root().GetNode(1, 1));
    }
}

public class LogRequestTests
{
    [Fact]
    public void EventsJoinWithTildesAndAListPast300CharactersIsSplitAcrossRequests()
    {
        using Game game = new Game();
        Playtomic.LogRequest request = Playtomic.LogRequest.Create();
        request.Queue("a/1");
        request.Queue("b/2");
        // Two short events stay under the size limit, so the request is not yet Ready.
        Assert.False(request.Ready);
        int mark = game.All.Length;
        request.Send();
        Assert.Contains("&q=a/1~b/2&url=", game.All.Substring(mark));

        ArrayList events = new ArrayList();
        // Names run from event/00 to event/39, each 8 characters long; joined with tildes, all 40
        // would make 359 characters.
        for (int i = 0; i < 40; i++) events.Add("event/" + i.ToString("00"));
        Playtomic.LogRequest first = Playtomic.LogRequest.Create();
        mark = game.All.Length;
        first.MassQueue(events);
        string printed = game.All.Substring(mark);
        string[] urls = printed.Split('\n').Where(l => l.StartsWith("www: ")).ToArray();
        string[] batch = urls.Select(u => u.Substring(u.IndexOf("&q=") + 3)).Select(u => u.Substring(0, u.IndexOf("&url="))).ToArray();
        Assert.True(batch.Length >= 1);
        Assert.True(batch[0].Length > 300);
        // The first batch is longer than 300 characters and starts with event/39, so MassQueue
        // takes events from the end of the list.
        Assert.StartsWith("event/39~event/38", batch[0]);
        // MassQueue empties the list it is given.
        Assert.Empty(events);
        Assert.NotSame(first, Playtomic.Log.Request);

        Playtomic.LogRequest big = Playtomic.LogRequest.Create();
        big.Queue(new string('x', 301));
        // A single 301-character event is enough to make a request Ready.
        Assert.True(big.Ready);
    }
}

public class HighScoreTests
{
    [Fact]
    public void TheListKeepsTheTenBestSortedAndIsReadBack()
    {
        using Game game = new Game();
        game.StartTestLevel();
        LocalHighScores scores = Level.GetLocalHighScores();
        for (int i = 1; i <= 12; i++) scores.SubmitScore("P" + i, i * 10);
        List<ScoreEntry> list = scores.GetScores();
        Assert.Equal(10, list.Count);
        // Range(3, 10) gives 3 to 12; times 10 and reversed, that is 120 down to 30, so the two
        // lowest submissions, 10 and 20, are dropped.
        Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(i => i * 10), list.Select(e => e.score));
        // Slot HighScore0 holds the best score and HighScore9 holds the tenth.
        Assert.Equal(120, PlayerPrefs.GetInt("HighScore0"));
        Assert.Equal(30, PlayerPrefs.GetInt("HighScore9"));
        game.Launch();
        game.StartTestLevel();
        Level.GetLocalHighScores().SubmitScore("late", 35);
        // After relaunching, the list is read back from storage; 35 ranks between 40 and 30 and
        // pushes 30 off the end.
        Assert.Equal(new[] { 120, 110, 100, 90, 80, 70, 60, 50, 40, 35 }, Level.GetLocalHighScores().GetScores().Select(e => e.score));
    }
}
