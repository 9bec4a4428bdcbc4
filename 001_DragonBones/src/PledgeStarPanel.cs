/*
 * A view that offers two ways out of the current level. Pass skips it by pledging the chapter's
 * star cost, with gold covering any shortfall in stars. Continue retries it for 3 power. InitUI
 * caches the texts and wires the buttons through MineGameControl.BtnClickAnim. Show runs ShowText,
 * which sets StarNum, GoldNum and NeedGold; Pass reads them later, so Show must come before Pass.
 * The main-menu button picks a path based on whether the UIControl view is active and whether at
 * least 3 power remains.
 */
using ZJFramework;
using UnityEngine;
using UnityEngine.UI;

public class PledgeStarPanel : ViewBase
{
    Text Title;
    Text PledgeText1;
    Text PledgeText2;
    Text PledgeText3;
    Text PledgeText4;
    Text GoldCount;
    Text StarCount;
    Button BackBtn;
    Button PassBtn;
    Button ContineBtn;
    /// <summary>
    /// StarNum is the stars to spend, GoldNum the gold that stands in for missing stars, and
    /// NeedGold whether any gold is needed.
    /// </summary>
    bool NeedGold;
    int StarNum;
    int GoldNum;

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        Title = FindGO("Title").GetComponent<Text>();
        PledgeText1 = FindGO("PledgeText1").GetComponent<Text>();
        PledgeText2 = FindGO("PledgeText2").GetComponent<Text>();
        PledgeText3 = FindGO("PledgeText3").GetComponent<Text>();
        PledgeText4 = FindGO("PledgeText4").GetComponent<Text>();
        GoldCount = FindGO("Gold/Text").GetComponent<Text>();
        StarCount = FindGO("Star/Text").GetComponent<Text>();
        PassBtn = FindGO("Btn/PassBtn").GetComponent<Button>();
        BackBtn = FindGO("ButtonMainMenu").GetComponent<Button>();
        ContineBtn = FindGO("Btn/ContineBtn").GetComponent<Button>();
        PassBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Pass");
        ContineBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Continue");
        BackBtn.onClick.AddListener(DestroyPanel);
        PassBtn.onClick.AddListener(() => { MineGameControl.Instance.BtnClickAnim(PassBtn.gameObject, Pass, 0.1f); });
        ContineBtn.onClick.AddListener(() => { MineGameControl.Instance.BtnClickAnim(ContineBtn.gameObject, Continue, 0.1f); });
    }

    public override void Show()
    {
        base.Show();
        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InPledge);
        ShowText();
    }

    void DestroyPanel()
    {
        // With UIControl active, 3 or more power acts as Continue; with less power the player is
        // sent to level select. With UIControl inactive, 3 or more power also resets the defeat
        // count before returning to the select tools.
        if (UIManager.Instance.GetView("UIControl").GO.activeSelf && GlobalData.RemainPower >= 3)
        {
            Continue();
        }
        else if (UIManager.Instance.GetView("UIControl").GO.activeSelf && GlobalData.RemainPower < 3)
        {
            UIManager.Instance.CloseView("UIControl");
            SelectLevelView selectLevel = UIManager.Instance.OpenView("UISelectLevel") as SelectLevelView;
            MineGameControl.Instance.ShowTools(selectLevel.GO, MineGameControl.ToolsType.InSelect);
            UIManager.Instance.DestroyView("PledgeStarPanel");
        }
        else if (GlobalData.RemainPower >= 3)
        {
            SelectLevelView selectLevel = UIManager.Instance.GetView("UISelectLevel") as SelectLevelView;
            MineGameControl.Instance.ShowTools(selectLevel.GO, MineGameControl.ToolsType.InSelect);
            UIManager.Instance.DestroyView("PledgeStarPanel");
            MineGameControl.Instance.InitDefeatCount();
        }
        else
        {
            SelectLevelView selectLevel = UIManager.Instance.GetView("UISelectLevel") as SelectLevelView;
            MineGameControl.Instance.ShowTools(selectLevel.GO, MineGameControl.ToolsType.InSelect);
            UIManager.Instance.DestroyView("PledgeStarPanel");
        }
    }

    void ShowText()
    {
        Title.text = LangUtil.GetText("PledgeTitle");
        PledgeText1.text = LangUtil.GetText("PledgeText1");
        PledgeText2.text = LangUtil.GetText("PledgeText2");
        PledgeText3.text = LangUtil.GetText("PledgeText3");
        // StarNum starts as the whole pledge cost of the current chapter.
        if (GlobalData.PledgeStarDataDic.ContainsKey(GlobalData.CurrentChapter))
        {
            StarCount.text = GlobalData.PledgeStarDataDic[GlobalData.CurrentChapter].ToString();
            StarNum = GlobalData.PledgeStarDataDic[GlobalData.CurrentChapter];
        }
        // Example: cost 10 with 6 stars owned gives GoldNum 4 and StarNum 6, so 6 stars and 4
        // gold. When stars suffice, this block is skipped and GoldNum keeps its earlier value, 0
        // on first show.
        if (GlobalData.PledgeStarDataDic.ContainsKey(GlobalData.CurrentChapter) && GlobalData.StarCount < GlobalData.PledgeStarDataDic[GlobalData.CurrentChapter])
        {
            GoldNum = GlobalData.PledgeStarDataDic[GlobalData.CurrentChapter] - GlobalData.StarCount;
            StarNum = StarNum - GoldNum;
            NeedGold = true;
            GoldCount.transform.parent.gameObject.SetActive(true);
            PledgeText4.gameObject.SetActive(true);
            GoldCount.text = GoldNum.ToString();
            PledgeText4.text = LangUtil.GetText("PledgeText4");
        }
    }
    void Pass()
    {
        // Passes the check when GoldNum is within the remaining gold, which always holds when
        // GoldNum is 0. Otherwise the gold buy panel opens.
        if (GoldNum <= GlobalData.RemainGold)
        {
            Debug.Log("需要金币数：" + GoldNum);
            Debug.Log("剩余金币数：" + GlobalData.RemainGold);

            MineGameControl.Instance.InitDefeatCount();
            UIManager.Instance.CloseView("UIControl");
            UIManager.Instance.DestroyView("PledgeStarPanel");
            GlobalData.Save(true);
            MineGameControl.Instance.RemarkPassLevel();
            MineGameControl.Instance.RemarkStarCount(StarNum);
            SelectLevelView selectLevel = UIManager.Instance.OpenView("UISelectLevel") as SelectLevelView;
            // The skip is logged under SkipLevelLog with a record built from SkipLevelLogDic.
            MineGameControl.Instance.GameLog(PlayGameData.SkipLevelLog, MineGameControl.Instance.GameLogData(PlayGameData.SkipLevelLogDic, PlayGameData.SkipLevelLog, MineGameControl.Instance.SkipLevel()));
            // The star and gold animation waits 0.5s for the opened select view. It reads StarNum,
            // GoldNum and NeedGold from this instance even though the panel's view was destroyed
            // above.
            DelayEventManager.Instance.DoSomeThing(.5f, delegate ()
            {
                selectLevel.TrapStar(NeedGold, StarNum, GoldNum, MineGameControl.Instance.StarImg.gameObject, MineGameControl.Instance.GoldImg.gameObject);
            });
        }
        else
        {
            UIBuyPanel panel = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
            panel.ShowPanel(UIBuyPanel.BuyType.Gold);
        }
    }
    void Continue()
    {
        // Continue costs 3 power; with less, it opens the power buy panel instead.
        if (GlobalData.RemainPower < 3)
        {
            UIBuyPanel panel = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
            panel.ShowPanel(UIBuyPanel.BuyType.Power);
        }
        else
        {
            MineGameControl.Instance.InitDefeatCount();
            MineGameControl.Instance.Showing = true;
            // The toolbar shows the reduced power at once, before the -3 power animation runs from
            // the continue button.
            MineGameControl.Instance.ToolsPower.text = (GlobalData.RemainPower - 3).ToString();
            MineGameControl.Instance.PowerAnim(MineGameControl.Instance.PowerImg.gameObject, ContineBtn.transform.position, -3, delegate ()
            {
                // Only after the animation does the level reload and the dead, select, pause and
                // pledge views close. Showing stays true from before the animation until here.
                InitGame.Instance.LoadLevel(GlobalData.nowLevel, false);
                UIManager.Instance.CloseView("UIDead");
                UIManager.Instance.CloseView("UISelectLevel");
                MineGameControl.Instance.SetToolsFalse();
                MineGameControl.Instance.Showing = false;
                UIManager.Instance.DestroyView("PledgeStarPanel");
                UIManager.Instance.CloseView("UIPause");
            });
        }
    }
}
