using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// A fresh launch of the game through the start, with its own seed and preferences file; what the
/// start prints is captured.
public sealed class Game : IDisposable
{
    static readonly List<(FieldInfo field, object value)> initialStatics = SnapshotStatics();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter previous = Console.Out;
    public readonly string Prefs = Path.GetTempFileName();

    public Game(int seed = 1, bool development = false)
    {
        File.Delete(Prefs);
        Console.SetOut(output);
        Launch(seed, development);
    }

    /// A new launch, as a restart of the program: every static is back to its initial value, the
    /// preferences file stays.
    public void Launch(int seed = 1, bool development = false)
    {
        foreach (var (field, value) in initialStatics) field.SetValue(null, value);
        Start.Program.Launch(seed, Prefs, development);
    }

    // Game statics as a fresh process has them, recorded before any game code runs.
    static List<(FieldInfo, object)> SnapshotStatics()
    {
        var list = new List<(FieldInfo, object)>();
        foreach (Type t in typeof(Level).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) list.Add((f, f.GetValue(null)));
        }
        return list;
    }

    /// Runs typed commands; returns what they printed.
    public string Run(params string[] commands)
    {
        int mark = output.GetStringBuilder().Length;
        foreach (string c in commands) Start.Program.Command(c);
        return output.GetStringBuilder().ToString(mark, output.GetStringBuilder().Length - mark);
    }

    public string Screen() { return Run("screen"); }

    /// Past the title, then the level button at that menu point, then a few frames into the level.
    public void StartLevel(int x, int y)
    {
        Run("seconds 8", "click " + x + " " + y, "frames 5");
        Assert.Equal("main", Engine.LoadedLevel);
    }

    /// The menu's test level (key L): ten rows of field, then the end cap.
    public void StartTestLevel()
    {
        Run("seconds 8", "key L", "frames 5");
        Assert.Equal("main", Engine.LoadedLevel);
    }

    public static Plot Plot(int x, int z) { return global::Level.Field().GetPlot(x, z); }
    public static Inventory Inventory { get { return global::Level.GetInventory(); } }
    public static Level Level { get { return (Level)UnityEngine.Object.FindObjectOfType(typeof(Level)); } }
    public static IEnumerable<Plot> Plots
    {
        get { IEnumerator<Plot> e = FieldGraphNode.Root().GetEnumerator(); while (e.MoveNext()) yield return e.Current; }
    }

    /// Clicks the plot and runs frames until the player stands on it (at most 10 s).
    public void WalkTo(int x, int z)
    {
        Run("tile " + x + " " + z);
        for (int i = 0; i < 300 && global::Level.Player() != null && global::Level.Player().transform.position != Plot(x, z).transform.position; i++)
            Run("frames 1");
        Run("frames 2");
    }

    /// Walks to the home base: a free plot some rows ahead at a time, mines taken off as the field
    /// grows, until the level is won.
    public void WalkToHomeBase()
    {
        for (int step = 0; step < 30 && Game.Level.state == global::Level.GameState.PLAYING; step++)
        {
            ClearMines();
            Vector3 at = global::Level.Player().transform.position;
            Plot home = Plots.FirstOrDefault(p => p.GetSurfaceComponent<HomeBase>() != null);
            Plot next = home ?? Plots.Where(p => !p.isBlocked && p.Y <= at.z + 6)
                .OrderByDescending(p => p.Y).ThenBy(p => Mathf.Abs(p.X - at.x)).First();
            WalkTo((int)next.X, (int)next.Y);
        }
    }

    /// Walks to the free plot that many rows ahead nearest the player's column.
    public void WalkForward(int rows)
    {
        Vector3 at = global::Level.Player().transform.position;
        Plot next = Plots.Where(p => !p.isBlocked && p.GetSurfaceComponent() == null && Mathf.RoundToInt(p.Y) == Mathf.RoundToInt(at.z) + rows)
            .OrderBy(p => Mathf.Abs(p.X - at.x)).First();
        WalkTo((int)next.X, (int)next.Y);
    }

    /// Walks four rows ahead on a field without mines and has a den there spawn a zombie (cheat key P).
    public Zombie SpawnZombieAhead()
    {
        ClearMines();
        WalkForward(4);
        for (int i = 0; i < 20 && Zombies.Count == 0; i++) Run("key P", "seconds 0.5");
        return Assert.Single(Zombies);
    }

    /// The screen centre of the element whose printed line names it.
    public static string Centre(string screen, string name)
    {
        string[] parts = screen.Split('\n').First(l => l.Contains(name)).Split(' ');
        string[] xy = parts[1].Split(','), wh = parts[2].Split('x');
        return (int.Parse(xy[0]) + int.Parse(wh[0]) / 2) + " " + (int.Parse(xy[1]) + int.Parse(wh[1]) / 2);
    }

    public static List<Zombie> Zombies { get { return Engine.LiveObjects.Select(o => o.GetComponent<Zombie>()).Where(z => z != null).ToList(); } }

    /// Lays a mine two plots ahead and walks onto it; returns what was printed.
    public string DieOnAMine()
    {
        ClearMines();
        Plot mine = Plot(0, 2);
        mine.SetGroundComponent(mine.minePrefab, false);
        foreach (Plot p in Plots.ToList()) p.UpdateNearbyMines();
        return Run("tile 0 2", "seconds 2");
    }

    /// Takes every mine off the field generated so far, as a field without mines would be.
    public static void ClearMines()
    {
        foreach (Plot p in Plots.ToList()) if (p.GetGroundComponent<Mine>() != null) p.SetGroundComponent(null, false);
        foreach (Plot p in Plots.ToList()) p.UpdateNearbyMines();
    }

    /// A total across the levels ended so far.
    public static int GlobalGet(IntStat stat)
    {
        object stats = typeof(Statistics).GetField("intStats", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Statistics.Global);
        return ((Dictionary<IntStat, Stat>)stats)[stat].i;
    }

    public string All { get { return output.ToString(); } }

    public void Dispose()
    {
        Console.SetOut(previous);
        File.Delete(Prefs);
    }
}
