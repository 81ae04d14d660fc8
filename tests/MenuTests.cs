using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuShowsTotalsLevelCellsAndAnimatesOnReturn()
    {
        var game = Game.Run("show;click Levels;wait 0.3;show;click Level1;wait 0.6;click Pause;click Home;wait 0.6;show", "sumDiamonds=4;sumGold=2;1=3;2=1");
        Assert.Equal("\"4\"", game.Seen("SumDiamonds"));
        Assert.Equal("\"2\"", game.Seen("SumGold"));
        Assert.StartsWith("sound: Music\nad: banner shown", game.Output);
        Assert.DoesNotContain("isAnimMenu", game.Seen("MenuAnim"));
        Assert.StartsWith("image cell3 #FFFFFFFF", game.Seen("Level1", 2));
        Assert.StartsWith("image cell1 #FFFFFFFF", game.Seen("Level2", 2));
        Assert.StartsWith("image cell0 #FFFFFFFF", game.Seen("Level3", 2));
        Assert.StartsWith("image cell0 #808080FF", game.Seen("Level4", 2));
        Assert.Contains("scene 0 menu", game.After("show", 3));
        Assert.EndsWith("isAnimMenu", game.Seen("MenuAnim", 3));
    }
}
