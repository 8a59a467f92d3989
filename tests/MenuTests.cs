using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleFadesToTheMenuWithVersionLevelsAndMusic()
    {
        using Game game = new Game();
        Assert.Contains("titleSlide", game.Run("seconds 1", "screen"));
        string screen = game.Run("seconds 7", "screen");
        Assert.DoesNotContain("titleSlide", screen);
        Assert.Contains("Label 5,575 100x20 \"v1.0\"", screen);
        foreach (string name in new[] { "The Zombie Minefield", "Walk in the Woods", "Ponderous", "Mushroom Fields",
            "Storm Before the Calm", "What's With The Bunnies?", "Sweep This!", "Run Like Heck" })
            Assert.Contains("\"" + name + "\"", screen);
        Assert.Contains("music: menuLoop playing", screen);
    }
}
