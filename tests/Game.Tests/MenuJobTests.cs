// Menu jobs: the start program as a player uses it, on a fresh data folder each.
using System;
using Xunit;
using static Support;

/// <summary>
/// Each test runs a script of player commands through Play, one per line: tap, drag, key and focus
/// act, wait takes a number of seconds, and screen asks for a dump of the UI tree, which LastScreen
/// picks from the output.
/// </summary>
public class MenuJobTests
{
    /// <summary>
    /// LevelItem takes a page and a slot, and the tests bear out eight slots a page: Item(1, 2)
    /// plays level 2, Item(2, 1) level 9 and Item(2, 4) level 12.
    /// </summary>
    static string Item(int page, int n) => string.Format(LevelItem, page, n);

    [Fact]
    public void BootShowsTheStartScreenWithMusicAndLogsTheEntry()
    {
        // With no Start command, the dump is the screen shown at boot before any tap.
        string output = Play("screen\n");
        string screen = LastScreen(output);

        Assert.Contains("StartBtn\n          Text \"Start\"", screen);
        Assert.DoesNotContain("UISelectLevel", screen);
        Assert.Contains("Audio: play bgm (loop)", output);
        Assert.Contains("PGSdk event: EnterGameLog", output);
    }

    [Fact]
    public void FirstStartPlaysLevelOneWithTheGuideAndLaterStartsOpenTheMenuWithSignIn()
    {
        // One data folder serves both runs, so the second start sees what the first run saved.
        string data = NewDataPath();
        string first = Play(Start + "screen\n", data);
        Assert.Contains("\"CurrentLevelId\":\"1\"", first);
        Assert.Contains("Title \"Welcome\"", LastScreen(first));

        string later = Play(Start + "screen\n", data);
        string screen = LastScreen(later);
        Assert.Contains("UISelectLevel", screen);
        Assert.Contains("Title \"Sign-in streak\"", screen);
        Assert.Contains("TotalPower \"30\"", screen);
        Assert.Contains("Ad shown", later);
    }

    [Fact]
    public void DraggingTurnsTheChapterAndALevelCostsThreePower()
    {
        string data = NewDataPath();
        // The drag alone turns to chapter 2, which the only dump checks; the left arrow then
        // returns to page 1 before level 2 is tapped.
        string output = Play(FirstLevelPassed + "drag /UI/GAME/UISelectLevel/ScrollView 0.3\nwait 1\nscreen\n"
            + "tap /UI/GAME/UISelectLevel/Arrow/LeftArrow\nwait 1\ntap " + Item(1, 2) + "\nwait 2\n", data);

        Assert.Contains("Title \"Chapter 2\"", LastScreen(output));
        Assert.Contains("\"CurrentLevelId\":\"2\",\"EnterLevelType\":\"InLevel\"", output);
        // Entering level 2 takes power from 30 to 27.
        Assert.Contains("f\tMinePower\t27", Saved(data));
    }

    static void ToolBarIn(string panel, string screen)
    {
        // The pattern needs ToolsObj(Clone) two spaces deeper than the panel line, with only
        // deeper-indented lines between, so the tool bar must sit directly under that panel.
        Assert.Matches("\n    " + panel + "\n(     .*\n)*      ToolsObj\\(Clone\\)", screen);
        Assert.Contains("TotalPower \"30\"", screen);
    }

    [Fact]
    public void PowerComesBackWhileAwayANewDayReopensTheMenuAndTheToolBarComesBackAfterEachPanel()
    {
        string data = NewDataPath();
        Play(FirstLevelPassed + "tap " + Item(1, 2) + "\nwait 2\n", data);
        // The last power use is set ten minutes back in ticks, so the next start finds two
        // five-minute recovery steps.
        long tenMinutesAgo = DateTime.Now.Ticks - TimeSpan.FromMinutes(10).Ticks;
        Prefs(data, "s\tConsumePowerTime\t" + tenMinutesAgo);

        string output = Play(Start + "screen\ntap /UI/GAME/BuyPanel/BackBtn\nwait 1\nscreen\nfocus\nwait 1\nscreen\n"
            + "tap /UI/GAME/UISelectLevel/ToolsObj(Clone)/GameObject/Gold/Bg/AddBtn\nwait 1\ntap /UI/GAME/BuyPanel/BackBtn\nwait 1\nscreen\n"
            + "tap /UI/GAME/UISelectLevel/ToolsObj(Clone)/GameObject/Star/Bg/AddBtn\nwait 1\ntap /UI/GAME/StartRewardsPanel/ButtonMainMenu\nwait 1\nscreen\n"
            + "tap " + Item(2, 1) + "\nwait 1\ntap /UI/GAME/UnlockLevelPanel/Btn/PassBtn\nwait 1\nscreen\n"
            + "tap " + Item(1, 8) + "\nwait 2\nkey Delete\nwait 3\ntap /UI/GAME/UIPass/PassPanel/ButtonBack\nwait 1\ntap /UI/GAME/UnlockLevelPanel/Btn/PassBtn\nwait 1\nscreen\n", data);
        // Splitting on the marker leaves screens[0] for output before the first dump, so
        // screens[n] is the n-th screen command of the script.
        string[] screens = output.Split("--- screen");

        // The level 2 entry left 27 power and ten minutes give back two, so 29 shows, with under
        // five minutes to the next point.
        Assert.Contains("Text \"29\"", screens[1]);
        Assert.Contains("Timer \"04:", screens[1]);
        // After focus the shop panel must not be open, and the sign-in button carries a red point.
        Assert.DoesNotContain("BuyPanel", screens[3]);
        Assert.Contains("LogindBtn\n            Text \"Daily sign-in\"\n            gameIcon\n              RedPoint", screens[3]);
        // Dumps 2, 4, 5 and 6 follow closing the shop, the shop again, the star rewards panel and
        // the unlock panel; each must leave the tool bar under the level menu.
        foreach (int closed in new[] { 2, 4, 5, 6 })
        {
            ToolBarIn("UISelectLevel", screens[closed]);
            Assert.Contains("Text \"Daily sign-in\"", screens[closed]);
        }
        // The last dump follows the pass panel of level 8 and the unlock panel, with the tool bar
        // under UIPass.
        ToolBarIn("UIPass", screens[7]);
    }

    [Fact]
    public void GoldUnlocksTheNextLevelsAndPlaysTheFirst()
    {
        string output = Play(FirstLevelPassed + "tap /UI/GAME/UISelectLevel/Arrow/RightArrow\nwait 1\ntap " + Item(2, 1) + "\nwait 1\nscreen\n"
            + "tap /UI/GAME/UnlockLevelPanel/Btn/ContineBtn\nwait 2\n");

        // Asking for level 9 offers the whole block 9 to 12, and continuing plays level 9.
        Assert.Contains("Content \"Unlock levels 9 to 12\"", LastScreen(output));
        Assert.Contains("\"CurrentLevelId\":\"9\"", output);
    }

    [Fact]
    public void TheShopAsksThePaymentSdkAndSellsPowerForGold()
    {
        string output = Play(FirstLevelPassed
            + "tap /UI/GAME/UISelectLevel/ToolsObj(Clone)/GameObject/Gold/Bg/AddBtn\nwait 1\n"
            + "tap \"/UI/GAME/BuyPanel/Scroll View/Viewport/Content/BuyGoldItem(Clone)#5/BuyBtn\"\nwait 1\n"
            + "tap /UI/GAME/BuyPanel/Power/Bg/AddBtn\nwait 1\n"
            + "tap \"/UI/GAME/BuyPanel/Scroll View/Viewport/Content/BuyPowerItem(Clone)/BuyBtn\"\nwait 2\nscreen\n");

        Assert.Contains("Java currentActivity.Login()", output);
        Assert.Contains("PGSdk event: BuyPowerLog", output);
        string screen = LastScreen(output);
        Assert.Contains("Text \"41\"", screen);
        Assert.Contains("Text \"35\"", screen);
    }

    [Fact]
    public void SigningInWithAnAdReadyOffersMoreGoldAndGivingUpTakesTheDaysGold()
    {
        // Returning gives a data folder for a player past the first run, who meets the sign-in
        // panel at start.
        string data = Returning();
        string output = Play(Start + "wait 3\ntap /UI/GAME/BuyPanel/Login/LoginBtn\nwait 1\nscreen\ntap /UI/GAME/UITipsPanel/Btn/PassBtn\nwait 2\n", data);

        string screen = LastScreen(output);
        Assert.Contains("Title \"Want more gold?\"", screen);
        Assert.Contains("Text \"Claimed\"", screen);
        string prefs = Saved(data);
        // 56 is the 51 gold a returning player holds plus 5.
        Assert.Contains("f\tMineGold\t56", prefs);
        // The search starts at the LoginDataJs key, so a match earlier in the prefs cannot pass
        // it.
        Assert.Contains("%3Atrue", prefs.Substring(prefs.IndexOf("LoginDataJs")));
    }

    [Fact]
    public void StarRewardsPayGoldAndMoveToTheNextTarget()
    {
        string data = NewDataPath();
        string screen = LastScreen(Play(FirstLevelPassed + "tap /UI/GAME/UISelectLevel/ToolsObj(Clone)/GameObject/Star/Bg/AddBtn\nwait 1\nscreen\n"
            + "tap /UI/GAME/StartRewardsPanel/Btn/PassBtn\nwait 2\n", data));

        // The first star reward pays 10, taking gold from 51 to 61, and RewardsStars moves to 2.
        Assert.Contains("TargetStars \"1\"", screen);
        string prefs = Saved(data);
        Assert.Contains("f\tMineGold\t61", prefs);
        Assert.Contains("f\tRewardsStars\t2", prefs);
    }

    [Fact]
    public void DeleteFinishesQSwitchesAndEscapeTwiceQuits()
    {
        // Q switches to the water hero, Delete finishes the level, and the second Escape quits
        // after the first shows the warning.
        string output = Play(Start + "key Q\nwait 0.5\nscreen\nkey Delete\nwait 1\nkey Escape\nkey Escape\nscreen\n");

        Assert.Contains("WaterState", LastScreen(output));
        Assert.Contains("PGSdk event: PassLevelLog", output);
        Assert.Contains("Float message: Press again to quit", output);
        Assert.Contains("PGSdk event: ExitGameLog", output);
        // The text before the last payload opening ends with ExitGameLog, so quitting is the last
        // event logged.
        Assert.EndsWith("ExitGameLog", output.Substring(0, output.LastIndexOf(" {")).TrimEnd());
    }

    [Fact]
    public void ProgressComesBackAfterARestart()
    {
        string data = NewDataPath();
        // Tapping VoiceControl turns music off in the first run, and the second run must keep it
        // off, so no bgm starts.
        Play(FirstLevelPassed + "tap /UI/GAME/UISelectLevel/VoiceControl\nwait 1\n", data);

        string output = Play(Start + "screen\n", data);
        string screen = LastScreen(output);

        Assert.Contains("LevelText \"1\"\n                StarContainer\n                  Star1", screen);
        Assert.Contains("Text \"51\"", screen);
        Assert.DoesNotContain("Audio: play bgm", output);
    }
}
