/*
 * Plays levels 1 to 6 with Game.All passed as the preference string to check each obstacle. Moving
 * and turning walls, a rough surface that slows the ball, and a springboard are covered, as are
 * edit mode for the springboard and walls, and a tap-mirrored wall. Lasers, turrets and a grid are
 * also covered. Positions come from At and angles from Angle on numbered show snapshots.
 */
using System.Linq;
using Xunit;

public class ObstacleTests
{
    [Fact]
    public void WallsMoveTurnBackAndStopWhenComplete()
    {
        // The horizontal wall moves right and then back, and the vertical one moves down and then
        // back up. Snapshots 4 and 5 come after the ball is in the hole and must be identical.
        var game = Game.Run(Game.Open(4) + "show;wait 0.5;show;wait 0.5;show;drag 740 360 740 0;wait 3;show;wait 0.5;show", Game.All);
        Assert.True(game.At("WallH", 2).x > game.At("WallH").x && game.At("WallH", 3).x < game.At("WallH", 2).x);
        Assert.True(game.At("WallV", 2).y > game.At("WallV").y && game.At("WallV", 3).y < game.At("WallV", 2).y);
        Assert.NotEqual(game.Angle("WallTurn"), game.Angle("WallTurn", 2));
        Assert.Contains("sound: ball in hole", game.After("wait 3"));
        Assert.Equal(game.Seen("WallH", 4), game.Seen("WallH", 5));
        Assert.Equal(game.Seen("WallTurn", 4), game.Seen("WallTurn", 5));
    }

    [Fact]
    public void RoughSurfaceSlowsTheBallAndWallsSound()
    {
        // The same 120 px upward pull sends the ball down on both levels. On the rough level it
        // must stop more than 100 px higher than on the plain one.
        int plain = Game.Run(Game.Open(1) + "drag 540 360 540 240;wait 3;show").At("ball").y;
        int rough = Game.Run(Game.Open(4) + "drag 740 360 740 240;wait 3;show", Game.All).At("ball").y;
        Assert.True(rough < plain - 100, rough + " " + plain);
        // A pull to the left sends the ball right into a wall. The wall sound is followed by a 10
        // ms vibration within 0.3 s.
        var game = Game.Run(Game.Open(1) + "drag 540 360 240 360;wait 0.3");
        Assert.Contains("sound: wall\nvibrate: 10 ms", game.After("wait 0.3", -1));
    }

    [Fact]
    public void SpringboardPushesAlongItsUp()
    {
        var game = Game.Run(Game.Open(2) + "drag 540 360 840 360;wait 2;show", Game.All);
        Assert.Contains("vibrate: 5 ms\nsound: springboard", game.After("wait 2"));
        Assert.True(game.At("ball").y > 460);
    }

    [Fact]
    public void EditModeTurnsTheSpringboardAndBlocksShots()
    {
        // The tap on the pencil enters edit mode, shown by the v sprite and the turn sign. Holding
        // turns the springboard, and a drag made in edit mode fires no shot. A second tap on the
        // pencil leaves edit mode.
        var game = Game.Run(Game.Open(2) + "tap 240 360;show;hold 540 360 540 660;show;lift;drag 540 360 540 60;tap 240 360;show", Game.All);
        Assert.StartsWith("sprite v ", game.Seen("Pencil"));
        Assert.NotEqual("", game.Seen("TurnSign"));
        Assert.Equal(305, game.Angle("Springboard", 2));
        Assert.DoesNotContain("sound: shot", game.Output);
        Assert.StartsWith("sprite edit ", game.Seen("Pencil", 3));
        Assert.Equal("", game.Seen("TurnSign", 3));
    }

    [Fact]
    public void EditModeMovesWallsOneAtATimeUntilPaused()
    {
        // The first edit keeps x at 840 and follows only the touch's y. Pause ends editing, hiding
        // the arrow and text. After Resume, the same tap edits the second wall, which keeps y at
        // 1260 and follows only x.
        var game = Game.Run(Game.Open(3) + "tap 840 960;tap 240 1260;show;wait 0.6;hold 540 960 540 1200;show;lift;click Pause;show;click Resume;tap 240 1260;hold 540 960 300 960;show", Game.All);
        Assert.Equal("\"Touch the screen and drag your finger vertically\"", game.Seen("ExplanationText"));
        Assert.StartsWith("sprite edit ", game.Seen("Pencil2"));
        Assert.Equal((840, 1200), game.At("EditWall", 2));
        Assert.NotEqual("", game.Seen("ArrowVertical", 2));
        Assert.Equal("\"To end, click on the V\"", game.Seen("ExplanationText", 2));
        Assert.StartsWith("sprite edit ", game.Seen("Pencil", 3));
        Assert.Equal("", game.Seen("ArrowVertical", 3) + game.Seen("ExplanationText", 3));
        Assert.StartsWith("sprite v ", game.Seen("Pencil2", 4));
        Assert.Equal((300, 1260), game.At("EditWall2", 4));
        Assert.NotEqual("", game.Seen("ArrowHorizontal", 4));
    }

    [Fact]
    public void TappingARotatableWallMirrorsIt()
    {
        // Each tap mirrors the wall's angle, from 330 to 30.
        var game = Game.Run(Game.Open(4) + "tap 940 1360;show;tap 940 1360;show", Game.All);
        Assert.Contains("sound: click", game.After("tap"));
        Assert.Equal(330, game.Angle("WallRotate"));
        Assert.Equal(30, game.Angle("WallRotate", 2));
    }

    [Fact]
    public void LasersTurnAtMirrorsBlinkFreezeAndCatchTheBall()
    {
        // LaserB changes to a line after one second and back after another, while LaserA keeps its
        // bent path. After a second spent paused, LaserA is unchanged.
        var game = Game.Run(Game.Open(5) + "show;wait 1;show;wait 1;show;click Pause;wait 1;show", Game.All);
        Assert.StartsWith("line 590,960 815,960 815,477", game.Seen("LaserA"));
        Assert.StartsWith("at ", game.Seen("LaserB"));
        Assert.StartsWith("line 990,1060 990,1535 1080,1535", game.Seen("LaserB", 2));
        Assert.StartsWith("at ", game.Seen("LaserB", 3));
        Assert.StartsWith("line 590,960 815,960 815,477", game.Seen("LaserA", 4));

        // A pull up and to the left sends the ball into the laser. It pops with a bubble sound, an
        // explosion appears near the beam, and 0.7 s later the ball is back at its start.
        game = Game.Run(Game.Open(5) + "drag 340 360 40 60;wait 0.4;show;wait 0.7;show", Game.All);
        Assert.Contains("sound: bubble", game.After("wait 0.4"));
        Assert.Equal("", game.Seen("ball"));
        Assert.InRange(game.At("Explosion").x, 760, 830);
        Assert.StartsWith("sprite ballRegular #FFFFFFFF, at 340,360", game.Seen("ball", 2));
    }

    [Fact]
    public void TurretsSwingWithinTheirDegreeOrGoRound()
    {
        // Thirteen snapshots: six before the pause, one after a second spent paused, and six at
        // half-second steps after Resume.
        var game = Game.Run(Game.Open(6) + "show;wait 0.8;show;wait 0.8;show;wait 0.7;show;wait 1;show;wait 1;show;click Pause;wait 1;show;click Resume" + string.Concat(Enumerable.Repeat(";wait 0.5;show", 6)), Game.All);
        var swing = Enumerable.Range(1, 13).Select(n => game.Angle("Turret", n)).ToList();
        var round = Enumerable.Range(1, 6).Select(n => game.Angle("Turret2", n)).ToList();
        Assert.Equal((90, 90), (swing[0], swing[1]));
        // Turret holds 90 for the first two snapshots, then rises and falls while staying within
        // 90–180. Turret2 keeps rising before a smaller value appears. Both are unchanged across
        // the pause.
        Assert.All(swing, a => Assert.InRange(a, 90, 180));
        Assert.True(swing[2] < swing[3] && swing[4] < swing[3]);
        Assert.True(round[2] < round[3] && round[3] < round[4] && round[5] < round[4]);
        Assert.Equal(game.Seen("Turret", 6), game.Seen("Turret", 7));
        Assert.Equal(game.Seen("Turret2", 6), game.Seen("Turret2", 7));
    }

    [Fact]
    public void GridKeepsTheBallOutUntilTheLaserReachesTheSpiral()
    {
        var game = Game.Run(Game.Open(6) + "show;drag 740 360 740 60;wait 2.5;show", Game.All);
        Assert.NotEqual("", game.Seen("Grid"));
        Assert.DoesNotContain("ball in hole", game.Output);
        Assert.Contains("sound: unlock", game.After("wait 2.5"));
        Assert.Equal("", game.Seen("Grid", 2));
        var (x, y) = game.At("ball", 2);
        // Same aiming as LevelTests, but from 540,960 toward 740,1460. The grid must first be gone
        // after the opening shot.
        game = Game.Run(Game.Open(6) + $"drag 740 360 740 60;wait 2.5;drag 540 960 {540 - (740 - x) / 2} {960 - (1460 - y) / 2};wait 3", Game.All);
        Assert.Contains("sound: ball in hole", game.After("wait 3"));
    }
}
