/*
 * Registers the game's UI windows with the UI framework and then runs the startup sequence. The
 * static table gives each UI name its UIData, with every window on the GAME layer except
 * TopleftHead, which is on SDK. CreateView is the factory that builds the matching view object.
 * StartUp is a coroutine: it first installs the table and the factory into UIData, then spreads
 * camera setup, the first windows, music and an enter-game log over several frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ModuleStartUp
{
    public static bool URPIG = true;
    //创建窗体的方式
    static Dictionary<string, UIData> allUIData = new Dictionary<string, UIData>()
    {
        { UIName.SelectLevel, new UIData(UIName.SelectLevel,string.Empty,UILayer.GAME)},
        { UIName.UIControl, new UIData(UIName.UIControl,string.Empty,UILayer.GAME)},
        { UIName.UIPass, new UIData(UIName.UIPass,string.Empty,UILayer.GAME)},

        { UIName.UIDead, new UIData(UIName.UIDead,string.Empty,UILayer.GAME)},
        { UIName.UIPause, new UIData(UIName.UIPause,string.Empty,UILayer.GAME)},
        { UIName.UIStart, new UIData(UIName.UIStart,string.Empty,UILayer.GAME)},

        { UIName.GuideBg, new UIData(UIName.GuideBg,string.Empty,UILayer.GAME)},
        { UIName.UINoPower, new UIData(UIName.UINoPower,string.Empty,UILayer.GAME)},
        { UIName.UIBuyPanel, new UIData(UIName.UIBuyPanel,string.Empty,UILayer.GAME)},
        { UIName.UIPledgePanel, new UIData(UIName.UIPledgePanel,string.Empty,UILayer.GAME)},
        { UIName.UIPassAllLevelPanel, new UIData(UIName.UIPassAllLevelPanel,string.Empty,UILayer.GAME)},
        { UIName.UIUnlockLevelPanel, new UIData(UIName.UIUnlockLevelPanel,string.Empty,UILayer.GAME)},
        { UIName.StartRewardsPanel, new UIData(UIName.StartRewardsPanel,string.Empty,UILayer.GAME)},
        { UIName.UITipsPanel, new UIData(UIName.UITipsPanel,string.Empty,UILayer.GAME)},
        { UIName.TopleftHead, new UIData(UIName.TopleftHead,string.Empty,UILayer.SDK)}
    };

    //创建窗体时候的方法
    private static ViewBase CreateView(string viewName)
    {
        // A name without a case falls through the switch and returns null.
        ViewBase viewBase = null;
        switch (viewName)
        {
            case UIName.SelectLevel:
                viewBase = new SelectLevelView();
                break;
            case UIName.UIControl:
                viewBase = new UIControlView();
                break;
            case UIName.UIPass:
                viewBase = new UIPassView();
                break;
            case UIName.UIPause:
                viewBase = new UIPauseView();
                break;
            case UIName.UIDead:
                viewBase = new UIDeadView();
                break;
            case UIName.UIStart:
                viewBase = new UIStart();
                break;
            case UIName.GuideBg:
                viewBase = new UIGuide();
                break;
            case UIName.UINoPower:
                viewBase = new UINoPower();
                break;
            case UIName.UIBuyPanel:
                viewBase = new UIBuyPanel();
                break;
            case UIName.UIPledgePanel:
                viewBase = new  PledgeStarPanel();
                break;
            case UIName.UIPassAllLevelPanel:
                viewBase = new UIPassAllLevelPanel();
                break;
            case UIName.UIUnlockLevelPanel:
                viewBase = new UIUnlockLevelPanel();
                break;
            case UIName.StartRewardsPanel:
                viewBase = new StartRewardsPanel();
                break;
            case UIName.UITipsPanel:
                viewBase = new UITipsPanel();
                break;
            case UIName.TopleftHead:
                viewBase = new TopleftHeadView();
                break;
        }
        return viewBase;
    }

    /// <summary>
    /// Must be started as a coroutine. Each yield return null waits one frame, so camera adjustment
    /// happens two frames after the UI data is registered.
    /// </summary>
    public static IEnumerator StartUp()
    {
        // This is done first so the name table and factory are in place before the first OpenView
        // below.
        UIData.allData = allUIData;
        UIData.createViewDelegate = CreateView;

        yield return null;
        yield return null;
        GlobalData.AdjustCamera();
        yield return null;
        UIManager.Instance.OpenView(UIName.UIStart);
        yield return null;
        // SelectLevel is opened and closed again in the same frame, so it is not left on screen
        // when startup ends.
        UIManager.Instance.OpenView(UIName.SelectLevel);
        UIManager.Instance.CloseView(UIName.SelectLevel);

        UIManager.Instance.DontCloseView = UIName.Arena;

        AudioManager.Instance.defaultBgm = "bgm";
        AudioManager.Instance.PlayMusic(string.Empty);

        // Logs an EnterGameLog event whose data is built from PlayGameData.EnterGameLogDic and the
        // result of EnterGame().
        MineGameControl.Instance.GameLog("EnterGameLog", MineGameControl.Instance.GameLogData(PlayGameData.EnterGameLogDic, "EnterGameLog", MineGameControl.Instance.EnterGame()));



    }

}
