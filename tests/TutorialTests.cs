/*
 * Checks tutorial hints by their visibility in show snapshots. It covers the hand on level 1, the
 * explanation text that follows the pencil on level 2, and a text on level 4 that hides after a
 * fixed time.
 */
using Xunit;

public class TutorialTests
{
    [Fact]
    public void HandShowsUntilItsClickPlaysThenReturnsUnlessHeld()
    {
        // The hand is hidden 1.2 s in and visible again 2 s later. A touch held through that time
        // keeps it hidden, while a shot made beforehand does not.
        var game = Game.Run(Game.Open(1) + "show;wait 1.2;show;wait 2;show");
        Assert.NotEqual("", game.Seen("Hand"));
        Assert.Equal("", game.Seen("Hand", 2));
        Assert.NotEqual("", game.Seen("Hand", 3));
        game = Game.Run(Game.Open(1) + "wait 1.2;hold 100 100 100 100;wait 2;show");
        Assert.Equal("", game.Seen("Hand"));
        game = Game.Run(Game.Open(1) + "drag 540 360 640 360;wait 1.2;show");
        Assert.NotEqual("", game.Seen("Hand"));
    }

    [Fact]
    public void EditTutorialTextFollowsThePencil()
    {
        // The text changes on each step: before the pencil, after tapping it, after holding, and
        // it clears when the pencil is tapped again.
        var game = Game.Run(Game.Open(2) + "show;tap 240 360;show;wait 0.6;hold 540 960 540 1000;show;lift;tap 240 360;show", "sumDiamonds=2");
        Assert.Equal("\"Click on the pencil\"", game.Seen("ExplanationText"));
        Assert.Equal("\"Touch the screen and the springboard look at your touch position\"", game.Seen("ExplanationText", 2));
        Assert.Equal("\"To end, click on the V\"", game.Seen("ExplanationText", 3));
        Assert.Equal("", game.Seen("ExplanationText", 4));
    }

    [Fact]
    public void TimedExplanationHidesAfterItsTime()
    {
        // The text is still shown at 3.9 s and gone by 4.4 s.
        var game = Game.Run(Game.Open(4) + "wait 3.9;show;wait 0.5;show", "sumDiamonds=6");
        Assert.NotEqual("", game.Seen("ExplanationText"));
        Assert.Equal("", game.Seen("ExplanationText", 2));
    }
}
