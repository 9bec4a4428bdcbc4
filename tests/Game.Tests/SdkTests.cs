// The payment callbacks, HSSdk, the account screen, the back action and the map from a caller in
// the booted game, and the rules of the SDK, the account and the map.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using StubHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SdkTests
{
    [Fact]
    public void ThePaymentCallbacksPayTheChosenProductNoAdsEndsInterstitialsAndRestoreAsksTheStore()
    {
        Support.Boot();
        // The gold shop is opened and a product and price are set by hand, as a chosen purchase
        // would leave them.
        var shop = (UIBuyPanel)UIManager.Instance.OpenView("BuyPanel");
        shop.ShowPanel(UIBuyPanel.BuyType.Gold);
        MineGameControl.Instance.Showing = false;
        int gold = GlobalData.RemainGold;
        shop._produceID = GlobalData.BuyGoldDic["BuyGoldKey1"];
        shop.SpendMoney = "12";

        // The login callback starts the payment: the Java PmPay call carries the product and the
        // price 12.
        string log = Support.Captured(() => TALDELOR.Instance.LoginSuccessedCallback("ok"));
        Assert.Contains("Java currentActivity.PmPay(com.garmebex.mnbhr.rmb12, 12)", log);
        TALDELOR.Instance.PaySuccessCallback("ok");
        // The gold lands only after the host has run; two seconds later it is 130 more than
        // before.
        Host.RunSeconds(2);
        Assert.Equal(gold + 130, GlobalData.RemainGold);

        // Paying for the no-ads product sets PayForNoAD, which is then cleared for later tests.
        shop._produceID = GlobalData.NoADProductID;
        TALDELOR.Instance.PaySuccessCallback("ok");
        Assert.True(GlobalData.PayForNoAD);
        GlobalData.PayForNoAD = false;

        // RestorePayment shows the restore item; its button asks the store and logs that nothing
        // was restored.
        shop.RestorePayment();
        Assert.Contains("restore purchases: none restored", Support.Captured(() => Host.Tap(shop.RestoreItem.transform.Find("BuyBtn").gameObject)));
        UIManager.Instance.CloseView("BuyPanel");
    }

    [Fact]
    public void HSSdkRunsOnTheDefaultPlatformAndChecksTheLoginToken()
    {
        string log = Support.Captured(() =>
        {
            // On the default platform, Init and ShowLogin only log that they cannot run, and no
            // user name is set.
            HSSdk.Init("app", "key", "1.0", false, "server-key");
            HSSdk.ShowLogin(true);
        });
        Assert.Contains("default sdk cannot init", log);
        Assert.Contains("default sdk cannot Login", log);
        Assert.Equal(string.Empty, HSSdk.sdkInstance.GetUserName());

        var logins = new List<string>();
        HSSdk.sdkInstance.AddLoginSuccessHandler((openId, nickname, valid) => logins.Add(openId + " " + nickname + " " + valid));
        string token = "bba36cade1c92033c3889240f47a9082"; // MD5 of "u1&100&server-key"
        // Both logins reach the handler with openId and nickname; the flag is True for this token
        // with timestamp 100 and the server key, and False for timestamp 101 with token x.
        HSSdk.sdkInstance.loginSuccessCallback(JsonFx.Serialization.JsonWriter.Serialize(new Dictionary<string, object>
            { { "openId", "u1" }, { "nickname", "Ann" }, { "timestamp", "100" }, { "token", token } }));
        HSSdk.sdkInstance.loginSuccessCallback("{\"openId\":\"u1\",\"nickname\":\"Ann\",\"timestamp\":\"101\",\"token\":\"x\"}");
        Assert.Equal(new[] { "u1 Ann True", "u1 Ann False" }, logins);

        var paid = new List<string>();
        HSSdk.sdkInstance.AddPaySuccessHandler(list => paid.AddRange(list));
        // A pay callback passes its callbacks array to the handler as a list.
        HSSdk.sdkInstance.paySuccessCallback("{\"callbacks\":[\"a\",\"b\"]}");
        Assert.Equal(new[] { "a", "b" }, paid);
    }

    const string Head = "/UI/SDK/toplefthead/";
    const string Phone = Head + "login/bg/login_phone/";

    [Fact]
    public void TheAccountScreenLogsInAsTouristBindsAPhoneByCodeAndChangesAccount()
    {
        Support.Boot();
        // No one is logged in and there are no saved users, so the head tap opens the login panel.
        LoginManager.Instance.CurUser = null;
        LoginManager.Instance.ListUser = new List<ZJUserInfo>();
        var view = (TopleftHeadView)UIManager.Instance.OpenView(UIName.TopleftHead);
        // One frame lets the opened view set up its script.
        Host.Frame();
        var script = view.script;

        Support.Tap(Head + "head");
        Assert.Equal(TopLeftHeadScript.SUBVIEW_LOGIN, script.GetLoginMode());
        // A tourist login makes a user without a phone, and the welcome text shows that user's
        // showPhone.
        Support.Tap(Phone + "tourist");
        var tourist = LoginManager.Instance.CurUser;
        Assert.False(tourist.isPhone);
        Assert.Equal(tourist.showPhone, GameObject.Find(Head + "welcome/phone").GetComponent<Text>().text);

        Support.Tap(Head + "head");
        Assert.Equal(TopLeftHeadScript.SUBVIEW_HASLOGIN, script.GetLoginMode());
        // From the logged-in panel, del starts binding a phone.
        Support.Tap(Head + "haslogin/bg/login_phone/del");
        Assert.True(LoginManager.Instance.isBinding);
        Host.Type(GameObject.Find(Phone + "phone"), "13800138000");
        // The code is read from the log; after the tap's two seconds, the button shows a countdown
        // of 58 or 59 seconds.
        string log = Support.Captured(() => Support.Tap(Phone + "getcode"));
        Assert.Matches("^5[89]s$", GameObject.Find(Phone + "getcode/Text").GetComponent<Text>().text);
        string code = Regex.Match(log, @"your code is (\d{4})").Groups[1].Value;

        // A code that surely differs from the real one: 1111 when the real code is 0000, otherwise
        // 0000.
        Host.Type(GameObject.Find(Phone + "code"), code == "0000" ? "1111" : "0000");
        Assert.Contains("Float message: wrong code", Support.Captured(() => Support.Tap(Phone + "login")));
        Host.Type(GameObject.Find(Phone + "code"), code);
        // The right code binds the phone and closes the panel; the phone is shown grouped 3-4-4,
        // one saved user remains, and the code button is reset.
        Support.Tap(Phone + "login");
        Assert.Equal(TopLeftHeadScript.SUBVIEW_NONE, script.GetLoginMode());
        Assert.Equal("138 0013 8000", LoginManager.Instance.CurUser.showPhone);
        Assert.Equal("13800138000", Assert.Single(LoginManager.Instance.ListUser).phone);
        Assert.Equal("Get code", view.GO.transform.Find("login/bg/login_phone/getcode/Text").GetComponent<Text>().text);

        // With no current user, the change panel lists the saved user by its grouped phone;
        // tapping the entry logs that user in and closes the panel.
        LoginManager.Instance.CurUser = null;
        script.SetLoginMode(TopLeftHeadScript.SUBVIEW_CHANGELOGIN);
        Host.Frame();
        Assert.Equal("138 0013 8000", GameObject.Find(Head + "change/bg/list/item0/Text").GetComponent<Text>().text);
        Support.Tap(Head + "change/bg/list/item0");
        Assert.Equal("13800138000", LoginManager.Instance.CurUser.phone);
        Assert.Equal(TopLeftHeadScript.SUBVIEW_NONE, script.GetLoginMode());

        // The back action closes an open sub-panel before the view itself and reports that it
        // closed something.
        script.SetLoginMode(TopLeftHeadScript.SUBVIEW_LOGIN);
        Assert.True(UIManager.Instance.CloseLastView(false));
        Assert.Equal(TopLeftHeadScript.SUBVIEW_NONE, script.GetLoginMode());
        // After the view is destroyed and reopened, a LoginError shows its message exactly once.
        UIManager.Instance.DestroyView(UIName.TopleftHead);
        Host.Frame();
        UIManager.Instance.OpenView(UIName.TopleftHead);
        Host.Frame();
        log = Support.Captured(() => EventManager.Instance.TriggerEvent(EventName.LoginError, new CommonEventData { stringValue = "offline" }));
        Assert.Single(Regex.Matches(log, "Float message: offline"));
        UIManager.Instance.DestroyView(UIName.TopleftHead);
    }

    [Fact]
    public void SavedUsersComeBackAndDeletingTheCurrentOneLogsOut()
    {
        Support.Boot();
        var user = new ZJUserInfo { phone = "13900001111", device = "device123456" };
        LoginManager.Instance.ListUser = new List<ZJUserInfo> { user, new ZJUserInfo { device = "abc" } };
        LoginManager.Instance.CurUser = user;

        // Init rebuilds the users: the current user comes back as a new object with the same
        // phone, and the second entry keeps its device.
        LoginManager.Instance.Init();
        Assert.NotSame(user, LoginManager.Instance.CurUser);
        Assert.Equal("13900001111", LoginManager.Instance.CurUser.phone);
        Assert.Equal("abc", LoginManager.Instance.ListUser[1].device);

        // Deleting the current user logs out; deleting the last one empties the list.
        LoginManager.Instance.DelUser(LoginManager.Instance.ListUser[0]);
        Assert.Null(LoginManager.Instance.CurUser);
        Assert.Single(LoginManager.Instance.ListUser);
        LoginManager.Instance.DelUser(LoginManager.Instance.ListUser[0]);
        Assert.Empty(LoginManager.Instance.ListUser);
    }

    /// <summary>
    /// Destroys the view, tool bar first, and opens a new one so its ShowState starts fresh.
    /// </summary>
    static ViewBase Fresh(string name)
    {
        Support.DestroyView(name);
        return UIManager.Instance.OpenView(name);
    }

    [Fact]
    public void TheBackActionClosesTheTopScreenSkippingClosedAndKeptOnes()
    {
        Support.Boot();
        var tips = Fresh("UITipsPanel");
        var unlock = Fresh("UnlockLevelPanel");
        // The view opened last closes first; the next call skips it and closes the tips panel.
        Assert.True(UIManager.Instance.CloseLastView(false));
        Assert.Equal("close", unlock.ShowState);
        Assert.True(UIManager.Instance.CloseLastView(false));
        Assert.Equal("close", tips.ShowState);

        UIManager.Instance.OpenView("UnlockLevelPanel");
        UIManager.Instance.OpenView("UITipsPanel");
        // With UnlockLevelPanel kept, back closes only the tips panel above it; the finally block
        // puts the kept name back even when an assert fails.
        UIManager.Instance.DontCloseView = "UnlockLevelPanel";
        try
        {
            Assert.True(UIManager.Instance.CloseLastView(false));
            Assert.Equal("show", unlock.ShowState);
            Assert.Equal("close", tips.ShowState);
        }
        finally
        {
            UIManager.Instance.DontCloseView = UIName.Arena;
        }
        // Passing true destroys the view as it closes, so UIManager no longer holds it.
        Assert.True(UIManager.Instance.CloseLastView(true));
        Assert.Null(UIManager.Instance.GetView("UnlockLevelPanel"));
    }

    [Fact]
    public void MapManagerReadsTheTiledMapFileRowByRow()
    {
        // Map 0 holds 4 at [1,0] and 3 at [0,2], "top" holds 9 at [0,0], and there is no map at
        // index 2.
        Assert.True(MapManager.Instance.Init());
        Map ground = MapManager.Instance.GetMap(0);
        Assert.Equal(4, ground.mapArray[1, 0]);
        Assert.Equal(3, ground.mapArray[0, 2]);
        Assert.Equal(9, MapManager.Instance.GetMap("top").mapArray[0, 0]);
        Assert.Null(MapManager.Instance.GetMap(2));
        Assert.Equal(new[] { "ground", "top" }, MapManager.Instance.GetAllMapName());
    }

    /// <summary>
    /// Private static fields reached by reflection, so tests can swap the banner list and switch ad
    /// functions, then put them back.
    /// </summary>
    static readonly FieldInfo BannerAds = typeof(PGAdManager).GetField("bannerAds", BindingFlags.NonPublic | BindingFlags.Static);
    static readonly FieldInfo FuncOpen = typeof(PGSdk).GetField("funcOpen", BindingFlags.NonPublic | BindingFlags.Static);

    [Fact]
    public void LocalAdsArePickedByWeightInThePlayersLanguageSkippingBrokenEntries()
    {
        Support.Boot();
        var saved = BannerAds.GetValue(null);
        try
        {
            // An empty list makes the read start from nothing.
            BannerAds.SetValue(null, new List<PGLocalAds>());
            var ads = new object[]
            {
                new Dictionary<string, object> { { "ads_id", "a" }, { "language", "English" }, { "ads_desc", "A" } },
                new Dictionary<string, object> { { "ads_id", "b" }, { "language", "English" }, { "ads_desc", "B" } },
                new Dictionary<string, object> { { "ads_id", "c" }, { "language", "ChineseSimplified" }, { "ads_desc", "C" } },
            };
            // Entries are an id and a weight; "broken" has no weight, and c is in another language
            // than the player's, so only a (weight 3) and b (weight 1) remain.
            new PGAdManager().ReadBannerAds(new List<string> { "a,3", "broken", "c,50", "b,1" }, ads);

            var counts = new Dictionary<string, int> { { "A", 0 }, { "B", 0 } };
            // Weights of 3 to 1 put A near 3000 of 4000 draws; 2700 to 3300 leaves room for
            // chance, and the sum shows no other ad is drawn.
            for (int i = 0; i < 4000; i++) counts[PGAdManager.RandLocalAds().desc]++;
            Assert.InRange(counts["A"], 2700, 3300);
            Assert.Equal(4000, counts["A"] + counts["B"]);
        }
        finally
        {
            BannerAds.SetValue(null, saved);
        }
    }

    [Fact]
    public void AdsAreReadyPerKindOnlyWhileTheirFunctionIsSwitchedOn()
    {
        Support.Boot();
        // The live switch table is fetched so one entry can be changed in place.
        var funcs = (Dictionary<PGFuncType, bool>)FuncOpen.GetValue(null);
        // With the switches as booted, video and interstitial ads are ready, and local and
        // start-up ads are not.
        Assert.True(PGSdk.IsAdLoaded(PGSdkAdsType.Video));
        Assert.True(PGSdk.IsAdLoaded(PGSdkAdsType.Interstitial));
        Assert.False(PGSdk.IsAdLoaded(PGSdkAdsType.LocalAds));
        Assert.False(PGSdk.IsAdLoaded(PGSdkAdsType.StartUpAds));
        // Turning video ads off makes the reward and full-video kinds not ready while banners stay
        // ready; the switch is put back in the finally block.
        funcs[PGFuncType.FuncVideoAds] = false;
        try
        {
            Assert.False(PGSdk.IsAdLoaded(PGSdkAdsType.REWARD));
            Assert.False(PGSdk.IsAdLoaded(PGSdkAdsType.FULL_VIDEO));
            Assert.True(PGSdk.IsAdLoaded(PGSdkAdsType.Banner));
        }
        finally
        {
            funcs[PGFuncType.FuncVideoAds] = true;
        }
    }
}
