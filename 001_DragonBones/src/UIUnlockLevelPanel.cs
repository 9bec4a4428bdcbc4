/*
 * A confirm dialog for buying the next block of levels with gold. ShowContent stores the price and
 * fills the texts. Pressing unlock disables the button, plays a click animation and then runs
 * UnlockLevel, which either sends the player to the buy panel or spends the gold, animates it,
 * unlocks levels and loads one. The button is enabled again on every exit path, including closing
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;

public class UIUnlockLevelPanel : ViewBase
{

    private Button CloseBtn;        //关闭解锁的Panel
    private Button UnlockBtn;       //解锁按钮

    private Text Title;         //标题 解锁关卡
    private Text Content;       //内容
    private Text NeedText;      //执行的动作 Need 
    private Text GoldText;      //持有的金币
    private int _goldCount;     //需要的解锁金币的数量

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        CloseBtn = FindGO("Btn/PassBtn").GetComponent<Button>();
        UnlockBtn = FindGO("Btn/ContineBtn").GetComponent<Button>();
        CloseBtn.onClick.AddListener(() =>
        {
            MineGameControl.Instance.BtnClickAnim(CloseBtn.gameObject, ClosePanel, 0.1f);
        });
        UnlockBtn.onClick.AddListener(() =>
        {
            // Stays disabled until UnlockLevel or ClosePanel finishes, so repeated taps cannot
            // start a second unlock.
            UnlockBtn.enabled = false;
            MineGameControl.Instance.BtnClickAnim(UnlockBtn.gameObject, UnlockLevel, 0.1f);
        });

        CloseBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Cancle");
        UnlockBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Confirm");

        Title = FindGO("Text/Title").GetComponent<Text>();
        Content = FindGO("Text/Content").GetComponent<Text>();
        NeedText = FindGO("Text/Text").GetComponent<Text>();
        GoldText = FindGO("Gold/Text").GetComponent<Text>();

    }

    public void ShowContent(int gold, int maxLevel)
    {
        _goldCount = gold;
        Title.text =LangUtil.GetText("Unlock");
        // Shows the range of levels the purchase covers: with maxLevel 12 and UnlockCount 4, it
        // reads levels 13 to 16.
        Content.text = string.Format(LangUtil.GetText("UnlockLevel"), maxLevel + 1, maxLevel + GlobalData.UnlockCount);
        NeedText.text =LangUtil.GetText("Need");
        GoldText.text = gold.ToString();

       

        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InBuyLevelPanel);
    }

    private void UnlockLevel()
    {
        // With less than 3 power, the buy panel opens on its power page and nothing is spent.
        if (GlobalData.RemainPower < 3)
        {
            UIBuyPanel BUY = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
            BUY.ShowPanel(UIBuyPanel.BuyType.Power);
            UnlockBtn.enabled = true;
            return;
        }

        // Gold is taken and saved before the animation; the unlock and the level load happen only
        // in its completion callback.
        if ((GlobalData.RemainGold - _goldCount >= 0))
        {
            GlobalData.RemainGold = GlobalData.RemainGold - _goldCount;

            //执行资源动作
            MineGameControl.Instance.SetCount("MineGold", GlobalData.RemainGold);
            MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
            MineGameControl.Instance.OtherAnim("GoldImg", MineGameControl.Instance.GoldImg.gameObject, UnlockBtn.transform.position
                , () => {
                    UIManager.Instance.CloseView("UIPass");
                    MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
                    MineGameControl.Instance.UnlockLevel();
                    if (MineGameControl.Instance.ClickLevel)
                    {
                        UIManager.Instance.CloseView(UIName.SelectLevel);
                    }

                    // Reads maxLevel after MineGameControl.UnlockLevel has run; for example, a
                    // maxLevel of 16 loads level 13.
                    InitGame.Instance.LoadLevel(GlobalData.maxLevel - 3, false);
                    
                    UIManager.Instance.CloseView(UIName.UIUnlockLevelPanel);
                UnlockBtn.enabled = true;
            });
        }
        else
        {
            // Not enough gold: the buy panel opens on its gold page.
            UIBuyPanel BUY = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
            BUY.ShowPanel(UIBuyPanel.BuyType.Gold);
            UnlockBtn.enabled = true;
        }

    }
    private void ClosePanel()
    {
        UnlockBtn.enabled = true;
        UIManager.Instance.CloseView(UIName.UIUnlockLevelPanel);
        MineGameControl.Instance.RefreshPanel();
    }
}
