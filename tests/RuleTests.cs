using Xunit;

public class LevelSettingsTests
{
    [Fact]
    public void SegmentAtABoundaryIsTheNextSegment()
    {
        GameSettings.LevelSettings settings = new GameSettings.LevelSettings();
        LevelSegment first = new LevelSegment(5, 6, 10, 0f, 0f, 0f, 0f, LevelSegment.Kind.Gradient, 0);
        LevelSegment second = new LevelSegment(3, 6, 10, 0f, 0f, 0f, 0f, LevelSegment.Kind.Gradient, 0);
        settings.pattern.AddSegment(first);
        settings.pattern.AddSegment(second);
        Assert.Same(first, settings.SegmentAt(4));
        Assert.Same(second, settings.SegmentAt(5));
        Assert.Null(settings.SegmentAt(8));
        Assert.Equal(8, settings.LevelLength());
    }
}
