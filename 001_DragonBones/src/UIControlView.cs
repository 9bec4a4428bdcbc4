/*
 * Drives the in-level control overlay. InitUI looks up the movement, role-switch and pause buttons
 * plus the diamond and star display once, and routes pointer enter and exit events to InitGame
 * movement calls and MineGameControl button animations. Switching roles toggles GlobalData.curMode
 * between its two values, asks InitGame to swap players, then redraws the switch button.
 * ChangeDiamondCount keeps the running tally: it writes both counts, advances the progress bar and
 * lights stars while incrementing GlobalData.LevelStar. The parameterless InitUI resets that
 * display for a new attempt.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using ZJFramework;
using System.Text;

internal class UIControlView : ViewBase
{

    /// <summary>
    /// Set in InitUI so other scripts can reach this view; it holds the most recently initialised
    /// instance.
    /// </summary>
    public static UIControlView Instance;

    public Button upBtn;//上
    public Button leftBtn;//左
    public Button rightBtn;//右
    public Button stateBtn;//切换角色
    public Button stopBtn;

    private Image StopBtnImg;

    private Button LeftPassBtn;//左触发按钮
    private Button RightPassBtn;

    private GameObject waterState;//水的状态
    private GameObject fireState;//火球状态

    private GameObject ButtonWater;
    private GameObject ButtonFire;

    private Text IceDiamondCount;
    private Text FireDiamondCount;

    public Text CountDown;
    private Image DiamondLine;

    private GameObject StarParent;

    public GameObject UpImg;
    public GameObject LeftImg;
    public GameObject RightImg;

    public bool UpPlayer = false;//上下文件中EnterUp触发上按钮的动作
    /// <summary>
    /// Star images in the order of StarParent's children; ChangeDiamondCount indexes them 0 to 2
    /// against the level's three diamond thresholds.
    /// </summary>
    public List<Image> Starts = new List<Image>();

	public override void InitUI(GameObject go)
    {
        Instance = this;
        base.InitUI(go);

        upBtn = FindGO("ButtonUp").GetComponent<Button>();
        UpImg = upBtn.transform.Find("Image").gameObject;
        leftBtn = FindGO("ButtonLeft").GetComponent<Button>();

        //触发动作相关操作
        LeftImg = leftBtn.transform.Find("Image").gameObject;

        rightBtn = FindGO("ButtonRight").GetComponent<Button>();

        RightImg = rightBtn.transform.Find("Image").gameObject;

        stateBtn = FindGO("ButtonState").GetComponent<Button>();

        waterState = FindGO("ButtonState/WaterState");//水切换的状态

        fireState = FindGO("ButtonState/FireState");//火切换的状态

        ButtonFire = FindGO("ButtonState/ButtonFire");

        ButtonWater = FindGO("ButtonState/ButtonWater");

        DiamondLine = FindGO("StarCount/StarBg/Line").GetComponent<Image>();//钻石个数的进度条


        stopBtn = FindGO("ButtonStop").GetComponent<Button>();
        StopBtnImg = stopBtn.transform.Find("Bg").GetComponent<Image>();

        StarParent = FindGO("StarCount/Star");//相应关卡通关的星星个数

        CountDown = FindGO("LimitTime/Time").GetComponent<Text>();

        // Every child of the star container is collected, so the list order follows the hierarchy
        // order.
        for (int i = 0; i < StarParent.transform.childCount; i++)
        {
            Starts.Add(StarParent.transform.GetChild(i).gameObject.GetComponent<Image>());
        }

        IceDiamondCount = FindGO("StarCount/Diamond/IceDiamond/Text").GetComponent<Text>();

        FireDiamondCount = FindGO("StarCount/Diamond/FireDiamond/Text").GetComponent<Text>();

        // Input handlers are attached only when the stored NEW_HAND_FINISH value is above zero;
        // otherwise this view wires no button events.
        int newNum = StorageUtil.GetInt(GlobalData.NEW_HAND_FINISH);

        if(newNum  > 0)
        {
            AddListener();
        }
        // Brings the switch button and the player rigidbody in line with whatever curMode already
        // holds.
        SwitchState();
    }

    public override void Show()
    {
        base.Show();
        GO.SetActive(true);

        // Each show re-applies the mode, restarts the level countdown and repaints the timer text.
        SwitchState();
        MineGameControl.Instance.StartCountDown = true;
        UIUtil.SetColor(CountDown, 176f, 83f, 83f);
        int newNum = StorageUtil.GetInt(GlobalData.NEW_HAND_FINISH);

        // The stop button is hidden while NEW_HAND_FINISH reads zero, the same condition under
        // which InitUI skips the listeners.
        if (newNum == 0)
        {
            stopBtn.gameObject.SetActive(false);
        }
        else
        {
            stopBtn.gameObject.SetActive(true);
        }

    }

    public void AddListener()
    {
        EventTriggerListener.Get(stopBtn.gameObject).onClick = StopBtnClick;

        // Movement buttons use enter and exit rather than click, so an action starts when the
        // pointer enters and stops when it leaves.
        EventTriggerListener.Get(upBtn.gameObject).onEnter = UpBtnClick;
        EventTriggerListener.Get(upBtn.gameObject).onExit = UpBtnExit;
        EventTriggerListener.Get(stateBtn.gameObject).onClick = StateBtnClick;

        EventTriggerListener.Get(leftBtn.gameObject).onEnter = LeftBtnDown;
        EventTriggerListener.Get(leftBtn.gameObject).onExit = LeftBtnUp;

        EventTriggerListener.Get(rightBtn.gameObject).onEnter = RightBtnDown;
        EventTriggerListener.Get(rightBtn.gameObject).onExit = RightBtnUp;


    }

    public void StopBtnClick(GameObject go)
    {
        // The pause view opens only in the animation callback, after BtnClickAnim runs on the stop
        // button's background.
        MineGameControl.Instance.BtnClickAnim(StopBtnImg.gameObject, () => {
            UIManager.Instance.OpenView("UIPause");
        }, 0.1f);
    }

    //给上按钮 添加监听事件
    public void UpBtnClick(GameObject go)
    {
        UpPlayer = true;

        MineGameControl.Instance.BtnDown(UpImg);

    }

    public void UpBtnExit(GameObject go)
    {
        UpPlayer = false;
        MineGameControl.Instance.BtnExit(UpImg);

    }
    private void StateBtnClick(GameObject go)
    {

        // Alternates between 1 and 2: mode 1 gives (1 % 2) + 1 = 2, and mode 2 gives 0 + 1 = 1.
        GlobalData.curMode = (GlobalData.curMode % 2) + 1;

        InitGame.Instance.SwitchPlayer();

        // SwitchState runs after curMode changes, so it redraws the button for the new mode.
        SwitchState();
    }

    /// <summary>
    /// Public entry for switching roles from other code; it takes the same path as tapping the
    /// switch button.
    /// </summary>
    public void ChangeState()
    {
        StateBtnClick(GO);
    }

    //切换切换角色按钮图案
    private void SwitchState()
    {

        // Exactly one of the two state icons is shown when curMode equals one of the two mode
        // constants.
        fireState.SetActive(GlobalData.curMode == GlobalData.MODE_FIRE);

        waterState.SetActive(GlobalData.curMode == GlobalData.MODE_WATER);

        StateBtnChange();
    }

    private void StateBtnChange()
    {
        // The player's rigidbody is set up for the new mode and GlobalData.InPlatform is cleared
        // before the button visuals change.
        MineGameControl.Instance.InitPersonRigibody(GlobalData.curMode);

        GlobalData.InPlatform = false;

        switch (GlobalData.curMode)
        {
            // In fire mode the water button is the one shown and passed to BtnSmaller; water mode
            // mirrors this with the fire button.
            case GlobalData.MODE_FIRE:
                ButtonFire.SetActive(false);
                ButtonWater.SetActive(true);
                MineGameControl.Instance.BtnClickAnim(fireState, () => {

                }, 0.1f);

                MineGameControl.Instance.BtnSmaller(ButtonWater);

                break;
            case GlobalData.MODE_WATER:
                ButtonFire.SetActive(true);
                ButtonWater.SetActive(false);

                MineGameControl.Instance.BtnClickAnim(waterState, () => {

                }, .1f);

                MineGameControl.Instance.BtnSmaller(ButtonFire);

                break;

        }

    }

    private void LeftBtnDown(GameObject go)
    {
        MineGameControl.Instance.BtnDown(LeftImg);

        InitGame.Instance.Left();
    }

    private void LeftBtnUp(GameObject go)
    {
        MineGameControl.Instance.BtnExit(LeftImg);

        InitGame.Instance.StopLeft();

        // If GlobalData.RightDown is still set, movement resumes to the right, so releasing one of
        // two held buttons keeps the other direction active.
        if (GlobalData.RightDown)
        {
            InitGame.Instance.Right();
        }
    }

    private void RightBtnDown(GameObject go)
    {
        MineGameControl.Instance.BtnDown(RightImg);

        InitGame.Instance.Right();
    }

    private void RightBtnUp(GameObject go)
    {
        MineGameControl.Instance.BtnExit(RightImg);

        InitGame.Instance.StopRight();
        // Mirror of LeftBtnUp: a still-held left button takes over after right is released.
        if (GlobalData.LeftDown)
        {
            InitGame.Instance.Left();
        }
    }

    /// <summary>
    ///  改变
    /// </summary>
    /// <param name="fire">火火球钻石个数</param>
    /// <param name="ice">冰球钻石个数</param>
    public void ChangeDiamondCount(int fire, int ice)
    {
        // Counts are shown as "x " followed by the number, for example 5 fire diamonds gives "x
        // 5".
        StringBuilder sbfire = new StringBuilder();
        sbfire.Append("x " + fire);
        
        StringBuilder sbIce = new StringBuilder();
        sbIce.Append("x " + ice);

        FireDiamondCount.text = sbfire.ToString();
        IceDiamondCount.text = sbIce.ToString();

        // LevelTotalDiamond[nowLevel] holds three thresholds indexed 0 to 2, one per star, and the
        // sum of both colours is compared against them.
        float totalCount = fire + ice;//每关总共的钻石个数

        // The bar updates only while the total does not exceed the third threshold; above it, the
        // fill stays where it was.
        if (totalCount <= GlobalData.LevelTotalDiamond[GlobalData.nowLevel][2])
        {
            
            // Each star reached adds 0.333 to the scale, and the total is divided by the threshold
            // at index LevelStar. Example with thresholds 3, 6, 9 and LevelStar 1: a total of 4
            // gives 4/6 × 0.666 ≈ 0.444.
            float amount = (totalCount / GlobalData.LevelTotalDiamond[GlobalData.nowLevel][GlobalData.LevelStar]) * (0.333f * (GlobalData.LevelStar + 1));

            DiamondLine.fillAmount = amount;
        }
        

        // The break means at most one star is lit per call, so a total that jumps past two
        // thresholds lights the next star on a later call.
        for (int i = 0; i < 3; i++)
        {

            if (totalCount >= GlobalData.LevelTotalDiamond[GlobalData.nowLevel][i])
            {
                // A red channel below 1 marks a star still in its grey reset colour, so stars
                // already lit are skipped.
                if (Starts[i].color.r < 1)
                {
                    // With two stars already counted and MineGameControl's OverTime set, the
                    // method returns without lighting the third star.
                    if(GlobalData.LevelStar == 2)
                    {
                        if(MineGameControl.Instance.OverTime)
                        {
                            return;
                        }
                    }
                    UIUtil.SetColor(Starts[i], 255, 255, 255);

                    // LevelStar counts the lit stars and selects the denominator in the fill
                    // formula on the next call.
                    GlobalData.LevelStar++;

                    MineGameControl.Instance.BtnClickAnim(Starts[i].gameObject, () => {

                    }, 0.1f);

                    break;
                }
                
            }

        }

    }

    //初始化UI界面
    public void InitUI()
    {
        // Every star goes back to grey, the bar empties and both counts show "x 0";
        // GlobalData.LevelStar is not reset here.
        for (int i = 0; i < Starts.Count; i++)
        {
            UIUtil.SetColor(Starts[i], 158, 158, 158);
        }

        DiamondLine.fillAmount = 0;

        StringBuilder sbfire = new StringBuilder();
        sbfire.Append("x " + 0);

        StringBuilder sbIce = new StringBuilder();
        sbIce.Append("x " + 0);

        FireDiamondCount.text = sbfire.ToString();
        IceDiamondCount.text = sbIce.ToString();
    }

    public override void Close()
    {
        base.Close();
        // Hides the root object, which Show activates again.
        GO.SetActive(false);
    }
}
