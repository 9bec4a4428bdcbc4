// Play jobs: playing levels from the start program, as a returning player on level 3 (a plain
// level) or level 2 (the mechanisms).
using System.Globalization;
using System.Linq;
using Xunit;
using static Support;

public class PlayJobTests
{
    /// <summary>
    /// Paths to the on-screen controls; hold and release keep a button down across the waits
    /// between them.
    /// </summary>
    const string Control = "/UI/GAME/UIControl/";
    /// <summary>
    /// Fire walks right, jumps for 0.2 seconds a second in, and walks 1.6 more seconds to its door
    /// on level 3.
    /// </summary>
    const string FireToDoor = "hold " + Control + "ButtonRight\nwait 1\nhold " + Control + "ButtonUp\nwait 0.2\nrelease " + Control + "ButtonUp\nwait 1.6\nrelease " + Control + "ButtonRight\n";
    /// <summary>
    /// ButtonState switches to the water hero before it walks left for a second.
    /// </summary>
    const string WaterToDoor = "tap " + Control + "ButtonState\nhold " + Control + "ButtonLeft\nwait 1\nrelease " + Control + "ButtonLeft\n";
    /// <summary>
    /// Fire walks right for four seconds into a trap, then 1.5 seconds pass.
    /// </summary>
    const string FireToTrap = "hold " + Control + "ButtonRight\nwait 4\nrelease " + Control + "ButtonRight\nwait 1.5\n";
    const string Pause = "tap " + Control + "ButtonStop\nwait 1\n";

    /// <summary>
    /// A returning player meets the shop panel at start, so BackBtn closes it before level n of
    /// page 1 is tapped.
    /// </summary>
    static string Level(int n) => Start + "tap /UI/GAME/BuyPanel/BackBtn\nwait 1\ntap " + string.Format(LevelItem, 1, n) + "\nwait 2\n";

    [Fact]
    public void ALevelLoadsWithItsHeroesControlsAndCountdown()
    {
        string data = Returning();
        string output = Play(Level(3) + "screen\n", data);
        string screen = LastScreen(output);

        // Entering level 3 is logged, the countdown starts at one minute twenty-something, and
        // power drops from 30 to 27.
        Assert.Contains("\"EnterLevelLog\":{\"CurrentLevelId\":\"3\"", output);
        Assert.Contains("Time \"01:2", screen);
        Assert.Contains("ButtonStop", screen);
        // Both heroes start on the ground at y 0.60, water two units left of fire.
        Assert.Contains("hero PlayerFire(Clone) at (-6.00, 0.60", screen);
        Assert.Contains("hero PlayerWater(Clone) at (-8.00, 0.60", screen);
        Assert.Contains("f\tMinePower\t27", Saved(data));
    }

    [Fact]
    public void TheGuideTeachesStepByStepThenTheControlsWork()
    {
        string output = Play(Start + "wait 0.5\ntap /UI/GAME/Guide/Mask\nwait 0.5\nscreen\ntap /UI/GAME/Guide/Mask\nwait 0.5\ntap /UI/GAME/Guide/Mask\nwait 1.5\n"
            + "hold " + Control + "ButtonRight\nwait 0.5\nrelease " + Control + "ButtonRight\nwait 0.5\nscreen\n");

        Assert.Contains("Text \"Tap to switch hero\"", output);
        string screen = LastScreen(output);
        Assert.Contains("Teach1 \"Fire takes red diamonds\"", screen);
        // Holding right must have moved fire off its start at x -6.00 once the guide steps are
        // done.
        Assert.DoesNotContain("hero PlayerFire(Clone) at (-6.00", screen);

        // A tap in the frame after the welcome fades in still leaves the move step to run first.
        string early = Play("tap /UI/GAME/StartBg/BgImg/StartBtn\nwait 0.8167\ntap /UI/GAME/Guide/Mask\nwait 2\ntap /UI/GAME/Guide/Mask\nwait 0.5\nscreen\n");
        Assert.Contains("Text \"Tap to switch hero\"", LastScreen(early));
    }

    [Fact]
    public void HeroesWalkJumpAndSwitchAndCountTheirDiamonds()
    {
        string screen = LastScreen(Play(Level(3) + FireToDoor + WaterToDoor + "screen\n", Returning()));

        Assert.Contains("FireDiamond\n            Text \"x 2\"", screen);
        Assert.Contains("IceDiamond\n            Text \"x 1\"", screen);
        Assert.Contains("WaterState", screen);
        Assert.Contains("hero PlayerWater(Clone) at (-13.", screen);
    }

    static float[] Hero(string screen, string name)
    {
        string line = screen.Substring(screen.IndexOf("hero " + name));
        // The text after " at (" up to ")" is split on ", " and parsed with the invariant culture,
        // so the dot reads as a decimal point on any machine: "-6.00, 0.60" gives -6 and 0.6.
        return line.Substring(line.IndexOf(" at (") + 5).Split(')')[0].Split(", ").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void TheFanPushesAHeroUpUntilTheIceHeroTurnsTheLever()
    {
        string data = Returning();
        // On level 2, fire walking right for 0.9 seconds is lifted above y 2 by the fan.
        float[] atRest = Hero(LastScreen(Play(Level(2) + "hold " + Control + "ButtonRight\nwait 0.9\nscreen\n", data)), "PlayerFire");
        Assert.True(atRest[1] > 2);

        // Water walks left 1.5 seconds to the lever, then fire walks right 1.3 seconds and must
        // pass x -1.5 on the ground at y 0.6, no longer lifted.
        float[] turned = Hero(LastScreen(Play(Level(2) + "tap " + Control + "ButtonState\nhold " + Control + "ButtonLeft\nwait 1.5\nrelease " + Control + "ButtonLeft\n"
            + "tap " + Control + "ButtonState\nhold " + Control + "ButtonRight\nwait 1.3\nscreen\n", data)), "PlayerFire");
        Assert.True(turned[0] > -1.5f);
        Assert.Equal(0.6f, turned[1], 0.01f);
    }

    [Fact]
    public void BothHeroesInTheirDoorsFinishTheLevelWithStarsAndRewards()
    {
        string data = Returning();
        // The 3.5 seconds after both walks give the finish animation and the pass panel time to
        // show.
        string output = Play(Level(3) + FireToDoor + WaterToDoor + "wait 3.5\nscreen\n", data);

        Assert.Contains("Armature Light(Clone) plays newAnimation", output);
        Assert.Contains("\"PassLevelStarCount\":\"3\"", output);
        Assert.Contains("PassText \"Level passed\"", LastScreen(output));
        string prefs = Saved(data);
        Assert.Contains("%7B%22level%22%3A3%2C%22star%22%3A3%7D", prefs);
        // The pass leaves 60 gold, up from 51, and power back at 30 from the 27 left on entry.
        Assert.Contains("f\tMineGold\t60", prefs);
        Assert.Contains("f\tMinePower\t30", prefs);
    }

    [Fact]
    public void ThePassPanelTriplesGoldForAnAdAndGoesOnToTheNextLevel()
    {
        string data = Returning();
        // Delete finishes the level at once; the ad triples its 1 gold, so 51 becomes 54, and
        // ButtonBack goes on to level 4.
        string output = Play(Level(3) + "wait 2\nkey Delete\nwait 3\ntap /UI/GAME/UIPass/PassPanel/WatchADBtn\nwait 2\n"
            + "tap /UI/GAME/UIPass/PassPanel/ButtonBack\nwait 2\n", data);

        Assert.Contains("Ad shown: YOUR_VIDEO_SCENE_ID", output);
        Assert.Contains("\"EnterLevelLog\":{\"CurrentLevelId\":\"4\"", output);
        Assert.Contains("f\tMineGold\t" + (51 + 1 + 2), Saved(data));
    }

    [Fact]
    public void AfterTheLastLevelThePassAllPanelShowsOnce()
    {
        string data = Returning();
        // The right arrow and Item(2, 1) unlock levels 9 to 12 and play 9; the pause menu returns
        // to the level menu, where Item(2, 4) is level 12.
        string toLast = "tap /UI/GAME/UISelectLevel/Arrow/RightArrow\nwait 1\ntap " + string.Format(LevelItem, 2, 1) + "\nwait 1\n"
            + "tap /UI/GAME/UnlockLevelPanel/Btn/ContineBtn\nwait 2\n" + Pause + "tap /UI/GAME/UIPause/BtnMenu/ButtonMainMenu\nwait 1\n"
            + "tap " + string.Format(LevelItem, 2, 4) + "\nwait 2\nkey Delete\nwait 3\ntap /UI/GAME/UIPass/PassPanel/ButtonBack\nwait 1\nscreen\n";
        string output = Play(Start + "tap /UI/GAME/BuyPanel/BackBtn\nwait 1\n" + toLast, data);

        Assert.Contains("\"EnterLevelLog\":{\"CurrentLevelId\":\"12\"", output);
        Assert.Contains("Title \"All levels passed\"", LastScreen(output));
        Assert.Contains("Fireworks(Clone)", LastScreen(output));
        Assert.Contains("f\tPassAllLevel\t1", Saved(data));
    }

    [Fact]
    public void ATrapKillsAHeroWhomAnAdRevivesOnceThenTheDeadPanelOffersOneMore()
    {
        string data = Returning();
        // Fire dies in the trap, an ad revives it near x 11, a second walk kills it again, and
        // ButtonOneMore restarts the level.
        string output = Play(Level(3) + FireToTrap + "screen\ntap /UI/GAME/UIDead/ADPanel/ButtonWatchAD\nwait 1\nscreen\n"
            + "hold " + Control + "ButtonRight\nwait 1\nrelease " + Control + "ButtonRight\nwait 1.5\nscreen\n"
            + "tap /UI/GAME/UIDead/NormalPanel/ButtonOneMore\nwait 2\n", data);

        Assert.Contains("PGSdk event: DeadLog", output);
        Assert.Contains("Armature DieAnim(Clone) plays newAnimation", output);
        Assert.Contains("Title \"You died\"", output);
        Assert.Contains("hero PlayerFire(Clone) at (11.", output);
        Assert.Contains("FireText \"Game over\"", LastScreen(output));
        // Two entries at 3 power each take 30 to 24.
        Assert.Contains("f\tMinePower\t24", Saved(data));
    }

    [Fact]
    public void PauseResumesRestartsSwitchesMusicAndGoesToTheMenu()
    {
        string data = Returning();
        // ButtonMusic stops the music and saves volume 0; ButtonReStart enters level 3 again, so
        // its entry log appears twice and power ends at 24.
        string output = Play(Level(3) + Pause + "screen\ntap /UI/GAME/UIPause/BtnMenu/ButtonMusic\nwait 1\ntap /UI/GAME/UIPause/ClosePanel\nwait 1\n"
            + Pause + "tap /UI/GAME/UIPause/BtnMenu/ButtonReStart\nwait 2\n" + Pause + "tap /UI/GAME/UIPause/BtnMenu/ButtonMainMenu\nwait 1\nscreen\n", data);

        Assert.Contains("Title \"Level 3\"", output);
        Assert.Contains("Audio: stop bgm", output);
        // Splitting on the entry log gives one more piece than it has matches.
        Assert.Equal(2, output.Split("\"EnterLevelLog\":{\"CurrentLevelId\":\"3\"").Length - 1);
        Assert.Contains("UISelectLevel", LastScreen(output));
        Assert.Contains("f\tMinePower\t24", Saved(data));
        Assert.Contains("i\tSTOREGE_VOL\t0", Saved(data));
    }

    [Fact]
    public void AfterThreeDefeatsStarsAndGoldSkipTheLevel()
    {
        string data = Returning();
        string restart = Pause + "tap /UI/GAME/UIPause/BtnMenu/ButtonReStart\nwait 2\n";
        // Three restarts after the first entry make three defeats, after which the skip panel
        // opens; paying records level 3 passed with one pledged star.
        string output = Play(Level(3) + restart + restart + restart + "screen\ntap /UI/GAME/PledgeStarPanel/Btn/PassBtn\nwait 3\nscreen\n", data);

        Assert.Contains("Title \"Skip the level\"", output);
        Assert.Contains("PGSdk event: SkipLevelLog", output);
        Assert.Contains("TrapStar(Clone)\n                    PledgeStarCount \"1\"", LastScreen(output));
        string prefs = Saved(data);
        Assert.Contains("s\tPassLevel\t%5B3%5D", prefs);
        // Skipping costs 5 of the 51 gold.
        Assert.Contains("f\tMineGold\t" + (51 - 5), prefs);
    }
}
