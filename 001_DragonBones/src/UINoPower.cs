/*
 * Offers free power in exchange for a rewarded ad. Unlike the other views, it finds its controls
 * and attaches its listeners inside Show. GetPower reads GlobalData.GetPowerType to choose the
 * follow-up after the ad: 0 animates the power on the level-select screen, 1 reloads the current
 * level, and 2 advances from the pass screen. Each of these paths grants GlobalData.WatchAd power
 * through ChangePower.
 */
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;
using DG.Tweening;

public class UINoPower : ViewBase {

    Text Title;

    Button GetPowerBtn;

    Button BackBtn;

    Button BuyPowerBtn;


    public override void Show()
    {
        base.Show();

        Title = FindGO("Tips").GetComponent<Text>();
        GetPowerBtn = FindGO("GetBtn").GetComponent<Button>();
        BackBtn = FindGO("ButtonMainMenu").GetComponent<Button>();
        BuyPowerBtn = FindGO("BuyPowerBtn").GetComponent<Button>();

        Title.text = LangUtil.GetText("NoPower");

        GetPowerBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("GetFreePower");
        BuyPowerBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("BuyPower");

        GetPowerBtn.onClick.AddListener(() => {
            MineGameControl.Instance.BtnClickAnim(GetPowerBtn.gameObject, GetPower, 0.1f);
        });

        BackBtn.onClick.AddListener(() => {
            MineGameControl.Instance.BtnClickAnim(BackBtn.gameObject, BackToSelect, 0.1f);
        });
    }

    void GetPower()
    {
        PGSdkAdsType RewardVideo = PGSdkAdsType.REWARD;

        // Any GetPowerType other than 0, 1 or 2 does nothing.
        if (GlobalData.GetPowerType == 0)
        {
            MineGameControl.Instance.AfterWatchAd(RewardVideo, ShowPower);
        }
        else if(GlobalData.GetPowerType == 1)
        {
            MineGameControl.Instance.AfterWatchAd(RewardVideo, ReLoadGame);
        }
        else if(GlobalData.GetPowerType == 2)
        {
            MineGameControl.Instance.AfterWatchAd(RewardVideo, LoadNextLevel);

        }
    }

    void LoadNextLevel()
    {
        // Power is granted before moving on; the pass view is closed and this view destroyed
        // afterwards.
        MineGameControl.Instance.ChangePower(GlobalData.WatchAd);
        UIPassView.Instance.ToNextLevel();
        UIManager.Instance.CloseView("UIPass");
        UIManager.Instance.DestroyView("UINoPower");
    }

    void ShowPower()
    {
        MineGameControl.Instance.ChangePower(GlobalData.WatchAd);
        // The power animation is attached to the level-select view's root, and Showing is cleared
        // when it finishes.
        MineGameControl.Instance.PowerAnim(SelectLevelView.Instance.GO, MineGameControl.Instance.PowerImg.transform.position, GlobalData.WatchAd, () => {
            MineGameControl.Instance.Showing = false;
        });
    }

    void ReLoadGame()
    {
        // Destroys this view and the death view and closes pause, then adds power before reloading
        // the current level.
        UIManager.Instance.DestroyView("UINoPower");
        UIManager.Instance.DestroyView("UIDead");
        UIManager.Instance.CloseView("UIPause");
        MineGameControl.Instance.ChangePower(GlobalData.WatchAd);
        InitGame.Instance.LoadLevel(GlobalData.nowLevel);
    }

    void BackToSelect()
    {
        // Clears Showing so handlers that check it, such as the death view's retry, respond again.
        MineGameControl.Instance.Showing = false;
        UIManager.Instance.DestroyView("UINoPower");
    }
}
