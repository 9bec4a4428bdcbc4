/*
 * Holds the game's shared static state: constants, counters for the level in play, and saved level
 * progress. LoadLevel sets nowLevel and LevelTotalDiamond, then Reset clears the per-level
 * counters; AddDiamond only works after Reset. Save turns the level's star rating into gold and
 * power rewards, then writes every saved LevelData to storage as JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZJFramework;
using JsonFx.Serialization;

internal class GlobalData {
    public const string MAX_LEVEL = "maxLevel";
    public const string LEVEL_DATA = "levelData";
    public const string NEW_HAND_FINISH = "newHandFinish";

    /// <summary>
    /// These values match DIAMOND_FIRE and DIAMOND_WATER, and Reset writes the diamond counts under
    /// these same keys.
    /// </summary>
    public const int MODE_FIRE = 1;                 //火人模式
    public const int MODE_WATER = 2;                //冰人模式

    public const int HORIZONTAL_LEFT = -1;            //反方向左
    public const int HORIZONTAL_RIGHT = 1;            //方向右
    public const int HORIZONTAL_ZERO = 0;            // 不动

    public const int DOOR_NEED = 2;                 // 到达门需求砖石数

    public const int DIAMOND_FIRE = 1;              // 钻石
    public const int DIAMOND_WATER = 2;             // 冰钻
    public const int DIAMOND_ALL = 3;               // 两种钻石

    public const int BASE_STAR = 1;                 // 基础星星数

    /// <summary>
    /// LevelStar is the rating earned in the level in play; Save copies it into star.
    /// </summary>
    public static int LevelStar;

    //购买类型的列表
    public static readonly Dictionary<string, string> BuyGoldDic = new Dictionary<string, string> { { "BuyGoldKey0", "com.garmebex.mnbhr.rmb6" }, { "BuyGoldKey1", "com.garmebex.mnbhr.rmb12" }, { "BuyGoldKey2", "com.garmebex.mnbhr.rmb30" }, { "BuyGoldKey3", "com.garmebex.mnbhr.rmb12.1" } };
    public static bool PayForNoAD = false;
    public static float NoADMoney = 0;
    public const int NoADIndex = 3;
    public static string NoADProductID = "com.garmebex.mnbhr.rmb12.1";
    public static List<string> GoldMoney = new List<string>();
    public static List<string> GoldCount = new List<string>();

    public static readonly Dictionary <string, int> BuyGoldHandlerDic = new Dictionary<string, int>();

    public static readonly Dictionary<int, int> WatchADInfoDic = new Dictionary<int, int>();
    public static int curMode = 1;                   // 当前模式
    public static int star = 0;

    public static int CurrentGameIndex;


    public static int nowLevel = 1;                  // 当前关卡
    public static int doorNum = 0;
    public static int time = 0;

    // 更多砖块关卡的设计
    public static Dictionary<int, int> diamond = new Dictionary<int, int>();
    public static int ReviveTimes = 0;
    public static int WatchADGold = 0;
    public static int LoginWatchADGold = 0;

    public static int TeachStep = 0;

    public static int GetPowerType = 0;
    public static bool OpenGuide = false;


    public static int maxLevel = 1;
    public static int newOpenLevel = 0;
    public static bool newFinish = false;
    public static int ALL_LEVEL = 9;
    public static float ZAddCount = 0.25f;
    public static int AllChapter;
    public static int CurrentChapter=1;
    public static bool ReturnStar=false;
    public static int InitPower = 30;
    public static int InitGold = 50;
    public static int RemainPower = 0;
    public static int RemainGold = 0;
    public static int StarCount = 0;
    /// <summary>
    /// Save indexes both lists by star rating minus one, so each needs an entry for every rating
    /// Save can see.
    /// </summary>
    public static List<int> PassGoldList = new List<int>();
    public static List<int> PassPowerList = new List<int>();
    /// <summary>
    /// LoadLevel passes this to ChangePower, so entering any level except level 1 costs 3 power.
    /// </summary>
    public const int ConsumePower = -3;
    public const int OnePower = 0;
    public const int TwoPower = 1;
    public const int ThreePower = 3;
    public const int OneStar = 1;
    public const int TwoStar = 2;
    public const int ThreeStar = 5;

    public static int GetGold = 0;
    public const int BasicPower = 3;
    public const int MaxGold = 3;
    public static int WatchAd = 0;
    public const int ShareGame = 50;
    public const int LikeGame = 50;
    public static int GetPower = 0;
    public static int InitUnlockLevelCount = 8;
    public static int UnlockCount = 4;
    public static int PassPower = 0;
    /// <summary>
    /// Finish offers an interstitial ad only from this level number onward.
    /// </summary>
    public const int StartWatchAdLevel = 11;
    public const int ReCoverPowerTime = 300;
    public static Dictionary<int, int> DefeatedCountDic = new Dictionary<int, int>();
    /// <summary>
    /// Once the count for the current level reaches this value, a death opens PledgeStarPanel
    /// instead of UIDead.
    /// </summary>
    public const int DefeatCount = 3;



    public static List<int> PassLevelId = new List<int>();
    /// <summary>
    /// Keyed by level number. Save serializes the whole dictionary on every call.
    /// </summary>
    public static Dictionary<int, LevelData> save = new Dictionary<int, LevelData>();
    public static Dictionary<int, int> SpendGoldToUnlockDic = new Dictionary<int, int>();
    public static Dictionary<int, int> LevelLimitTimeDic = new Dictionary<int, int>();
    public static Dictionary<int, int> LoginDic = new Dictionary<int, int>();
    public static Dictionary<int, StarRewards> StarRewardDic = new Dictionary<int, StarRewards>();
    public static Dictionary<int, int> PledgeStarDataDic = new Dictionary<int, int>();
    public static Dictionary<int, int> PledgeStarCountDic = new Dictionary<int, int>();
    public static Dictionary<string, int> WatchAdDic = new Dictionary<string, int>();
    public static List<LoginData> LoginList = new List<LoginData>();
    public static Dictionary<string, bool> TodayIsLogingDic = new Dictionary<string, bool>();
    public static int TotalStar = 0;
    public static Dictionary<int, int> LockChapterDic = new Dictionary<int, int>();

    public static Dictionary<int, bool> LevelLockDic = new Dictionary<int, bool>();
    /// <summary>
    /// After LoadLevel, this holds only the current level's entry: FirstStar, SecondStar and
    /// TotalDiamond from levelConfig.
    /// </summary>
    public static Dictionary<int, List<int>> LevelTotalDiamond = new Dictionary<int, List<int>>();


    public static int CanGetGoldCount = 0;

    public static bool Pass = false;
    public static bool InPlatform = false;
    /// <summary>
    /// InitGame sets these while the left or right button is held.
    /// </summary>
    public static bool LeftDown = false;
    public static bool RightDown = false;



    /// <summary>
    /// Clears the per-level counters and gives control back to the fire hero. The UIControl view is
    /// refreshed only if it is open.
    /// </summary>
    public static void Reset()
    {
        diamond[MODE_WATER] = 0;
        diamond[MODE_FIRE] = 0;
        diamond[DIAMOND_ALL] = 0;
        doorNum = 0;
        curMode = MODE_FIRE;
        star = 0;
        LevelStar = 0;
        if(UIManager.Instance.GetView("UIControl")!=null)
            UIControlView.Instance.InitUI();
    }

    // 钻石+1
    public static void AddDiamond(int key){
        diamond[key] += 1;
    }

    // 当前关卡记录
    public static void Save(bool pass=false)
    {
        // This is the next level number only when it goes past maxLevel, otherwise 0. For example,
        // nowLevel 4 with maxLevel 4 gives 5, but with maxLevel 6 it gives 0.
        newOpenLevel = nowLevel + 1 > maxLevel ? nowLevel + 1 : 0;
        // A normal finish scores at least one star; pass=true lets a zero rating stand.
        if (LevelStar < 1&&!pass)
            LevelStar = OneStar;

        star = LevelStar;

        LevelData currentLevelData = new LevelData();
        currentLevelData.level = nowLevel;
        currentLevelData.star = star;

        if (save.ContainsKey(nowLevel))
        {
            // Ratings become list indexes by subtracting one, so a zero rating gives -1 and adds
            // no list value.
            int oldStar = save[nowLevel].star - 1;
            int newStar = star - 1;
            int oldPassGold = 0;
            int oldPassPower=0;
            if (oldStar >= 0)
            {
                oldPassGold = PassGoldList[oldStar];
                oldPassPower = PassPowerList[oldStar];
            }
            // This test reads PassPower as it stood before this call. A replay pays only the
            // difference: going from 1 to 3 stars gives PassGoldList[2] - PassGoldList[0] gold.
            // A replay with fewer stars gives no power rather than taking some back.
            if (PassPower >= 0)
            {
                if (newStar >= 0)
                {
                    GetGold = PassGoldList[newStar] - oldPassGold;
                    PassPower = Math.Max(0, PassPowerList[newStar] - oldPassPower);
                }
                else
                {
                    GetGold = 0;
                    PassPower = 0;
                }
                // Level 1 never changes power, just as LoadLevel charges nothing to enter it.
                if (nowLevel != 1)
                {
                    MineGameControl.Instance.ChangePower(PassPower);
                }
            }
            // The stored rating keeps the better of the old and new results, so it never drops.
            currentLevelData.star = Math.Max(star, save[nowLevel].star);
        }
        else
        {
            int newStar = LevelStar - 1;
            if (newStar >= 0)
            {
                GetGold = PassGoldList[newStar];
                PassPower = PassPowerList[newStar];
            }
            else
            {
                GetGold = 0;
                PassPower = 0;
            }
            if (nowLevel != 1)
            {
                MineGameControl.Instance.ChangePower(PassPower);
            }
        }
        // A replay with a lower rating makes the difference negative; for example, 3 stars earlier
        // and 1 now gives zero gold here.
        if (GetGold < 0)
            GetGold = 0;
        // The bonus is added on top of the list reward, on first clears and replays alike: 3 stars
        // add 4 gold, 2 stars add 1.
        if (LevelStar == 3)
        {
            GetGold += 4;
        }
        else if (LevelStar == TwoStar)
        {
            GetGold += 1;
        }
        // The level's entry is replaced before serializing, so the stored list always includes
        // this result.
        save[currentLevelData.level] = currentLevelData;

        string levelDataStr = string.Empty;

        List<LevelData> list = new List<LevelData>();
        foreach (KeyValuePair<int, LevelData> pair in save)
        {
            list.Add(pair.Value);
        }

        // 进制数据转换
        levelDataStr = JsonWriter.Serialize(list);

        // 存储数据
        StorageUtil.SetString(LEVEL_DATA, levelDataStr);
    }



	// 设置相机
	public static void AdjustCamera() {
		float cameraOrthographicSize = Camera.main.orthographicSize;
		// The factor is 16:9 divided by the screen's aspect ratio. A 4:3 screen gives about 1.33
		// and enlarges the view, while a 16:9 screen gives 1 and leaves it unchanged. Each call
		// scales the current size again.
		float screenRate = 1.7777778f / ((float)Screen.width/Screen.height);
		Camera.main.orthographicSize = cameraOrthographicSize*screenRate;

	}
}
