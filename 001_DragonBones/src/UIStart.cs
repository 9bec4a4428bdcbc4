/*
 * Builds the start screen and loads the saved and table data the game needs before play. InitUI
 * wires the start button and runs LoadData. It then attaches freshly loaded fire and water player
 * prefabs under the scene's Player object and hands them to InitGame. LoadData fills GlobalData
 * from storage keys, config tables and JSON strings, and later steps use earlier results, such as
 * maxLevel feeding the lock map. Pressing start may show an ad, then either opens level select or
 * seeds first-run power and gold and loads level 1, and finally destroys this view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;


///<summary>
///游戏开始UI
/// </summary>

public class UIStart : ViewBase {

    private Button StartBtn;        //开始按钮

    private Text Counsel;           //顾问名称

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        // The PassAllLevel count is reset to 0 every time this view is built.
        MineGameControl.Instance.SetCount("PassAllLevel", 0);
        //touch 控件

        StartBtn = GO.transform.Find("BgImg/StartBtn").GetComponent<Button>();
        StartBtn.onClick.AddListener(StartGame);
        StartBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("StartGame");

        InitData();

        // Needs a scene object named Player; both prefabs become its children before InitGame.Init
        // receives them.
        GameObject player = GameObject.Find("Player");
        GameObject Fire = ResManager.Instance.LoadPrefab("PlayerFire");
        GameObject Water = ResManager.Instance.LoadPrefab("PlayerWater");
        Fire.transform.SetParent(player.transform);
        Water.transform.SetParent(player.transform);
        InitGame.Instance.Init(Fire, Water);

    }

    /// <summary>
    /// On the first launch, this only records that the game was entered and the day number, which
    /// is DateTime ticks divided by ticks per day. On later launches, unless the no-ad purchase is
    /// stored, it prefers a loaded banner ad and falls back to a loaded interstitial.
    /// </summary>
    private void IsFirstEnter()
    {
        if (StorageUtil.GetInt("FirstEnter") == 0)
        {
            StorageUtil.SetInt("FirstEnter", 1);
            StorageUtil.SetInt("LoginFirstDay", (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay));

        }
        else
        {
            if (!GlobalData.PayForNoAD)
            {
                PGSdkAdsType type = PGSdkAdsType.Banner;
                PGSdkAdsType type1 = PGSdkAdsType.Interstitial;
                if (PGSdk.IsAdLoaded(type))
                {
                    MineGameControl.Instance.AfterWatchAd(type, () => {

                    });
                }
                else
                {
                    if (PGSdk.IsAdLoaded(type1))
                    {
                        MineGameControl.Instance.AfterWatchAd(type1, () => {

                        });
                    }
                }
            }
        }
    }

    private void StartGame()
    {
        IsFirstEnter();

        // GameObject.Find returns only active objects, so GameBg has to be active at this point.
        GameObject bg = GameObject.Find("GameBg");
        bg.SetActive(false);
        //发布的时候加载

        ResManager.Instance.LoadPrefab("Mountain");
        int flag = StorageUtil.GetInt(GlobalData.NEW_HAND_FINISH);
        // The flag is 1 once the first-run branch below has run. Returning players go to level
        // select, and they also get the login panel if today's login is not yet recorded.
        if (flag == 1)
        {
            UIManager.Instance.OpenView(UIName.SelectLevel);
            if (!MineGameControl.Instance.TodayIsLogin())
            {
                MineGameControl.Instance.OpenLoginPanel();

            }
        }
        else
        {
            // First run: the guide is turned on, power and gold are set to their initial values
            // and saved, level 1 is loaded, and the flag is stored so that this branch runs only
            // once.
            GlobalData.OpenGuide = true;
            GlobalData.RemainPower = GlobalData.InitPower;
            MineGameControl.Instance.SetCount("MinePower", GlobalData.InitPower);
            GlobalData.RemainGold =GlobalData.InitGold;
            MineGameControl.Instance.SetCount("MineGold",GlobalData.RemainGold);
            InitGame.Instance.LoadLevel(1, false);
            StorageUtil.SetInt(GlobalData.NEW_HAND_FINISH, 1);
        }
        // "StartBg" is the value of UIName.UIStart, so this removes the view itself after either
        // branch.
        UIManager.Instance.DestroyView("StartBg");
    }

    //初始化数据
    private void InitData()
    {
        LoadData();
    }

    //查询是否广告去除说有已购买
    private bool IsNoAD()
    {
        if (StorageUtil.GetInt("PayForNoAD") == 1)
        {
            return true;
        }
        return false;
    }
    //载入基本数据
    private void LoadData()
    {
        // Several maps below are filled with Dictionary.Add, which throws ArgumentException on a
        // key already present, so this must run only once against empty GlobalData collections.
        GlobalData.PayForNoAD = IsNoAD();
        GlobalData.NoADMoney = float.Parse( LangUtil.GetText("NoADMoney"));
        GlobalData.StarCount = (int)StorageUtil.GetFloat("MineStar");
        GlobalData.RemainGold = (int)StorageUtil.GetFloat("MineGold");

        //获取表关卡的数量
        TableData d = TableManager.Instance.GetTable("levelConfig");
        // The level count is the row count minus one, so a 41-row table gives 40 levels.
        GlobalData.ALL_LEVEL = d.GetRowCount() - 1;

        TableData t = TableManager.Instance.GetTable("UnlockLevelInfo");
        // These tables are read by the string keys "1" up to the row count, so their rows must be
        // keyed consecutively from 1. A missing key throws KeyNotFoundException.
        for (int i = 1; i < t.table.Count + 1; i++)
        {
            int count = int.Parse(t.table[i.ToString()]["StarCount"]);
            GlobalData.SpendGoldToUnlockDic.Add(i, count);
        }

        // Integer division drops partial chapters: 40 levels give 5 chapters, and 44 levels also
        // give 5.
        GlobalData.AllChapter = GlobalData.ALL_LEVEL / 8;

        //保存每日登录所选中的金币数量
        TableData login = TableManager.Instance.GetTable("LoginInfo");
        for (int i = 1; i < login.table.Count + 1; i++)
        {
            int gold = int.Parse(login.table[i.ToString()]["GoldCount"]);
            // Indexer assignment here overwrites an existing key instead of throwing, unlike the
            // Add calls around it.
            GlobalData.LoginDic[i] = gold;
        }
        //level里面存有维持的时间
        TableData level = TableManager.Instance.GetTable("LevelLimitInfo");
        for (int i = 1; i < level.table.Count + 1; i++)
        {
            int time = int.Parse(level.table[i.ToString()]["Time"]);
            GlobalData.LevelLimitTimeDic.Add(i, time);
        }
        Debug.Log(GlobalData.LevelLimitTimeDic);
        TableData star = TableManager.Instance.GetTable("StarRewardsInfo");
        int index = 0;
        // Star rewards are numbered by enumeration order starting at 1, not by the table's own
        // keys.
        foreach (var item in star.table)
        {
            index++;
            StarRewards sr = new StarRewards();
            sr.starCount = int.Parse(item.Value["Chapter"]);
            sr.goldCount = int.Parse(item.Value["StarCount"]);
            GlobalData.StarRewardDic.Add(index, sr);
        }


        //游戏复活次数
        GlobalData.ReviveTimes = int.Parse(TableManager.Instance.GetData("GameData", "ReviveTimes", "Values"));
        //看广告会后得到的Gold数量
        GlobalData.WatchADGold = int.Parse(TableManager.Instance.GetData("GameData", "WatchADGold", "Values"));
        //登录后看广告得到的Gold的倍数
        GlobalData.LoginWatchADGold = int.Parse(TableManager.Instance.GetData("GameData", "LoginWatchAD", "Values"));


        // The stored maximum is raised to at least InitUnlockLevelCount and saved. A larger value
        // is rounded up to the next multiple of UnlockCount: with UnlockCount 4, 10 becomes (10 /
        // 4 + 1) * 4 = 12, while 12 stays 12. Only the in-memory value is rounded.
        int localMax = StorageUtil.GetInt(GlobalData.MAX_LEVEL);
        //需要的最大解锁的数量
        if (localMax < GlobalData.InitUnlockLevelCount)
        {
            localMax = GlobalData.InitUnlockLevelCount;
            StorageUtil.SetInt(GlobalData.MAX_LEVEL, GlobalData.InitUnlockLevelCount);
        }

        if (localMax > GlobalData.InitUnlockLevelCount)
        {
            if ((localMax % GlobalData.UnlockCount) > 0)
            {
                localMax = (localMax / GlobalData.UnlockCount + 1) * GlobalData.UnlockCount;
            }


        }
        GlobalData.maxLevel = Mathf.Max(1, localMax);


        //游戏等级的数据

        string json = StorageUtil.GetString(GlobalData.LEVEL_DATA);
        if (json != string.Empty)
        {
            // Expects a JSON array of objects with level and star fields. An entry that fails to
            // parse is logged and skipped, and a later entry for the same level replaces an
            // earlier one.
            object objList = JsonFx.Serialization.JsonReader.Deserialize<object>(json);
            foreach (Dictionary<string, object> each in (object[])objList)
            {
                try
                {
                    LevelData d1 = new LevelData();
                    d1.level = int.Parse(each["level"].ToString());
                    d1.star = int.Parse(each["star"].ToString());
                    GlobalData.save[d1.level] = d1;

                }
                catch
                {
                    DebugUtil.Log("[error]转换分数报错");
                }
            }
        }

        for (int i = 1; i <= GlobalData.maxLevel; i++)
        {

            GlobalData.LevelLockDic.Add(i, true);
        }
        string passjson = StorageUtil.GetString("PassLevel");
        if (passjson != string.Empty)
        {
            object objList = JsonFx.Serialization.JsonReader.Deserialize<object>(passjson);
            foreach (var each in (object[])objList)
            {
                GlobalData.PassLevelId.Add((int)each);

            }
        }

        // PledgeStarCount
        string pledgeStar = StorageUtil.GetString("PledgeStarCount");
        if (pledgeStar != string.Empty)
        {
            Dictionary<string, object> obj = (JsonFx.Serialization.JsonReader.Deserialize<object>(pledgeStar) as Dictionary<string, object>);
            foreach (KeyValuePair<string, object> data in obj)
            {
                GlobalData.PledgeStarCountDic.Add(int.Parse(data.Key),(int)data.Value);
            }
        }

        // LoginDataJson
        string loginData = StorageUtil.GetString("LoginDataJs");
        if (loginData != string.Empty)
        {
            Dictionary<string, object> obj = (JsonFx.Serialization.JsonReader.Deserialize<object>(loginData) as Dictionary<string, object>);

            foreach (KeyValuePair<string, object> data in obj)
            {
                GlobalData.TodayIsLogingDic[data.Key] = (bool)data.Value;

            }
        }

        string loginList = StorageUtil.GetString("LoginListJs");
        if (loginList != string.Empty)
        {
            object objList = JsonFx.Serialization.JsonReader.Deserialize<object>(loginList);
            foreach (Dictionary<string, object> each in (object[])objList)
            {
                LoginData da = new LoginData();
                da.IsLogin = (bool)each["IsLogin"];
                GlobalData.LoginList.Add(da);
            }
        }

        string adData = StorageUtil.GetString("WatchAdDate");
        if (adData != string.Empty)
        {
            Dictionary<string, object> obj = (JsonFx.Serialization.JsonReader.Deserialize<object>(adData) as Dictionary<string, object>);

            foreach (KeyValuePair<string, object> data in obj)
            {
                GlobalData.WatchAdDic.Add(data.Key, (int)data.Value);
            }
            Debug.Log(GlobalData.WatchAdDic);
        }


        TableData pd = TableManager.Instance.GetTable("PledgeStar");
        for (int i = 1; i < pd.table.Count + 1; i++)
        {
            GlobalData.PledgeStarDataDic.Add(i, int.Parse(pd.table[i.ToString()]["Star"]));
        }
        TableData watchAD = TableManager.Instance.GetTable("WatchADGetGoldInfo");
        for (int i = 1; i < watchAD.table.Count + 1; i++)
        {
            // WatchADInfoDic is zero-based: table row "1" is stored at key 0.
            GlobalData.WatchADInfoDic[i - 1] = int.Parse(watchAD.table[i.ToString()]["Gold"]);
        }
        //金币数量
        TableData buygold = TableManager.Instance.GetTable("BuyGold");
        // BuyGold rows are keyed from "0", unlike the other tables, and both columns are kept as
        // strings.
        for (int i = 0; i < buygold.table.Count; i++)
        {
            GlobalData.GoldMoney.Add(buygold.table[i.ToString()]["NeedMoney"]);
            GlobalData.GoldCount.Add(buygold.table[i.ToString()]["GetGold"]);
        }
        for (int i = 0; i < GlobalData.GoldCount.Count; i++)
        {
            // Each gold amount is keyed by the BuyGoldDic value for BuyGoldKey0, BuyGoldKey1 and
            // so on, so BuyGoldDic needs one entry per BuyGold row.
            GlobalData.BuyGoldHandlerDic.Add(GlobalData.BuyGoldDic["BuyGoldKey" + i], int.Parse(GlobalData.GoldCount[i]));
        }

        // Both lists hold three entries in the order One, Two, Three, so index 0 holds the One
        // value.
        GlobalData.PassPowerList.Add(GlobalData.OnePower);
        GlobalData.PassPowerList.Add(GlobalData.TwoPower);
        GlobalData.PassPowerList.Add(GlobalData.ThreePower);


        GlobalData.PassGoldList.Add(GlobalData.OneStar);
        GlobalData.PassGoldList.Add(GlobalData.TwoStar);
        GlobalData.PassGoldList.Add(GlobalData.ThreeStar);


        MineGameControl.Instance.LoadTools();
    }
    public override void Close()
    {
        base.Close();
        GO.SetActive(false);

    }
}
