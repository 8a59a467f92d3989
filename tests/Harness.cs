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

    public string All { get { return output.ToString(); } }

    public void Dispose()
    {
        Console.SetOut(previous);
        File.Delete(Prefs);
    }
}
