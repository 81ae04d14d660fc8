/*
 * Covers the main menu and its panels. It checks the diamond and gold totals, the level cells
 * drawn from saved progress, the music started only once, and panels fading in and out. It also
 * checks the back key closing panels from the top down, the locked-level dialog buying missing
 * diamonds with gold, the options toggles and their external links, and the shop's ball skin.
 */
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuShowsTotalsLevelCellsAndAnimatesOnReturn()
    {
        // Snapshot 1 is the menu, 2 the levels panel and 3 the menu again after returning from
        // level 1. Cells show the saved best of 3 and 1. Level 3 is open but empty, and level 4 is
        // greyed.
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
        // Returning to the menu must not start the music a second time, and snapshot 3 reports
        // exactly one music line.
        Assert.Single(Regex.Matches(game.Output, "sound: Music"));
        Assert.Equal("playing", game.Seen("Music", 3));
        Assert.Single(Regex.Matches(game.After("show", 3), "^Music: ", RegexOptions.Multiline));
    }

    [Fact]
    public void PanelsFadeOpenCloseAndBackKeyClosesInOrder()
    {
        // While the locked-level dialog is open, Level2 cannot be clicked. In the shop, CloseShop
        // has no effect while the skin panel is over it. Each back then closes the top panel, skin
        // before shop. A back with nothing open does nothing.
        var game = Game.Run("click Levels;wait 0.2;show;wait 0.1;show;click Level4;click Level2;click Back;show;click Level3;back;back;wait 0.3;show;"
            + "click Shop;wait 0.3;click Skin;click CloseShop;wait 0.3;show;back;show;back;wait 0.3;show;click Options;wait 0.3;show;click CloseOptions;wait 0.3;show;back");
        Assert.Contains("Fade_Out", game.Seen("LevelChanger"));
        Assert.Equal("", game.Seen("CloseLevels"));
        Assert.Contains("ad: banner hidden", game.After("wait 0.1"));
        Assert.NotEqual("", game.Seen("CloseLevels", 2));
        Assert.Contains("no button Level2", game.After("click Level2"));
        Assert.Equal("", game.Seen("Missing", 3));
        Assert.Contains("sound: error", game.After("click Level3"));
        Assert.Equal("", game.Seen("CloseLevels", 4));
        Assert.Contains("ad: banner shown", game.After("wait 0.3"));
        Assert.NotEqual("", game.Seen("CloseShop", 5));
        Assert.NotEqual("", game.Seen("CloseSkin", 5));
        Assert.Equal("", game.Seen("CloseSkin", 6));
        Assert.NotEqual("", game.Seen("CloseShop", 6));
        Assert.Equal("", game.Seen("CloseShop", 7));
        Assert.NotEqual("", game.Seen("CloseOptions", 8));
        Assert.Equal("", game.Seen("CloseOptions", 9));
        // The only output after the closing back is its own echoed line.
        Assert.Equal("back\n", game.After("back", -1));
    }

    [Fact]
    public void OpenLevelLoadsWithSkinAndClosedLevelOpensDialog()
    {
        // With 3 diamonds, level 4 is missing 3, priced 3 × 3 = 9 gold. Back closes that dialog so
        // Level2 can be clicked, which loads level 2 with the regular ball skin.
        var game = Game.Run("click Levels;wait 0.3;click Level4;show;back;click Level2;wait 0.6;show", "sumDiamonds=3;sumGold=5");
        Assert.Contains("sound: error", game.After("click Level4"));
        Assert.Equal("\"3\"", game.Seen("TextSumTotalDiamonds"));
        Assert.Equal("\"5\"", game.Seen("TextSumTotalGold"));
        Assert.Equal("\"Buy 3 missing Diamonds by Gold?\"", game.Seen("Missing"));
        Assert.Equal("\"9\"", game.Seen("price"));
        Assert.Equal("\"UNLOCK LEVEL 4\"", game.Seen("Unlock"));
        Assert.Contains("vibrate: 20 ms\nsound: Btn_Sound_Click", game.After("click Level2"));
        Assert.Contains("scene 2 level 1 P", game.After("show", 2));
        Assert.StartsWith("sprite ballRegular ", game.Seen("ball", 2));
    }

    [Fact]
    public void BuyMissingDiamondsByGoldOrShakePrice()
    {
        // 10 gold pays the 9-gold price, leaving 1 gold and 3 + 3 = 6 diamonds. The level 4 cell
        // turns white, and the dialog closes.
        var game = Game.Run("click Levels;wait 0.3;click Level4;click buyByGold;show", "sumDiamonds=3;sumGold=10");
        Assert.Contains("sound: purchase", game.After("click buyByGold"));
        Assert.Equal("\"6\"", game.Seen("SumDiamonds"));
        Assert.Equal("\"1\"", game.Seen("SumGold"));
        Assert.StartsWith("image cell0 #FFFFFFFF", game.Seen("Level4"));
        Assert.Equal("", game.Seen("Missing"));

        // With 8 gold the price only shakes. The animation is mid-run at 0.5 s and restarts from
        // 0.0 on the next click, while gold stays 8.
        game = Game.Run("click Levels;wait 0.3;click Level4;show;click buyByGold;wait 0.5;show;click buyByGold;show", "sumDiamonds=3;sumGold=8");
        Assert.DoesNotContain("anim", game.Seen("price"));
        Assert.Contains("anim 0.5", game.Seen("price", 2));
        Assert.Contains("anim 0.0", game.Seen("price", 3));
        Assert.Equal("\"8\"", game.Seen("TextSumTotalGold", 3));
        Assert.DoesNotContain("sound: purchase", game.Output);
    }

    [Fact]
    public void OptionsToggleSoundMusicVibrationAndOpenAddresses()
    {
        // All three options are turned off before a level is played, so the wall tap and the shot
        // after CloseOptions must emit no sound or vibration lines.
        var game = Game.Run("click Options;wait 0.3;click Sound;click Music;click Vibration;show;click RateUs;click Email;click Share;click CloseOptions;wait 0.3;"
            + Game.Open(4) + "tap 940 1360;drag 740 360 740 60;wait 2;show", Game.All);
        Assert.Contains("sound: Btn_Sound_Click", game.After("click Options"));
        Assert.StartsWith("image sound_off", game.Seen("Sound"));
        Assert.StartsWith("image music_off", game.Seen("Music"));
        Assert.StartsWith("image vibration_off", game.Seen("Vibration"));
        Assert.Contains("Music: muted", game.After("show"));
        Assert.Contains("url: https://play.google.com/store/apps/details?id=", game.After("click RateUs"));
        Assert.Contains("url: mailto:support@", game.After("click Email"));
        Assert.Contains("android: startActivity action=android.intent.action.SEND type=text/plain", game.After("click Share"));
        Assert.Contains("android.intent.extra.TEXT=https://play.google.com/store/apps/details?id=", game.After("click Share"));
        // Only output from the CloseOptions click onward is checked, since the toggle clicks
        // before it still sound.
        string after = game.Output.Substring(game.Output.IndexOf("> click CloseOptions"));
        Assert.DoesNotContain("sound:", after);
        Assert.DoesNotContain("vibrate:", after);
        Assert.Equal("false", game.Prefs["sound"]);
        Assert.Equal("\"Moves: 2\"", game.Seen("Moves", 2).Split(',')[0]);
        Assert.Equal("false", game.Prefs["music"]);

        game = Game.Run("click Options;wait 0.3;show", "RemoveADS=true");
        // With RemoveADS the remove-ads button is hidden and no banner is ever shown.
        Assert.Equal("", game.Seen("RemoveADS"));
        Assert.DoesNotContain("ad: banner", game.Output);
    }

    [Fact]
    public void ShopBallShowsSavedSkin()
    {
        var game = Game.Run("click Shop;wait 0.3;show");
        Assert.StartsWith("image ballRegular ", game.Seen("ShopBall"));
    }
}
