/*
 * A tips dialog over the buy panel that offers extra gold for watching a reward ad. InitUI binds
 * the texts and two buttons by child path, and ShowPanel fills the texts for the requested case.
 * Both button handlers act on the BuyPanel view, so that view has to be open while this dialog is
 * in use.
 */
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;

public class UITipsPanel : ViewBase
{
    public Text Title;
    public Text Tips;
    public Text GoldCount;
    public Text ExtraText;
    public Button WatchADBtn;
    public Button CancelBtn;

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        Title = FindGO("Text/Title").GetComponent<Text>();
        Tips = FindGO("Text/Text").GetComponent<Text>();
        GoldCount = FindGO("Gold/Text").GetComponent<Text>();
        ExtraText = FindGO("Gold/Line/Text").GetComponent<Text>();
        WatchADBtn = FindGO("Btn/ContineBtn").GetComponent<Button>();
        CancelBtn = FindGO("Btn/PassBtn").GetComponent<Button>();
        WatchADBtn.transform.Find("Text").GetComponent<Text>().text =LangUtil.GetText("GetRewards");
        WatchADBtn.onClick.AddListener(WatchAD);
        CancelBtn.transform.Find("Text").GetComponent<Text>().text =LangUtil.GetText("GiveUp");
        CancelBtn.onClick.AddListener(NoAD);
        
    }
    public override void Show()
    {
        base.Show();
    }
    /// <summary>
    /// Only LoginWatchAD fills the texts; any other value leaves them as they were.
    /// </summary>
    public void ShowPanel(ShowPanelType type)
    {
        switch (type)
        {
            case ShowPanelType.LoginWatchAD:
                ShowLoginADTips();
                break;
            default:
                break;
        }

    }

    public enum ShowPanelType
    {
        LoginWatchAD,
    }

    private void ShowLoginADTips()
    {
        ExtraText.text = LangUtil.GetText("ExtraGold");
        Title.text = LangUtil.GetText("WantMoreGold");
        Tips.text = LangUtil.GetText("CanGetMore");
        GoldCount.text = GlobalData.CanGetGoldCount.ToString();
    }



    private void WatchAD()
    {
        UIBuyPanel buy = UIManager.Instance.GetView("BuyPanel") as UIBuyPanel;
        buy.ChangePanel();
        UIManager.Instance.CloseView("UITipsPanel");
        // After the reward ad, gold flies from the buy panel item of the last counted day to the
        // gold counter. That item is at index GetLastDayCount() - 1, so the count must be at least
        // 1. The base amount plus base times LoginWatchADGold is then added: 100 with a multiplier
        // of 2 gives 300.
        MineGameControl.Instance.AfterWatchAd(PGSdkAdsType.Reward, () => {
        MineGameControl.Instance.OtherAnim("GoldImg", buy.ItemList[buy.GetLastDayCount() - 1], MineGameControl.Instance.ToolsGoldObj.transform.position, () => {
            MineGameControl.Instance.ChangeGold(GlobalData.CanGetGoldCount + GlobalData.CanGetGoldCount * GlobalData.LoginWatchADGold);
            buy.BackClick();
        });
        });
       
    }

    private void NoAD()
    {
        UIBuyPanel BUY = UIManager.Instance.GetView("BuyPanel") as UIBuyPanel;
        BUY.JustLogin();
        ClosePanel();
    }

    private void ClosePanel()
    {
        UIManager.Instance.CloseView("UITipsPanel");
    }
}
