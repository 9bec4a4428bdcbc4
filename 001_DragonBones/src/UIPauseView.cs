/*
 * Runs the in-game pause panel: InitUI looks up the buttons, sets localized labels and wires the
 * clicks, and Show fills in the diamond totals and the level title and stops the countdown.
 * Closing with the back button restarts the countdown. Restart either reloads the level for free,
 * spends 3 power on the reload, sends the player to the pledge-star panel, or opens the buy panel.
 * The music button flips its label and hands the mute toggle to SelectLevelView. The main-menu
 * button closes the game views and returns to level select.
 */
using ZJFramework;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;
using Object = System.Object;

internal class UIPauseView : ViewBase
{
    private GameObject backBtn;
    private GameObject restartBtn;
    private GameObject mainBtn;
    private Button MusicBtn;
    private Text diamondWater;
    private Text diamondFire;
    private Text Title;
    private static Action fw;
    private static Action fx;

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        backBtn = FindGO("ClosePanel");
        restartBtn = FindGO("BtnMenu/ButtonReStart");
        mainBtn = FindGO("BtnMenu/ButtonMainMenu");
        Title = FindGO("Title").GetComponent<Text>();

        MusicBtn = FindGO("BtnMenu/ButtonMusic").GetComponent<Button>();

        // Sets the first label from the mute state; Show refreshes it each time through
        // MusicTextControl.
        if (AudioManager.Instance.IsMute)
            MusicBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("OpenMusic");
        else
            MusicBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("CloseMusic");
        restartBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Restart");
        mainBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("MainMenu");

        diamondFire = FindGO("FireDiamond/FireText").GetComponent<Text>();
        diamondWater = FindGO("IceDiamond/WaterText").GetComponent<Text>();

        // These buttons use EventTriggerListener, so they answer to pointer clicks, not to
        // Button.onClick.
        EventTriggerListener.Get(backBtn).onClick = BackBtnClick;
        EventTriggerListener.Get(restartBtn).onClick = RestartGame;
        EventTriggerListener.Get(mainBtn).onClick = MainBtnClick;
        MusicBtn.onClick.AddListener(() =>
        {
            MineGameControl.Instance.BtnClickAnim(MusicBtn.gameObject, () =>
            {
                MusicControl(AudioManager.Instance.IsMute);
            });
        });

    }


    public override void Show()
    {
        base.Show();
        GO.SetActive(true);
        MusicTextControl(AudioManager.Instance.IsMute);

        //设置钻石数
        diamondFire.text = GlobalData.diamond[GlobalData.DIAMOND_FIRE].ToString();
        diamondWater.text = GlobalData.diamond[GlobalData.DIAMOND_WATER].ToString();
        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InPause);
        var mapName = string.Format(LangUtil.GetText("NowLevel"), GlobalData.nowLevel);
        Title.text = mapName;

        // Pauses the countdown; BackBtnClick is the path here that turns it back on.
        MineGameControl.Instance.StartCountDown = false;
    }


    public void BackBtnClick(GameObject a)
    {
        MineGameControl.Instance.StartCountDown = true;
        UIManager.Instance.CloseView("UIPause");
    }

    public void RestartGame(GameObject a)
    {
        MineGameControl.Instance.BtnClickAnim(restartBtn, () =>
        {
            if (MineGameControl.Instance.Showing)
                return;

            // When CurrentGameIndex is 1, restarting is free; otherwise it costs 3 power.
            if (GlobalData.CurrentGameIndex != 1)
            {
                if (GlobalData.RemainPower >= 3)
                {
                    // A level that is not yet passed and was failed at least DefeatCount times is
                    // routed to the pledge-star panel instead of a paid reload.
                    if (!GlobalData.PassLevelId.Contains(GlobalData.nowLevel) &&
                        GlobalData.DefeatedCountDic.ContainsKey(GlobalData.nowLevel) &&
                        GlobalData.DefeatedCountDic[GlobalData.nowLevel] >= GlobalData.DefeatCount)
                    {
                        UIManager.Instance.OpenView("PledgeStarPanel");
                        UIManager.Instance.CloseView("UIPause");
                    }
                    else
                    {
                        // Shows the reduced power at once, and Showing blocks repeat taps until
                        // the reload callback clears it.
                        MineGameControl.Instance.ToolsPower.text = (GlobalData.RemainPower - 3).ToString();
                        MineGameControl.Instance.Showing = true;
                        MineGameControl.Instance.PowerAnim(MineGameControl.Instance.PowerImg.gameObject, restartBtn.transform.position, -3, () =>
                        {
                            InitGame.Instance.LoadLevel(GlobalData.nowLevel);
                            UIManager.Instance.CloseView("UIPause");
                            MineGameControl.Instance.Showing = false;
                        });
                    }
                }
                else
                {
                    var obj = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
                    obj.ShowPanel(UIBuyPanel.BuyType.Power);
                }
            }
            else
            {
                // The free restart closes the panel before loading, the reverse of the paid path.
                UIManager.Instance.CloseView("UIPause");
                InitGame.Instance.LoadLevel(GlobalData.nowLevel);
            }
        });
    }

    void MusicControl(bool isMute)
    {
        // Uses the reverse mapping of MusicTextControl, because isMute is read before
        // SelectLevelView.Instance.MusicControl is called.
        if (!isMute)
            MusicBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("OpenMusic");
        else
            MusicBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("CloseMusic");

        SelectLevelView.Instance.MusicControl();
    }

    void MusicTextControl(bool isMute)
    {
        // Muted shows "OpenMusic", unmuted shows "CloseMusic".
        if (isMute)
            MusicBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("OpenMusic");
        else
            MusicBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("CloseMusic");
    }

    public void MainBtnClick(GameObject a)
    {
        MineGameControl.Instance.BtnClickAnim(mainBtn, () =>
        {
            UIManager.Instance.CloseView("UIPause");
            UIManager.Instance.CloseView("UIControl");
            // Destroys the guide view rather than just closing it, so it is not kept when
            // returning to level select.
            UIManager.Instance.DestroyView("Guide");

            UIManager.Instance.OpenView("UISelectLevel");
        });
    }

    public override void Close()
    {
        base.Close();
        GO.SetActive(false);
    }
}
