/*
 * Builds the death screen. InitUI localises the labels and wires the buttons once, and each Show
 * stops the level countdown and chooses between a revive offer and the normal game-over panel. The
 * revive offer appears only when a rewarded ad is loaded and the level's DoorControl.ReviveTimes
 * is below GlobalData.ReviveTimes; watching the ad restores the inactive player at its last
 * position. Otherwise, or on cancel, a full-screen or interstitial ad may play and ShowGold awards
 * gold by stars earned. The normal panel offers a retry, which animates a power change of -3
 * outside level 1, or a return to level selection.
 */
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;

internal class UIDeadView : ViewBase
{
    /// <summary>
    /// Assigned in InitUI to the view most recently initialised.
    /// </summary>
    public static UIDeadView Instance;

    GameObject moreBtn;

    GameObject mainBtn;

    Text titleText;

    GameObject GoldTrans;

    Text IceDiamond;

    Text FireDiamond;

    Text GoldCount;

    public GameObject WatchADPanel;
    public GameObject NormalPanel;

    public Button WatchADBtn;
    public Button CancelBtn;

    Text _title;
    Text _content;

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);

        Instance = this;

        NormalPanel = FindGO("NormalPanel");
        WatchADPanel = FindGO("ADPanel");

        WatchADBtn = WatchADPanel.transform.Find("ButtonWatchAD").GetComponent<Button>();
        CancelBtn = WatchADPanel.transform.Find("ButtonCancel").GetComponent<Button>();

        CancelBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Cancle");

        _title = WatchADPanel.transform.Find("Title").GetComponent<Text>();
        _title.text = LangUtil.GetText("YouDie");
        _content = _title.transform.Find("Content").GetComponent<Text>();
        _content.text = LangUtil.GetText("HaveOneChance");

        moreBtn = FindGO("NormalPanel/ButtonOneMore");
        mainBtn = FindGO("NormalPanel/ButtonMainMenu");

        GoldTrans = FindGO("NormalPanel/Gold");

        IceDiamond = GoldTrans.transform.Find("DiamondNormal/ImageW/WaterText").GetComponent<Text>();
        FireDiamond = GoldTrans.transform.Find("DiamondNormal/ImageF/FireText").GetComponent<Text>();

        GoldCount = GoldTrans.transform.Find("Bg/AddGold/Count").GetComponent<Text>();

        titleText = FindGO("NormalPanel/FireText").GetComponent<Text>();

        moreBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("OneMore");
        mainBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("MainMenu");

        titleText.text = LangUtil.GetText("GameOver");

        // The normal panel buttons use EventTriggerListener clicks, while the ad panel buttons use
        // Button.onClick listeners.
        EventTriggerListener.Get(moreBtn).onClick = moreBtnClick;
        EventTriggerListener.Get(mainBtn).onClick = MainBtnClick;

        WatchADBtn.onClick.AddListener(WatchAd);
        // Cancel counts as declining the revive: a fallback ad may play, then gold is awarded and
        // the normal panel appears.
        CancelBtn.onClick.AddListener(() => {
            PlayDeadAD();
            CloseAdPanel();
        });

    }

    public override void Show()
    {
        base.Show();
        GO.SetActive(true);

        HaveAD();

        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InDead);

        // Stops the level countdown; a revive through WatchAd turns it back on.
        MineGameControl.Instance.StartCountDown = false;
    
    }

    void WhoDead()
    {
        Image BG = WatchADPanel.transform.Find("BG").GetComponent<Image>();
        Image PbBg = WatchADPanel.transform.Find("PbBg").GetComponent<Image>();
        Image PhImg = PbBg.transform.Find("PbImg").GetComponent<Image>();

        Image PlayerBg = WatchADPanel.transform.Find("PlayerBg").GetComponent<Image>();

        // An inactive player object is taken to be the dead one; if the fire player is active, the
        // water portrait is used.
        if(!InitGame.Instance.FireJb.gameObject.activeSelf)//说明fire 死亡
        {
            PlayerBg.sprite = ResManager.Instance.LoadSprite("FireDead");
        }
        else
        {
            PlayerBg.sprite = ResManager.Instance.LoadSprite("WaterDead");
        }

        // Resizes the portrait to the native size of the newly assigned sprite.
        PlayerBg.SetNativeSize();

       
    }

    private void HaveAD()
    {
        // Both conditions are checked on each Show, so having no rewarded ad loaded or having no
        // revives left sends the player straight to the normal panel.
        bool AdReady = PGSdk.IsAdLoaded(PGSdkAdsType.REWARD);
        int ReviveTimes = InitGame.Instance.LevelObj.GetComponent<DoorControl>().ReviveTimes;

        if(AdReady && ReviveTimes < GlobalData.ReviveTimes)
        {
            
            WhoDead();
            WatchADPanel.SetActive(true);
            // Cancel is hidden and the watch button is centred horizontally, leaving it as the
            // only choice while UIDeadControl's countdown runs.
            CancelBtn.gameObject.SetActive(false);
            NormalPanel.SetActive(false);
            WatchADBtn.transform.localPosition = new Vector3(0f, WatchADBtn.transform.localPosition.y);

            UIDeadControl.Instance.StartCountDown();
            //开始复活倒计时计时
        }
        else
        {
            // The fallback ad plays only when revives are used up; a missing rewarded ad alone
            // skips it.
            if(ReviveTimes >= GlobalData.ReviveTimes)
            {
                PlayDeadAD();
            }
            CloseAdPanel();
            WatchADPanel.SetActive(false);
            NormalPanel.SetActive(true);
            
        }

    }

    void PlayDeadAD()
    {
        // When GlobalData.PayForNoAD is set, no ad plays here.
        if (!GlobalData.PayForNoAD)
        {
            //第一关第一次死亡不播放广告
            if (GlobalData.nowLevel == 1 && StorageUtil.GetInt("IsFirstDead") == 0)
            {
                StorageUtil.SetInt("IsFirstDead", 1);
                return;
            }

            PGSdkAdsType FullVideo = PGSdkAdsType.FULL_VIDEO;
            PGSdkAdsType Interstital = PGSdkAdsType.INTERSTITIAL;

            // Full video is preferred over interstitial, and if neither is loaded no ad plays;
            // both callbacks are empty, so nothing waits on the ad.
            if (PGSdk.IsAdLoaded(PGSdkAdsType.FULL_VIDEO))
            {
                MineGameControl.Instance.AfterWatchAd(FullVideo, () => {

                });
            }
            else if (PGSdk.IsAdLoaded(PGSdkAdsType.INTERSTITIAL))
            {
                MineGameControl.Instance.AfterWatchAd(Interstital, () => {

                });
            }
        }
    }

    private void ShowGold()
    {
        IceDiamond.text = GlobalData.diamond[GlobalData.DIAMOND_WATER].ToString();

        FireDiamond.text = GlobalData.diamond[GlobalData.DIAMOND_FIRE].ToString();

        int star = GlobalData.LevelStar;

        int totalGold = 0;

        // Gold by stars: 3 stars give 4, 2 stars give 1, and any other count gives 0.
        if (star == 3)
        {
            totalGold = 4;
        }
        else if (star == 2)
        {
            totalGold = 1;
        }

        GoldCount.text = totalGold.ToString();

        // The awarded amount goes to ChangeGold, and the tools gold display is refreshed
        // afterwards.
        MineGameControl.Instance.ChangeGold(totalGold);

        MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);

    }



    public void moreBtnClick(GameObject go)
    {
        
        // Showing blocks repeat taps while the power animation runs: it is set true before
        // PowerAnim and cleared in its callback.
        if (!MineGameControl.Instance.Showing)
        {
            // With fewer than 3 power, the retry opens the power shop instead, unless
            // CurrentGameIndex is 1.
            if (GlobalData.RemainPower < 3 && GlobalData.CurrentGameIndex != 1)
            {

                UIBuyPanel buyPanel = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;

                buyPanel.ShowPanel(UIBuyPanel.BuyType.Power);

            }
            else
            {
                // Level 1 reloads at once, with no power animation.
                if (GlobalData.nowLevel == 1)
                {
                    InitGame.Instance.LoadLevel(GlobalData.nowLevel);
                    UIManager.Instance.CloseView("UIDead");
                    MineGameControl.Instance.Showing = false;
                }
                else
                {
                    
                    // The label shows the reduced value before the animation starts (for example,
                    // 10 power shows 7), while PowerAnim runs with -3 from the retry button's
                    // position.
                    MineGameControl.Instance.ToolsPower.text = (GlobalData.RemainPower - 3).ToString();
                    MineGameControl.Instance.Showing = true;
                    MineGameControl.Instance.PowerAnim(
                        MineGameControl.Instance.PowerImg.gameObject,
                        moreBtn.transform.position,
                        -3, () => {
                            // Reloading the level and closing this view wait for the animation's
                            // completion callback.
                            InitGame.Instance.LoadLevel(GlobalData.nowLevel);
                            UIManager.Instance.CloseView("UIDead");
                            MineGameControl.Instance.Showing = false;
                        });


                }

            }
        }
    }

    public void MainBtnClick(GameObject go)
    {
        // Closes both this view and the control overlay before opening level selection.
        UIManager.Instance.CloseView("UIDead");
        UIManager.Instance.CloseView("UIControl");
        UIManager.Instance.OpenView("UISelectLevel");
    }

    void WatchAd()
    {
        PGSdkAdsType RewardVideo = PGSdkAdsType.REWARD;

        PGSdkAdsType Interstital = PGSdkAdsType.INTERSTITIAL;

        // The rewarded video is tried first and the interstitial second; the two completion
        // callbacks are identical.
        if (PGSdk.IsAdLoaded(RewardVideo))
        {
            MineGameControl.Instance.AfterWatchAd(RewardVideo, () => {
                // Counting the revive here makes HaveAD stop offering revives once
                // GlobalData.ReviveTimes is reached.
                InitGame.Instance.LevelObj.GetComponent<DoorControl>().ReviveTimes++;
                MineGameControl.Instance.StartCountDown = true;
                UIManager.Instance.CloseView("UIDead");

                // Each inactive player is moved back to its PlayerLastPos and reactivated, and
                // PlayDj1 is called on the other player; both players are checked in turn.
                PlayerController Player = InitGame.Instance.FireJb;
                if(!Player.gameObject.activeSelf)
                {
                    Player.transform.position = Player.PlayerLastPos;
                    Player.gameObject.SetActive(true);
                    InitGame.Instance.IceJb.PlayDj1();
                }
                Player = InitGame.Instance.IceJb;
                if (!Player.gameObject.activeSelf)
                {
                    Player.transform.position = Player.PlayerLastPos;
                    Player.gameObject.SetActive(true);
                    InitGame.Instance.FireJb.PlayDj1();
                }
            });
        }
        else if (PGSdk.IsAdLoaded(Interstital))
        {
            MineGameControl.Instance.AfterWatchAd(Interstital, () => {
                InitGame.Instance.LevelObj.GetComponent<DoorControl>().ReviveTimes++;
                MineGameControl.Instance.StartCountDown = true;
                UIManager.Instance.CloseView("UIDead");
                PlayerController Player = InitGame.Instance.FireJb;
                if (!Player.gameObject.activeSelf)
                {
                    Player.transform.position = Player.PlayerLastPos;
                    Player.gameObject.SetActive(true);
                    InitGame.Instance.IceJb.PlayDj1();
                }
                Player = InitGame.Instance.IceJb;
                if (!Player.gameObject.activeSelf)
                {
                    Player.transform.position = Player.PlayerLastPos;
                    Player.gameObject.SetActive(true);
                    InitGame.Instance.FireJb.PlayDj1();
                }
            });
        }
    }
    /// <summary>
    /// Switches to the normal panel after filling in the diamond and gold values.
    /// </summary>
    void CloseAdPanel()
    {
        ShowGold();
        WatchADPanel.SetActive(false);
        NormalPanel.SetActive(true);

    }

    public override void Close()
    {
        base.Close();
        GO.SetActive(false);

        AudioManager.Instance.PlayMusic(string.Empty);
    }
}
