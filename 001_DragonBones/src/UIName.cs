/*
 * Holds the string keys that name each UI window for UIManager and for the registration table in
 * ModuleStartUp. Other files also pass some of these values as literals, such as "StartBg",
 * "BuyPanel" and "UITipsPanel", so changing a value here means changing those call sites too.
 */
using UnityEngine;
using DG.Tweening;


public class UIName
{
    public const string Arena = "arena";
    public const string OtherGames = "othergames";
    public const string Score = "score";
    public const string Setting = "setting";

    public const string Target = "target";
    public const string ConfirmAd = "confirmad";
    public const string TopleftHead = "toplefthead";
    public const string Xinjiemian = "xinjiemian";
    public const string Horn = "hornrecord";
    public const string SelectLevel ="UISelectLevel";
    public const string UIControl = "UIControl";
    public const string UIPause = "UIPause";
    public const string UIPass = "UIPass";
    public const string UIDead = "UIDead";
    /// <summary>
    /// The constant is named UIStart, but its value is "StartBg".
    /// </summary>
    public const string UIStart = "StartBg";
    public const string GuideBg = "Guide";

    public const string UINoPower = "UINoPower";
    public const string UIBuyPanel = "BuyPanel";
    public const string UIPledgePanel = "PledgeStarPanel";
    public const string UIPassAllLevelPanel = "PassAllLevelPanel";
    public const string UIUnlockLevelPanel = "UnlockLevelPanel";

    public const string StartRewardsPanel = "StartRewardsPanel";
    public const string UITipsPanel = "UITipsPanel";


}
