// The no-power panel from a caller, and the rules the menu jobs rest on: power recovery, the
// sign-in streak, the unlock cost, the star reward order and the unlocked-level rounding.
using System;
using UnityEngine.UI;
using Xunit;
using ZJFramework;

public class MenuRuleTests
{
    [Fact]
    public void TheNoPowerPanelShowsAVideoAdForPowerAndGoesBack()
    {
        // Boot leaves MineGameControl.Instance and GlobalData static and shared between tests, so
        // each test sets the flags it relies on first.
        Support.Boot();
        MineGameControl.Instance.ADIsFinish = false;
        GlobalData.GetPowerType = 0;
        var view = UIManager.Instance.OpenView("UINoPower");
        Assert.Equal("Out of power", view.FindGO("Tips").GetComponent<Text>().text);

        // Captured gathers only what the tap logs, so the ad line must come from this tap.
        string log = Support.Captured(() => Support.Tap("/UI/GAME/UINoPower/GetBtn"));
        Assert.Contains("Ad shown: YOUR_VIDEO_SCENE_ID", log);
        Assert.Null(UIManager.Instance.GetView("UINoPower"));
        Assert.False(MineGameControl.Instance.Showing);

        // The panel is reopened to check its other exit, the main-menu button.
        UIManager.Instance.OpenView("UINoPower");
        Support.Tap("/UI/GAME/UINoPower/ButtonMainMenu");
        Assert.Null(UIManager.Instance.GetView("UINoPower"));
    }

    [Fact]
    public void PowerComesBackOnePerFiveMinutesUpToTheCap()
    {
        Support.Boot();
        var game = MineGameControl.Instance;
        // 650 seconds since the last use make two whole five-minute steps with 250 seconds to the
        // third; the 248 to 251 window allows for time passing during the test.
        StorageUtil.SetString("ConsumePowerTime", (DateTime.Now.Ticks - TimeSpan.FromSeconds(650).Ticks).ToString());
        Assert.Equal(2, game.GetPower());
        Assert.InRange(game.NextPowerTime, 248, 251);

        // 29 plus the two recovered points would pass the cap, so BackToGame must stop at
        // InitPower.
        game.SetCount("MinePower", 29);
        game.BackToGame();
        Assert.Equal(GlobalData.InitPower, GlobalData.RemainPower);

        game.SetCount("MinePower", 20);
        GlobalData.RemainPower = 20;
        // With the mark just under five minutes back, one call adds a point, a second call right
        // after adds none, and 4 whole minutes remain.
        game.MarkTime = DateTime.Now.Ticks - TimeSpan.FromSeconds(299.5).Ticks;
        game.RecoverPowerTime();
        Assert.Equal(21, GlobalData.RemainPower);
        game.RecoverPowerTime();
        Assert.Equal(21, GlobalData.RemainPower);
        Assert.Equal(4, game.RemainMinute);
    }

    static UIBuyPanel SignInPanel(int firstDayAgo, int lastDayAgo)
    {
        Support.Boot();
        Support.DestroyView("BuyPanel");
        GlobalData.TodayIsLogingDic.Clear();
        GlobalData.LoginList.Clear();
        // Days are whole days of DateTime ticks, the unit the test writes into LoginFirstDay and
        // LastLoginDay.
        int today = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);
        StorageUtil.SetInt("LoginFirstDay", today - firstDayAgo);
        StorageUtil.SetInt("LastLoginDay", today - lastDayAgo);
        return (UIBuyPanel)UIManager.Instance.OpenView("BuyPanel");
    }

    [Fact]
    public void TheSignInStreakGoesOnDayByDayAndStartsAgainWhenADayIsMissed()
    {
        int today = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);
        // A streak begun yesterday and last signed yesterday counts 2 today; begun two days ago it
        // counts 3, and signing in stores today as the last day.
        Assert.Equal(2, SignInPanel(1, 1).GetLastDayCount());
        Assert.Equal(3, SignInPanel(2, 1).GetLastDayCount());
        Assert.Equal(today, StorageUtil.GetInt("LastLoginDay"));

        // Three days since the last sign-in restart the count at 1 and move the first day to
        // today, however long the old streak was.
        Assert.Equal(1, SignInPanel(4, 3).GetLastDayCount());
        Assert.Equal(today, StorageUtil.GetInt("LoginFirstDay"));
        Assert.Equal(1, SignInPanel(6, 3).GetLastDayCount());
    }

    [Fact]
    public void ClaimingAddsTheGoldOfEveryUnclaimedDayOfTheStreak()
    {
        Support.Boot();
        MineGameControl.Instance.ADIsFinish = false;
        MineGameControl.Instance.BtnClicking = false;
        var panel = SignInPanel(2, 1);
        panel.ShowLoginPanel();
        Support.Tap("/UI/GAME/BuyPanel/Login/LoginBtn");
        // A three-day streak offers 5, 10 and 15 gold, and passing adds all 30.
        Assert.Equal(5 + 10 + 15, GlobalData.CanGetGoldCount);
        int gold = GlobalData.RemainGold;
        Support.Tap("/UI/GAME/UITipsPanel/Btn/PassBtn");
        Assert.Equal(gold + 5 + 10 + 15, GlobalData.RemainGold);
        UIManager.Instance.DestroyView("UITipsPanel");
    }

    [Fact]
    public void TheUnlockCostComesFromTheBlockOfFourLevelsAsked()
    {
        Support.Boot();
        int maxLevel = GlobalData.maxLevel;
        try
        {
            // With 8 levels open, level 9 starts the next block of four and costs 30 gold.
            GlobalData.maxLevel = 8;
            MineGameControl.Instance.OpenUnlockPanel(9);
            var text = UIManager.Instance.GetView("UnlockLevelPanel").FindGO("Gold/Text").GetComponent<Text>();
            Assert.Equal("30", text.text);

            // Clearing the text first shows that asking for level 17, beyond the next block,
            // writes nothing.
            text.text = string.Empty;
            MineGameControl.Instance.OpenUnlockPanel(17);
            Assert.Equal(string.Empty, text.text);
        }
        finally
        {
            // maxLevel is static, so it is put back for later tests.
            GlobalData.maxLevel = maxLevel;
            UIManager.Instance.CloseView("UnlockLevelPanel");
        }
    }

    [Fact]
    public void StarRewardsArePaidInTurnAndEndAfterTheLast()
    {
        Support.Boot();
        var game = MineGameControl.Instance;
        game.Showing = false;
        game.BtnClicking = false;
        game.ToolsBgBtn.enabled = true;
        // With 7 stars and reward 1 due, two passes pay 10 then 20 and step RewardsStars to 3.
        GlobalData.StarCount = 7;
        game.SetCount("RewardsStars", 1);
        int gold = GlobalData.RemainGold;

        UIManager.Instance.OpenView("StartRewardsPanel");
        Support.Tap("/UI/GAME/StartRewardsPanel/Btn/PassBtn");
        Assert.Equal(2, (int)game.GetCount("RewardsStars"));
        Support.Tap("/UI/GAME/StartRewardsPanel/Btn/PassBtn");
        Assert.Equal(3, (int)game.GetCount("RewardsStars"));
        Assert.Equal(gold + 10 + 20, GlobalData.RemainGold);

        // At 12 stars the next pass ends the rewards: RewardsStars becomes -1 and ToolsBgBtn is
        // disabled.
        GlobalData.StarCount = 12;
        UIManager.Instance.OpenView("StartRewardsPanel");
        Support.Tap("/UI/GAME/StartRewardsPanel/Btn/PassBtn");
        Assert.Equal(-1, (int)game.GetCount("RewardsStars"));
        Assert.False(game.ToolsBgBtn.enabled);
    }

    [Fact]
    public void SavedUnlocksRoundUpToAWholeBlockOfFour()
    {
        string data = Support.NewDataPath();
        // A saved maxLevel of 9, with the guide and first entry marked done, shows level 12 open,
        // the end of its block of four.
        Support.Prefs(data, "i\tmaxLevel\t9", "i\tnewHandFinish\t1", "i\tFirstEnter\t1");
        string screen = Support.LastScreen(Support.Play(Support.Start + "screen\n", data));

        Assert.Contains("LevelText \"12\"", screen);
    }
}
