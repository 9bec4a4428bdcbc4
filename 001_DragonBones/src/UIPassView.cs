/*
 * Runs the level-complete panel: InitUI looks up the widgets once, sets localized labels and wires
 * the buttons, and Show replays the entry animation each time the panel opens. Show credits the
 * level's gold right away, fills in the reward labels, then pops the panel in and only after that
 * tween ends rolls the fire and water diamond counters and reveals the earned stars one by one.
 * The continue button spends 3 power to load the next level, opens the buy panel when power is
 * short, or opens the unlock panel at the highest unlocked level. The video-ad button grants extra
 * gold on top of the gold already paid in Show.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;

internal class UIPassView : ViewBase
{
    public static UIPassView Instance;
    /// <summary>
    /// Filled in InitUI from ImageStar1 to ImageStar3; Show and its delayed callbacks index it 0 to
    /// 2.
    /// </summary>
    private GameObject[] stars = new GameObject[3];
    private GameObject bgPanel;
    /// <summary>
    /// FirePos and IcePos are the resting positions of the visible counter texts; InitTextPos
    /// restores them before every roll.
    /// </summary>
    private Vector3 FirePos;
    private Vector3 IcePos;
    /// <summary>
    /// Y position where RotateNum parks the hidden digit that will rotate in next.
    /// </summary>
    private Vector3 InitPos;
    /// <summary>
    /// Distance each digit moves up per roll step, half the height of the second fire text.
    /// </summary>
    private float Size;

    private GameObject nextBtn; //下一关按钮
    private GameObject BackMainBtn;
    private GameObject ShareBtn;
    private GameObject diamondNormal;
    private GameObject diamondAll;

    private Text diamondWaterText; //水钻石计数器
    private Text waterTwoText;
    private Text diamondFireText; //火钻石计数器
    private Text fireTwoText;
    private Text diamondAllText; //获取钻石数
    private Text titleText;
    private GameObject PowerParent;
    private Image PowerImg;
    private Text AddPower;
    private Text AddGold;
    private Text AddStar;
    private GameObject AddPanel;
    private GameObject PowerObj;
    public Button WatchADBtn;

    /// <summary>
    /// 更换位置
    /// </summary>
    public Vector3 NumPos;

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        Instance = this;
        bgPanel = FindGO("PassPanel");
        WatchADBtn = bgPanel.transform.Find("WatchADBtn").GetComponent<Button>();
        WatchADBtn.onClick.AddListener(() =>
        {
            MineGameControl.Instance.BtnClickAnim(WatchADBtn.gameObject, GetMoreGold);
        });
        WatchADBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("TrebleGold");
        nextBtn = FindGO("PassPanel/ButtonBack");
        BackMainBtn = FindGO("PassPanel/BackMain");
        ShareBtn = FindGO("PassPanel/ShareBtn");
        PowerObj = FindGO("Power");
        PowerImg = PowerObj.transform.Find("Bg/Power").GetComponent<Image>();
        ShareBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("ShareBtn");
        ShareBtn.GetComponent<Button>().onClick.AddListener(ShareClick);
        AddPanel = FindGO("PassPanel/Star/Bg");
        AddPower = AddPanel.transform.Find("Power/Text").GetComponent<Text>();
        AddGold = AddPanel.transform.Find("Gold/Text").GetComponent<Text>();
        AddStar = AddPanel.transform.Find("Star/Text").GetComponent<Text>();

        //返回首页的按钮
        BackMainBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            MineGameControl.Instance.BtnClickAnim(BackMainBtn, BackToSelect);
        });

        InitPos = bgPanel.transform.Find("DiamondNormal/InitPos").transform.localPosition;


        for (int i = 0; i < 3; i++)
        {
            var star = FindGO("PassPanel/ImageStar" + (i + 1));
            stars[i] = star;
        }

        diamondAll = FindGO("PassPanel/DiamondAll");
        diamondNormal = FindGO("PassPanel/DiamondNormal");
        diamondFireText = FindGO("PassPanel/DiamondNormal/ImageF/FireText").GetComponent<Text>();
        diamondWaterText = FindGO("PassPanel/DiamondNormal/ImageW/WaterText").GetComponent<Text>();
        // RotateNum snaps both the fire and the water texts to this one position after every step.
        NumPos = diamondFireText.transform.localPosition;
        FirePos = diamondFireText.transform.localPosition;
        IcePos = diamondWaterText.transform.localPosition;
        waterTwoText = bgPanel.transform.Find("DiamondNormal/ImageW/WatertwoText").GetComponent<Text>();
        fireTwoText = bgPanel.transform.Find("DiamondNormal/ImageF/FiretwoText").GetComponent<Text>();
        // Example: a second text 60 units tall gives a 30-unit rise per step.
        Size = fireTwoText.GetComponent<RectTransform>().sizeDelta.y * 0.5f;
        diamondAllText = FindGO("PassPanel/DiamondAll/AllText").GetComponent<Text>();
        titleText = FindGO("PassPanel/PassText").GetComponent<Text>();
        titleText.text = LangUtil.GetText("PassLevel");
        nextBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Continue");
        EventTriggerListener.Get(nextBtn).onClick = NextBtnClick;
    }


    public override void Show()
    {
        base.Show();

        // Stops the level timer so it does not run while the results show.
        MineGameControl.Instance.StopRemarkTime();
        GO.SetActive(true);
        ShowADBtn();
        MineGameControl.Instance.StartCountDown = false;
        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InPass);
        bgPanel.transform.localScale = Vector3.zero;
        // Kept so the counter and star animations can start only once the panel has finished
        // scaling in.
        var tween1 = bgPanel.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);


        PowerObj.transform.localScale = Vector3.zero;
        PowerObjAnim();

        //全部初始化为0
        diamondFireText.text = "0";
        diamondWaterText.text = "0";
        diamondAllText.text = "0";
        // Called on every Show, so the level's gold is credited to the player each time the panel
        // opens.
        ShowContent();
        // Must run before any roll, since RotateNum moves and rotates these texts and leaves them
        // displaced.
        InitTextPos();
        for (var i = 0; i < 3; i++)
            stars[i].SetActive(false);
        // Counters and stars are animated only for levels above 0; otherwise they stay at "0" and
        // hidden.
        if (GlobalData.nowLevel > 0)
            tween1.OnComplete(() =>
            {
                RotateNum(diamondFireText.gameObject, fireTwoText.gameObject, GlobalData.diamond[GlobalData.DIAMOND_FIRE]);
                RotateNum(diamondWaterText.gameObject, waterTwoText.gameObject, GlobalData.diamond[GlobalData.DIAMOND_WATER]);

                for (var i = 0; i < 3; i++)
                {
                    // Copies the loop variable so each delayed callback lights its own star.
                    var index = i;
                    DelayEventManager.Instance.DoSomeThing(index * 0.3f, () =>
                    {
                        // Stars appear 0.3 s apart; with GlobalData.star = 2, stars 0 and 1 turn
                        // on and star 2 stays hidden, each shrinking from scale 3 to 1.
                        stars[index].SetActive(GlobalData.star > index);
                        stars[index].transform.localScale = new Vector3(3, 3);
                        stars[index].transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InOutQuad);
                    });
                }
            });
    }

    private void ShowADBtn()
    {
        // The ad button is offered only when a video ad is already loaded.
        if (PGSdk.IsAdLoaded(PGSdkAdsType.Video))
            WatchADBtn.gameObject.SetActive(true);
        else
            WatchADBtn.gameObject.SetActive(false);
    }

    private void GetMoreGold()
    {
        MineGameControl.Instance.AfterWatchAd(PGSdkAdsType.Video, () =>
        {
            MineGameControl.Instance.OtherAnim(
                "GoldImg"
                , WatchADBtn.gameObject
                , AddGold.transform.position,
                () =>
                {
                    Debug.Log("显示通关界面：" + "GetGold" + GlobalData.GetGold + ",WatchADGold" + GlobalData.WatchADGold);
                    // Example: GetGold 10 and WatchADGold 2 give count 20, which is added to the
                    // gold, and the label then reads 30, since the base 10 was paid in
                    // ShowContent.
                    var count = GlobalData.GetGold * GlobalData.WatchADGold;
                    Debug.Log("显示通关界面：" + "count" + count);
                    MineGameControl.Instance.ChangeGold(count);
                    AddGold.text = (count + GlobalData.GetGold).ToString();
                });
            // Hides the button as soon as the ad callback runs, so the bonus can be claimed only
            // once per Show.
            WatchADBtn.gameObject.SetActive(false);
        });
    }

    private void ShowContent()
    {
        var power = GlobalData.PassPower;
        // Negative pass power is shown as 0.
        if (power < 0) power = 0;
        // On level 1 the power label keeps whatever text it already had.
        if (GlobalData.nowLevel != 1)
            AddPower.text = power.ToString();
        AddGold.text = GlobalData.GetGold.ToString();

        Debug.Log("显示通关界面：" + GlobalData.GetGold);

        MineGameControl.Instance.ChangeGold(GlobalData.GetGold);
        if (GlobalData.ReturnStar)
        {
            AddStar.transform.parent.gameObject.SetActive(true);
            // Requires PledgeStarCountDic to hold an entry for the current level whenever
            // ReturnStar is set.
            AddStar.text = GlobalData.PledgeStarCountDic[GlobalData.nowLevel].ToString();
        }
        else
        {
            AddStar.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rolls a counter from 0 up to count by flipping between two texts: each step moves both up by
    /// Size while one turns edge-on (90° on X) and the other turns face-on, then the edge-on text
    /// is parked at InitPos.y with the next number. Trace for count 3: step 0 shows "1" on two and
    /// prepares "2" on one, step 1 shows "2" and prepares "3" on two, step 2 shows "3" and prepares
    /// "4" on the now hidden text. onePos and twoPos swap after each step, so the two texts
    /// alternate roles.
    /// </summary>
    public void RotateNum(GameObject one, GameObject two, int count)
    {
        var onePos = 90f;
        var twoPos = 0f;
        var fTime = 0.5f;
        // The whole roll lasts about 0.5 s whatever the count; with count 0 the loop schedules
        // nothing and the text stays "0".
        var time = fTime / count;
        var index = 0f;
        for (var i = 0; i < count; i++)
        {
            var index1 = i;
            // Steps are spaced 0.03 s more than a tween's length, so each step's OnComplete
            // normally finishes before the next step begins.
            DelayEventManager.Instance.DoSomeThing(index1 * (time + 0.03f), () =>
            {
                // The first step only has to set "1" on the second text, which InitTextPos already
                // turned edge-on.
                if (index1 == 0)
                {
                    two.GetComponent<Text>().text = "1";
                    // index is one float shared by every step's callbacks; it is raised here and
                    // again in each OnComplete to produce the next number.
                    index += 1;
                }

                // Forces any unfinished tweens to their end before the next ones start, so
                // positions never stack.
                one.transform.DOComplete();
                two.transform.DOComplete();
                one.transform.DOLocalMove(new Vector3(one.transform.localPosition.x, one.transform.localPosition.y + Size), time).SetEase(Ease.InOutQuad);
                one.transform.DORotate(new Vector3(onePos, 0, 0), time).SetEase(Ease.Linear);
                two.transform.DOLocalMove(new Vector3(two.transform.localPosition.x, two.transform.localPosition.y + Size), time).SetEase(Ease.InOutQuad);

                var tween = two.transform.DORotate(new Vector3(twoPos, 0, 0), time).SetEase(Ease.Linear);
                tween.OnComplete(() =>
                {
                    one.transform.DOComplete();
                    two.transform.DOComplete();
                    one.transform.localPosition = NumPos;
                    two.transform.localPosition = NumPos;

                    index += 1;
                    // Whichever text was turned to 90 is now hidden, so it moves back down and
                    // receives the next number.
                    if (onePos >= 90f)
                    {
                        onePos = 0;
                        twoPos = 90;
                        one.transform.localPosition = new Vector3(one.transform.localPosition.x, InitPos.y);
                        one.GetComponent<Text>().text = index.ToString();

                    }
                    else if (twoPos >= 90f)
                    {
                        twoPos = 0;
                        onePos = 90;
                        two.transform.localPosition = new Vector3(two.transform.localPosition.x, InitPos.y);
                        two.GetComponent<Text>().text = index.ToString();

                    }
                });
            });
        }
    }

    private void InitTextPos()
    {
        diamondFireText.transform.localPosition = FirePos;
        diamondWaterText.transform.localPosition = IcePos;
        diamondFireText.transform.localRotation = Quaternion.Euler(0, 0, 0);
        diamondWaterText.transform.localRotation = Quaternion.Euler(0, 0, 0);

        // The second texts start at the parking height and edge-on, so they are invisible until
        // the first roll step.
        fireTwoText.transform.localPosition = new Vector3(fireTwoText.transform.localPosition.x, InitPos.y);
        waterTwoText.transform.localPosition = new Vector3(waterTwoText.transform.localPosition.x, InitPos.y);
        fireTwoText.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        waterTwoText.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
    }


    public void NextBtnClick(GameObject a)
    {
        // On the final level, continue skips the power cost and acts like going back to level
        // select.
        if (InitGame.Instance.InLastLevel || GlobalData.nowLevel == GlobalData.ALL_LEVEL)
        {
            InLastLevel();
            ShowPassLevelPanel();
            return;
        }

        MineGameControl.Instance.BtnClickAnim(nextBtn, () =>
        {
            // Showing guards against a second tap starting another purchase or level load during
            // the animation.
            if (MineGameControl.Instance.Showing)
                return;
            MineGameControl.Instance.Showing = true;
            if (GlobalData.RemainPower < 3)
            {
                var obj = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
                obj.ShowPanel(UIBuyPanel.BuyType.Power);
            }
            else
            {
                if (GlobalData.nowLevel < GlobalData.maxLevel)
                {
                    // The label drops by 3 at once, before the power animation ends and
                    // ToNextLevel runs.
                    MineGameControl.Instance.ToolsPower.text = (GlobalData.RemainPower - 3).ToString();
                    MineGameControl.Instance.PowerAnim(MineGameControl.Instance.PowerImg.gameObject,
                        nextBtn.transform.position, -3, ToNextLevel);
                }
                else
                {
                    MineGameControl.Instance.Showing = false;
                    MineGameControl.Instance.ClickLevel = false;
                    // Reached when the current level is the highest unlocked one, so the next
                    // level has to be unlocked first.
                    MineGameControl.Instance.OpenUnlockPanel(GlobalData.maxLevel + 1);
                }
            }
        });
    }

    public void ToNextLevel()
    {
        MineGameControl.Instance.Showing = false;
        UIManager.Instance.CloseView("UIPass");
        // The panel closes first, then the level counter is increased, and the new level is
        // loaded.
        GlobalData.nowLevel++;
        InitGame.Instance.LoadLevel(GlobalData.nowLevel);
    }

    private void BackToSelect()
    {
        UIManager.Instance.CloseView("UIPass");
        UIManager.Instance.CloseView("UIControl");

        UIManager.Instance.OpenView("UISelectLevel");
        ShowPassLevelPanel();
    }

    private void ShowPassLevelPanel()
    {
        // The all-levels panel opens once ever: only on the last level and only while the
        // "PassAllLevel" count is still 0, which is then set to 1.
        if (GlobalData.nowLevel != GlobalData.ALL_LEVEL ||
            MineGameControl.Instance.GetCount("PassAllLevel") > 0) return;
        MineGameControl.Instance.SetCount("PassAllLevel", 1);
        UIManager.Instance.OpenView("PassAllLevelPanel");
    }

    public void InLastLevel()
    {
        // Clears the flag before leaving, so later passes go through the normal continue path.
        InitGame.Instance.InLastLevel = false;
        BackToSelect();
    }

    public void InitButton()
    {
        BackMainBtn.SetActive(false);
        nextBtn.SetActive(true);
    }

    //分享
    private void ShareClick()
    {
        var str = string.Format(LangUtil.GetText("NowLevel"), GlobalData.nowLevel);
        MineGameControl.Instance.UtilShowShareImg(str, null, ShareTextType.None
            , GlobalData.diamond[GlobalData.DIAMOND_WATER], GlobalData.diamond[GlobalData.DIAMOND_FIRE], false);
    }


    void PowerObjAnim()
    {
        MineGameControl.Instance.ToNormalSize(PowerObj, Vector3.one, 0.3f);
    }

    public override void Close()
    {
        base.Close();
        GO.SetActive(false);
    }
}
