/*
 * Drives one level at a time through Game.Run with a semicolon-separated script and an optional
 * preference string, then checks the echoed output, per-object snapshots and saved preferences.
 * Shots, diamond and hole completion, saved progress, running out of moves, the pause panel,
 * unlocking the next level and ad placement are each covered by a separate fact. Most scripts
 * start from Game.Open for a level number and append Sink to reach the finished state.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// One straight pull upward and a two-second settle; on level 1 this collects all three
    /// diamonds and sinks the ball, as DiamondsAndHoleCompleteTheLevel checks, so other tests
    /// append it to get a finished level.
    /// </summary>
    const string Sink = "drag 540 360 540 60;wait 2;";

    [Fact]
    public void DragAimsAndReleaseShoots()
    {
        // The first show is taken while the finger is still held, so the guide dots are visible;
        // the second comes right after lift, when they must be gone. The guide sits down and to
        // the right of 540,360 for a pull up and to the left, so a shot goes opposite to the drag.
        var game = Game.Run(Game.Open(1) + "hold 540 360 300 60;show;lift;show;wait 2");
        Assert.StartsWith("sprite ballRegular #FFFFFFFF, at 577,407 angle 321.3", game.Seen("Guide1"));
        Assert.StartsWith("sprite ballRegular #FFFFFFFF", game.Seen("Guide2"));
        Assert.StartsWith("sprite ballRegular #808080FF", game.Seen("Guide3"));
        Assert.Equal("", game.Seen("Guide1", 2));
        Assert.Contains("sound: shot", game.After("lift"));
        Assert.StartsWith("\"Moves: 2\"", game.Seen("Moves", 2));
        // Exactly one 300 ms vibration may appear in everything after the settle.
        Assert.Single(Regex.Matches(game.After("wait 2"), "vibrate: 300 ms"));
    }

    [Fact]
    public void NoShotForShortDragEarlyTouchOrOpenPanel()
    {
        // Three attempts must all fail without using a move. The first drag comes 0.55 s after the
        // level click, shorter than the 0.6 s used elsewhere. The second is only 40 px long. The
        // third is made while the pause panel is open.
        var game = Game.Run("click Levels;wait 0.3;click Level1;wait 0.55;drag 540 360 540 60;wait 0.5;drag 540 360 540 320;click Pause;drag 540 360 540 60;click Resume;show");
        Assert.Contains("scene 1", game.After("show"));
        Assert.DoesNotContain("sound: shot", game.Output);
        Assert.StartsWith("\"Moves: 3\"", game.Seen("Moves"));
    }

    [Fact]
    public void DiamondsAndHoleCompleteTheLevel()
    {
        var game = Game.Run(Game.Open(1) + Sink + "show");
        Assert.Contains("sound: mi\nsound: fa\nsound: sol\nsound: ball in hole", game.After("wait 2"));
        Assert.Equal("", game.Seen("Diamond1") + game.Seen("Diamond2") + game.Seen("Diamond3"));
        Assert.StartsWith("sprite diamond ", game.Seen("Slot3"));
        Assert.Matches("^sprite ballRegular_in_hole .* scale 0.3$", game.Seen("ball"));
        Assert.Matches("^\"(Excellent!|Magnificent!)\"$", game.Seen("Word"));
        Assert.Equal("\"1\"", game.Seen("LevelNumber"));
        Assert.StartsWith("image diamond ", game.Seen("Collected3"));
        Assert.StartsWith("image gold", game.Seen("Gold"));
        // Starting from empty preferences, level 1 stores its best count of 3, the running diamond
        // total becomes 3 and one gold is awarded.
        Assert.Equal(("3", "3", "1"), (game.Prefs["1"], game.Prefs["sumDiamonds"], game.Prefs["sumGold"]));
    }

    [Fact]
    public void ProgressAddsOnlyTheGainAndGoldOnce()
    {
        // A stored best of 1 adds only the gain of 2, so 1 + 2 = 3. The next run already holds 3
        // and gold, so nothing changes and no Gold image is shown.
        var game = Game.Run(Game.Open(1) + Sink + "show", "1=1;sumDiamonds=1");
        Assert.Equal(("3", "3", "1"), (game.Prefs["1"], game.Prefs["sumDiamonds"], game.Prefs["sumGold"]));

        game = Game.Run(Game.Open(1) + Sink + "show", "1=3;sumDiamonds=3;sumGold=1");
        Assert.Equal(("3", "3", "1"), (game.Prefs["1"], game.Prefs["sumDiamonds"], game.Prefs["sumGold"]));
        Assert.Equal("", game.Seen("Gold"));

        // The first run only finds where a weak sideways shot leaves the ball. The second run
        // replays that shot, so it relies on the ball stopping at the same point, then fires a
        // second shot from there.
        game = Game.Run(Game.Open(1) + "drag 540 360 440 360;wait 3;show", "1=3;sumDiamonds=3");
        var (x, y) = game.At("ball");
        // The drag runs from 540,960 by half the vector from 540,1460 to the ball, and the shot
        // goes opposite, toward 540,1460. For example, a ball at 440,1000 gives a drag end of
        // 490,730. The integer halves truncate.
        game = Game.Run(Game.Open(1) + $"drag 540 360 440 360;wait 3;drag 540 960 {540 - (540 - x) / 2} {960 - (1460 - y) / 2};wait 3;show", "1=3;sumDiamonds=3");
        Assert.Equal("\"Cool\"", game.Seen("Word"));
        Assert.StartsWith("image diamond_empty", game.Seen("Collected1"));
        // The run collects fewer diamonds than the stored 3, so the best count and the total keep
        // their higher values.
        Assert.Equal(("3", "3"), (game.Prefs["1"], game.Prefs["sumDiamonds"]));
    }

    [Fact]
    public void OutOfMovesRestartsTheLevel()
    {
        // Three sideways shots use up all moves. Shortly after the last one the counter reads 0;
        // three seconds later the level has restarted with 3 moves and the ball back at its start.
        var game = Game.Run(Game.Open(1) + "drag 540 360 640 360;wait 2;drag 540 360 640 360;wait 2;drag 540 360 640 360;wait 0.3;show;wait 3;show");
        Assert.StartsWith("\"Moves: 0\"", game.Seen("Moves"));
        Assert.StartsWith("\"Moves: 3\"", game.Seen("Moves", 2));
        Assert.StartsWith("sprite ballRegular #FFFFFFFF, at 540,360", game.Seen("ball", 2));
    }

    [Fact]
    public void PauseFreezesAndItsButtonsWork()
    {
        // Snapshots 1 and 2 are both taken while paused and must match. Snapshot 3 follows Resume
        // and must differ. The back key reopens the panel for snapshot 4. The first BuyMove spends
        // the single gold, restores the move used by the drag and closes the panel. A second
        // BuyMove with no gold leaves the panel open.
        var game = Game.Run(Game.Open(4) + "drag 740 360 740 160;click Pause;show;wait 1;show;click Resume;wait 0.3;show;back;show;click BuyMove;show;"
            + "click Pause;click BuyMove;show;click Again;wait 0.6;show;click Pause;click Home;wait 0.6;show", Game.All + ";sumGold=1");
        Assert.StartsWith("\"4\"", game.Seen("LevelNumber"));
        Assert.Equal(game.Seen("ball"), game.Seen("ball", 2));
        Assert.Equal(game.Seen("WallH"), game.Seen("WallH", 2));
        Assert.Equal(game.Seen("WallTurn"), game.Seen("WallTurn", 2));
        Assert.NotEqual(game.Seen("ball", 2), game.Seen("ball", 3));
        Assert.NotEqual(game.Seen("WallH", 2), game.Seen("WallH", 3));
        Assert.NotEqual("", game.Seen("Resume", 4));
        Assert.Contains("sound: purchase", game.After("click BuyMove"));
        Assert.StartsWith("\"Moves: 3\"", game.Seen("Moves", 5));
        Assert.Equal("", game.Seen("Resume", 5));
        Assert.StartsWith("\"Moves: 3\"", game.Seen("Moves", 6));
        Assert.NotEqual("", game.Seen("Resume", 6));
        Assert.StartsWith("sprite ballRegular #FFFFFFFF, at 740,360", game.Seen("ball", 7));
        Assert.Contains("scene 0 menu", game.After("show", 8));
        Assert.Equal("0", game.Prefs["sumGold"]);
    }

    [Fact]
    public void NextLevelLoadsWhenPaidForElseOffersToBuy()
    {
        var game = Game.Run(Game.Open(1) + Sink + "click Next;wait 0.6;show");
        Assert.Contains("scene 2 level 1 P", game.After("show"));

        // One diamond short, priced at 3 gold; MenuTests shows 3 missing priced at 9, so the price
        // is 3 gold per missing diamond.
        game = Game.Run(Game.Open(1) + Sink + "click Next;show", "1=3;sumDiamonds=1;sumGold=2");
        Assert.Equal(("\"1\"", "\"2\""), (game.Seen("TextSumTotalDiamonds"), game.Seen("TextSumTotalGold")));
        Assert.Equal("\"Buy 1 missing Diamonds by Gold?\"", game.Seen("Missing"));
        Assert.Equal(("\"3\"", "\"UNLOCK LEVEL 2\""), (game.Seen("price"), game.Seen("Unlock")));
        Assert.Equal("\"Watch Video 0/1\"", game.Seen("VideoText"));
        Assert.NotEqual("", game.Seen("AdIcon"));

        // With RemoveADS the video button becomes a plain "Next level" with no ad icon.
        game = Game.Run(Game.Open(1) + Sink + "click Next;show", "1=3;sumDiamonds=0;RemoveADS=true");
        Assert.Equal(("\"Next level\"", ""), (game.Seen("VideoText"), game.Seen("AdIcon")));

        // Game.All is passed as the preference string; finishing level 130 loads the FinishLevels
        // scene.
        game = Game.Run(Game.Open(130) + Sink + "click Next;wait 0.6;show", Game.All);
        Assert.Contains("scene 131 FinishLevels", game.After("show"));
    }

    [Fact]
    public void BuyMissingDiamondsByGoldInALevel()
    {
        // With 7 gold, the 3-gold price leaves 4 and raises the diamonds from 1 to 2. The second
        // click does not charge again. The next scene is still loading at 0.3 s and is loaded by
        // 1.1 s.
        var game = Game.Run(Game.Open(1) + Sink + "click Next;click buyByGold;click buyByGold;wait 0.3;show;wait 0.8;show", "1=3;sumDiamonds=1;sumGold=7");
        Assert.Contains("sound: purchase", game.After("click buyByGold"));
        Assert.Contains("scene 1 ", game.After("show"));
        Assert.Contains("scene 2 ", game.After("show", 2));
        Assert.Equal(("2", "4"), (game.Prefs["sumDiamonds"], game.Prefs["sumGold"]));

        game = Game.Run(Game.Open(1) + Sink + "click Next;click buyByGold;wait 1.5;show", "1=3;sumDiamonds=1;sumGold=2");
        // With 2 gold against a price of 3, the remaining output after the click must be exactly a
        // click sound, a short vibration and the shop log, with no purchase and no change to the
        // totals.
        Assert.Equal("sound: Btn_Sound_Click\nvibrate: 20 ms\nlog: go to shop\n", game.After("click buyByGold").Substring(16));
        Assert.Contains("scene 1 ", game.After("show"));
        Assert.Equal(("1", "2"), (game.Prefs["sumDiamonds"], game.Prefs["sumGold"]));
    }

    [Fact]
    public void BuyMissingDiamondsByWatchingVideos()
    {
        // Two videos are needed here. After both, sumDiamonds goes from 19 to 24 and level 11
        // loads.
        var game = Game.Run(Game.Open(10) + Sink + "click Next;show;click buyByVideo;show;click buyByVideo;wait 1;show", "10=3;sumDiamonds=19");
        Assert.Equal("\"Watch Video 0/2\"", game.Seen("VideoText"));
        Assert.Contains("ad: rewarded video shown", game.After("click buyByVideo"));
        Assert.Equal("\"Watch Video 1/2\"", game.Seen("VideoText", 2));
        Assert.Contains("scene 10 ", game.After("show", 2));
        Assert.Contains("scene 11 ", game.After("show", 3));
        Assert.Equal("24", game.Prefs["sumDiamonds"]);

        // With RemoveADS, buying by video grants the diamonds without showing any ad, lifting 0 to
        // 2 for level 2.
        game = Game.Run(Game.Open(1) + Sink + "click Next;click buyByVideo;wait 1;show", "1=3;sumDiamonds=0;RemoveADS=true");
        Assert.DoesNotContain("ad:", game.Output);
        Assert.Contains("scene 2 ", game.After("show"));
        Assert.Equal("2", game.Prefs["sumDiamonds"]);
    }

    [Fact]
    public void InterstitialsOnEvenFinishes11thPausesAnd7thGameOvers()
    {
        // Finishing level 2 shows an interstitial unless RemoveADS is set. Finishing level 3 and
        // then pausing shows none.
        Assert.Contains("ad: interstitial shown", Game.Run(Game.Open(2) + Sink, Game.All).After("wait 2"));
        Assert.DoesNotContain("ad: interstitial", Game.Run(Game.Open(2) + Sink, Game.All + ";RemoveADS=true").Output);
        Assert.DoesNotContain("ad: interstitial", Game.Run(Game.Open(3) + Sink + "click Pause", Game.All).Output);
        // On level 11, both the pause and the later back key each produce an interstitial.
        var game = Game.Run(Game.Open(11) + "click Pause;click Resume;back", Game.All);
        Assert.Contains("ad: interstitial shown", game.After("click Pause"));
        Assert.Contains("ad: interstitial shown", game.After("back"));
        string shots = "drag 540 360 640 360;wait 2;drag 540 360 640 360;wait 2;drag 540 360 640 360;wait 3";
        // The same three sideways shots give exactly one interstitial on level 7 and none on level
        // 8.
        Assert.Single(Regex.Matches(Game.Run(Game.Open(7) + shots, Game.All).Output, "ad: interstitial shown"));
        Assert.DoesNotContain("ad: interstitial", Game.Run(Game.Open(8) + shots, Game.All).Output);
    }

    [Fact]
    public void LevelChangerFadesOutThenLoads()
    {
        // Level1 is clicked, and 0.4 s later the menu scene is still up while the changer fades
        // out; by 0.6 s the level has loaded. Again repeats the fade, then resets the ball and
        // leaves the pause panel closed.
        var game = Game.Run("click Levels;wait 0.3;click Level1;wait 0.4;show;wait 0.2;show;click Pause;click Again;wait 0.4;show;wait 0.2;show");
        Assert.Contains("scene 0 ", game.After("show"));
        Assert.Contains("Fade_Out", game.Seen("LevelChanger"));
        Assert.Contains("scene 1 ", game.After("show", 2));
        Assert.Contains("Fade_Out", game.Seen("LevelChanger", 3));
        Assert.StartsWith("sprite ballRegular #FFFFFFFF, at 540,360", game.Seen("ball", 4));
        Assert.DoesNotContain("Resume", game.After("show", 4));
    }
}
