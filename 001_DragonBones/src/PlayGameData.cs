/*
 * PlayGameData is one gameplay log record whose values are all strings. Every field starts at "0"
 * except TryCount, which starts empty, and TimeData and PhoneNum, which start null. Static
 * dictionaries hold the records for each kind of log, keyed by string, and each has a matching
 * name constant.
 */
using System.Collections.Generic;


public class PlayGameData
{
    public string CurrentLevelId = "0"; //当前关卡
    public string EnterLevelType = "0"; //进入关卡方式
    public string StarCount = "0"; //当前关卡获得星星数
    public string TryCount = string.Empty; //尝试次数
    public string PassLevelStarCount = "0"; //过关获得星星
    public string MaxLevelId = "0";  //当前游戏到达的最高级别关卡
    public string BuyPowerCount = "0"; //买力量购买次数
    public string GameTime = "0"; //完成关卡时长
    public string TimeData;
    public string PhoneNum;

    /// <summary>
    /// Labels named for how a level was entered; nothing in this type assigns them.
    /// </summary>
    public const string FromSelect = "FromSelect";
    public const string InLevel = "InLevel";

    /// <summary>
    /// Star-result labels; nothing in this type assigns them.
    /// </summary>
    public const string NoStar = "NoStar";
    public const string OneStar = "OneStar";
    public const string TwoStar = "TwoStar";
    public const string ThreeStar = "ThreeStar";

    /// <summary>
    /// These dictionaries are static, so they are created once with the type and shared
    /// program-wide; nothing here clears them.
    /// </summary>
    public static Dictionary<string, PlayGameData> EnterGameLogDic = new Dictionary<string, PlayGameData>();//游戏进入日志
    public static Dictionary<string, PlayGameData> ExitGameLogDic = new Dictionary<string, PlayGameData>();//游戏退出日志
    public static Dictionary<string, PlayGameData> EnterLevelLogDic = new Dictionary<string, PlayGameData>();//关卡进入日志
    public static Dictionary<string, PlayGameData> PassLevelLogDic = new Dictionary<string, PlayGameData>();//关卡通过日志
    public static Dictionary<string, PlayGameData> DeadLogDic = new Dictionary<string, PlayGameData>();//失败日志
    public static Dictionary<string, PlayGameData> BackToMenuLogDic = new Dictionary<string, PlayGameData>();//返回主菜单日志
    public static Dictionary<string, PlayGameData> SkipLevelLogDic = new Dictionary<string, PlayGameData>();//跳过当前关卡日志
    public static Dictionary<string, PlayGameData> BuyPowerLogDic = new Dictionary<string, PlayGameData>();//购买力量日志

    /// <summary>
    /// Each name pairs with the dictionary of the same stem; PledgeStarPanel.Pass passes
    /// SkipLevelLog together with SkipLevelLogDic.
    /// </summary>
    public const string EnterGameLog = "EnterGameLog";
    public const string ExitGameLog = "ExitGameLog";
    public const string EnterLevelLog = "EnterLevelLog";
    public const string PassLevelLog = "PassLevelLog";
    public const string DeadLog = "DeadLog";
    public const string BackToMenuLog = "BackToMenuLog";
    public const string SkipLevelLog = "SkipLevelLog";
    public const string BuyPowerLog = "BuyPowerLog";
}
