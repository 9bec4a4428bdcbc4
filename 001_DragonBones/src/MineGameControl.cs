/*
 * Keeps the shared top bar of star, power and gold counters plus side buttons, runs the power
 * regeneration clock, the level countdown and the back-key exit check, and writes counts through
 * StorageUtil. Awake publishes the single Instance, and Start restores power gained while the game
 * was closed. LoadTools must run before ShowTools, RefreshPanel or the power timer label are used,
 * because they read the references it caches. Power lives in three places that are kept in step:
 * GlobalData.RemainPower, the stored "MinePower" float, and the "ConsumePowerTime" tick stamp that
 * regeneration counts from. The same class builds PlayGameData records that are serialized to JSON
 * for PGSdk game logs.
 */
using DG.Tweening;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;
using System;
using System.Collections.Generic;
using JsonFx.Serialization;

/// <summary>
/// Other scripts reach this component only through the static Instance, which each Awake
/// overwrites, so the last one to wake wins.
/// </summary>
public class MineGameControl : MonoBehaviour
{
    public static MineGameControl Instance;
    /// <summary>
    /// Back-key exit window: StartTimer is set by the first Escape press and Timer counts the
    /// seconds since then.
    /// </summary>
    private bool StartTimer;
    private float Timer;
    public enum ToolsType { InSelect, InDead, InPause, InPass, InBuyPanel, InPledge, InBuyLevelPanel, InStarRewardPanel, InUnlockLevelPanel, NoPanel }
    public enum WatchType { InSelect, InLevel, PassLevel }

    /// <summary>
    /// ChangeCd counts seconds while Rotation is false; after 2 seconds Rotation turns true, and
    /// Change sets it false again.
    /// </summary>
    private float ChangeCd = 0;
    private bool Rotation;
    private bool Right;
    private bool Left;

    /// <summary>
    /// Seconds until the next power point, worked out as ReCoverPowerTime times the unfinished part
    /// of the current period.
    /// </summary>
    public long NextPowerTime;
    public int RecoverTime = 300;
    public int RemainMinute;
    public int RemainSecond;
    public bool ShowTime;
    /// <summary>
    /// Tick stamp that RecoverPowerTime measures from; GetPower loads it from "ConsumePowerTime",
    /// and each regenerated point resets it to now.
    /// </summary>
    public long MarkTime;

    Stopwatch watch = new Stopwatch();
    Transform PlayerParent;
    /// <summary>
    /// True while PowerAnim or OtherAnim is moving an icon; OpenBuyGold and OpenBuyPower ignore
    /// clicks while it is set.
    /// </summary>
    public bool Showing;

    public GameObject GameTools;
    public GameObject ToolsStarObj;
    public GameObject ToolsPowerObj;
    public GameObject ToolsGoldObj;
    public GameObject ToolsGoldImg;
    public Button RecommonBtn;
    /// <summary>
    /// Filled by JumpEggShow from the local ad and opened by the recommend button.
    /// </summary>
    string _jumpUrl = string.Empty;
    public Text ToolsTimer;
    public Text ToolsPower;
    public Text ToolsTotalPower;
    public Text ToolsStar;
    public Text ToolsTotalStar;
    public Text ToolsGold;
    public GameObject ToolsBg;
    public Button ToolsBgBtn;

    public Button BuyGoldBtn;
    public Button BuyPowerBtn;
    public Image StarImg;
    public Image PowerImg;
    public Image GoldImg;
    public Button JoinQQBtn;

    /// <summary>
    /// While true, Update starts a new ScrollContent coroutine on the open BuyPanel on every frame.
    /// </summary>
    public bool ScrollToLeft;//奖励页面滑到最左边

    public GameObject Parent;
    public ToolsType NowType;
    /// <summary>
    /// Seconds left in the level; CountDownVoid counts it down only while StartCountDown is true.
    /// </summary>
    public float GameCountDown;
    public bool StartCountDown;

    /// <summary>
    /// Set when the countdown reaches zero.
    /// </summary>
    public bool OverTime;

    public bool ClickLevel;
    GameIconControl IconControl;
    public Button OpenLoginBtn;
    /// <summary>
    /// Lock for AfterWatchAd, held for the delay it hands to DelayEventManager so that a second
    /// request in that time is dropped.
    /// </summary>
    public bool ADIsFinish;
    /// <summary>
    /// One lock shared by every button: while a BtnClickAnim tween runs, clicks on any other button
    /// are dropped.
    /// </summary>
    public bool BtnClicking;




    private void Awake()
    {
        // Set in Awake so that scripts using Instance in their own Start already find it.
        Instance = this;
    }
    void Start()
    {
        print("dbg start");

        // Adds the power that regenerated while the game was closed before any counter is shown.
        BackToGame();
        // PlayerParent is only used by InitPersonRigibody as the new parent of the fire and ice
        // objects.
        PlayerParent = GameObject.Find("Player").transform;
    }

    /// <summary>
    /// Child paths are fixed strings, so if a child in the prefab is renamed, Find returns null and
    /// the GetComponent after it throws. Each call loads a fresh ToolsObj, so the listeners below
    /// belong to that copy only.
    /// </summary>
    public void LoadTools()
    {
        GameTools = ResManager.Instance.LoadPrefab("ToolsObj");
        ToolsStarObj = GameTools.transform.Find("GameObject/Star").gameObject;
        ToolsPowerObj = GameTools.transform.Find("GameObject/Power").gameObject;
        ToolsGoldObj = GameTools.transform.Find("GameObject/Gold").gameObject;
        ToolsGoldImg = ToolsGoldObj.transform.Find("Bg/Gold").gameObject;
        ToolsBg = ToolsStarObj.transform.Find("Bg").gameObject;

        ToolsBgBtn = ToolsBg.transform.Find("AddBtn").GetComponent<Button>();
        var img = ToolsBgBtn.transform.Find("Add").GetComponent<Image>();
        // The plus icon is made invisible while the button under it still takes clicks.
        UIUtil.SetAlpha(img, 0);

        ToolsBgBtn.onClick.AddListener(() => {
            BtnClickAnim(ToolsBg, () =>
            {
                StartRewardsPanel panel = UIManager.Instance.OpenView("StartRewardsPanel") as StartRewardsPanel;
                panel.ShowContent();
            });
        });
        // IconControl is the gold icon inside the star background that ShowTools sets jumping when
        // a star reward is in reach.
        IconControl = ToolsBg.transform.Find("Gold").GetComponent<GameIconControl>();

        JoinQQBtn = GameTools.transform.Find("GameObject/BtnJoinQQ").GetComponent<Button>();
        RecommonBtn = GameTools.transform.Find("GameObject/recommendBtn").GetComponent<Button>();
        // Opens whatever URL the last JumpEggShow stored; nothing happens while there are no local
        // ads. The button stays hidden until JumpEggShow finds an ad.
        RecommonBtn.onClick.AddListener(() =>
        {
            var data = PGAdManager.GetLocalAds();
            if (data != null)
            {
                Application.OpenURL(_jumpUrl);
            }
        });
        RecommonBtn.gameObject.SetActive(false);

        var joinImg = JoinQQBtn.transform.Find("Image").GetComponent<Image>();
        var joinText = joinImg.transform.Find("Text").GetComponent<Text>();
        joinText.text = LangUtil.GetText("TalkToDesigner");
        ToolsTimer = ToolsPowerObj.transform.Find("Bg/Timer").GetComponent<Text>();
        ToolsPower = ToolsPowerObj.transform.Find("Bg/TextObj/Text").GetComponent<Text>();
        ToolsTotalPower = ToolsPowerObj.transform.Find("Bg/TextObj/TotalPower").GetComponent<Text>();
        ToolsStar = ToolsStarObj.transform.Find("Bg/Text").GetComponent<Text>();
        ToolsTotalStar = ToolsStarObj.transform.Find("Bg/Total").GetComponent<Text>();
        ToolsGold = ToolsGoldObj.transform.Find("Bg/Text").GetComponent<Text>();
        StarImg = ToolsStarObj.transform.Find("Bg/Gold").GetComponent<Image>();
        GoldImg = ToolsGoldObj.transform.Find("Bg/Gold").GetComponent<Image>();
        PowerImg = ToolsPowerObj.transform.Find("Bg/Power").GetComponent<Image>();
        BuyPowerBtn = ToolsPowerObj.transform.Find("Bg/AddBtn").GetComponent<Button>();
        BuyPowerBtn.onClick.AddListener(OpenBuyPower);
        BuyGoldBtn = ToolsGoldObj.transform.Find("Bg/AddBtn").GetComponent<Button>();
        BuyGoldBtn.onClick.AddListener(OpenBuyGold);

        OpenLoginBtn = GameTools.transform.Find("GameObject/LogindBtn").GetComponent<Button>();
        var loginText = OpenLoginBtn.transform.Find("Text").GetComponent<Text>();
        loginText.text = LangUtil.GetText("EveryDayLogin");
        OpenLoginBtn.onClick.AddListener(() =>
        {
            BtnClickAnim(OpenLoginBtn.transform.Find("gameIcon").gameObject, OpenLoginPanel);
        });

        JoinQQBtn.onClick.AddListener(() =>
        {
            BtnClickAnim(joinImg.gameObject, () => { Application.OpenURL("https://group.example/join"); });
        });

        // Fill the counters at once from GlobalData and storage so the bar never shows the
        // prefab's text.
        ShowGoldData(ToolsGold);
        ShowPowerData(ToolsPower, ToolsTotalPower);
        ShowStarData(ToolsStar, ToolsTotalStar);
    }
    /// <summary>
    /// Levels beyond maxLevel + UnlockCount are ignored. The batch number is the rounded-up
    /// quotient of (levelNum - InitUnlockLevelCount) / UnlockCount: with InitUnlockLevelCount 8 and
    /// UnlockCount 4, level 13 gives 5 / 4 = 1 remainder 1, so batch 2. That batch must be a key in
    /// SpendGoldToUnlockDic, or the lookup throws after the panel has already opened.
    /// </summary>
    public void OpenUnlockPanel(int levelNum)
    {
        if (levelNum <= GlobalData.maxLevel + GlobalData.UnlockCount)
        {
            //已解锁关卡数
            int unLockLevelNum = (levelNum - GlobalData.InitUnlockLevelCount) / GlobalData.UnlockCount;
            int mod = (levelNum - GlobalData.InitUnlockLevelCount) % GlobalData.UnlockCount;
            UIUnlockLevelPanel panel = UIManager.Instance.OpenView("UnlockLevelPanel") as UIUnlockLevelPanel;
            if (mod != 0)
            {
                unLockLevelNum++;
            }

            panel.ShowContent(GlobalData.SpendGoldToUnlockDic[unLockLevelNum], GlobalData.maxLevel);
        }
    }
    public void UnlockLevel()
    {
        // Each new level is passed to the level select view as it is unlocked; storage is written
        // once, after the loop.
        for (int i = 0; i < GlobalData.UnlockCount; i++)
        {
            GlobalData.maxLevel++;
            if (SelectLevelView.Instance != null)
            {
                SelectLevelView.Instance.UnlockLevel(GlobalData.maxLevel);
            }
        }

        StorageUtil.SetInt(GlobalData.MAX_LEVEL, GlobalData.maxLevel);
    }
    public void StartRemarkTime()
    {
        // Reset before Start so that each measurement begins at zero rather than adding onto the
        // last level's time.
        watch.Reset();
        watch.Start();
    }
    public void StopRemarkTime()
    {
        watch.Stop();
        StringBuilder sb = new StringBuilder();
        sb.Append("完成第" + GlobalData.nowLevel + "关消耗：" + watch.Elapsed.TotalSeconds + "秒");
        print(sb.ToString());
    }
    /// <summary>
    /// Makes a temporary Text under parent, fades its CanvasGroup alpha to 0 over time, then
    /// destroys it. r, g and b are 0–255 channel values, and an Arial font of size 50 is created
    /// from the OS on every call.
    /// </summary>
    public void ShowTips(string tips, GameObject parent, float time = 1.5f, int r = 255, int g = 255, int b = 255)
    {
        GameObject textObj = new GameObject();
        Text text = textObj.AddComponent<Text>();
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
        text.font = Font.CreateDynamicFontFromOSFont("Arial", 50);
        text.fontSize = 50;
        CanvasGroup textGroup = textObj.AddComponent<CanvasGroup>();
        text.text = tips;
        UIUtil.SetColor(text, r, g, b);
        UIUtil.SetParent(textObj, parent);
        var tween = textGroup.DOFade(0, time).SetEase(Ease.InOutQuad);
        tween.OnComplete(() =>
        {
            Destroy(textObj);
        });
    }
    void CheckRedPoint()
    {
        // The button exists only after LoadTools; the red dot shows until today's login has been
        // recorded.
        if (OpenLoginBtn != null)
        {
            GameObject redPoint = OpenLoginBtn.transform.Find("gameIcon/RedPoint").gameObject;
            if (!TodayIsLogin())
            {
                redPoint.SetActive(true);
            }
            else
            {
                redPoint.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Case-sensitive substring tests on the object name, checked in order, with the first match
    /// winning, so any name containing "Select" maps to InSelect whatever else it contains. No name
    /// maps to InPledge here.
    /// </summary>
    public ToolsType WhichPanel(GameObject go)
    {
        if (go.name.Contains("Select"))
        {
            return ToolsType.InSelect;
        }
        else if (go.name.Contains("BuyLevelPanel"))
        {
            return ToolsType.InBuyLevelPanel;
        }
        else if (go.name.Contains("BuyPanel"))
        {
            return ToolsType.InBuyPanel;
        }
        else if (go.name.Contains("Pass"))
        {
            return ToolsType.InPass;
        }
        else if (go.name.Contains("Dead"))
        {
            return ToolsType.InDead;
        }
        else if (go.name.Contains("Pause"))
        {
            return ToolsType.InPause;
        }
        else if (go.name.Contains("StartRewards"))
        {
            return ToolsType.InStarRewardPanel;
        }
        else if (go.name.Contains("UnlockLevel"))
        {
            return ToolsType.InUnlockLevelPanel;
        }
        return ToolsType.NoPanel;
    }
    /// <summary>
    /// Moves the single GameTools bar under go, resets it to its default state of counters shown
    /// and side buttons hidden, applies the per-type changes, refreshes the counters and then
    /// updates the star reward button. Types without a case, such as InPledge, show only power.
    /// </summary>
    public void ShowTools(GameObject go, ToolsType type)
    {
        UIUtil.SetParent(GameTools, go);
        var rectTransform = GameTools.GetComponent<RectTransform>();
        // Each edge is set with zero inset and size, then the anchors are stretched to the
        // corners; with zero offsets left over, the bar covers its new parent.
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
        rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        rectTransform.anchorMin = new Vector2(0, 0);
        rectTransform.anchorMax = new Vector2(1, 1);
        OpenLoginBtn.gameObject.SetActive(false);
        ToolsPowerObj.SetActive(true);
        ToolsGoldObj.SetActive(true);
        ToolsStarObj.SetActive(true);
        JoinQQBtn.gameObject.SetActive(false);
        RecommonBtn.gameObject.SetActive(false);
        switch (type)
        {
            case ToolsType.InSelect:
                ToolsPowerObj.SetActive(true);
                ToolsGoldObj.SetActive(true);
                ToolsStarObj.SetActive(true);
                OpenLoginBtn.gameObject.SetActive(true);
                CheckRedPoint();
                break;
            case ToolsType.InBuyPanel:
                ToolsPowerObj.SetActive(true);
                ToolsGoldObj.SetActive(true);
                ToolsStarObj.SetActive(true);
                break;
            // In pass, dead and pause views the recommend button may appear, filled by
            // JumpEggShow.
            case ToolsType.InPass:
                ToolsGoldObj.SetActive(false);
                ToolsStarObj.SetActive(false);
                JumpEggShow();
                break;
            case ToolsType.InDead:
                JumpEggShow();
                break;
            case ToolsType.InPause:
                ToolsGoldObj.SetActive(false);
                ToolsStarObj.SetActive(false);
                JumpEggShow();
                break;
            case ToolsType.InBuyLevelPanel:
                ToolsPowerObj.SetActive(true);
                ToolsGoldObj.SetActive(true);
                ToolsStarObj.SetActive(true);
                break;
            case ToolsType.InStarRewardPanel:
                ToolsPowerObj.SetActive(true);
                ToolsGoldObj.SetActive(true);
                ToolsStarObj.SetActive(true);
                break;
            case ToolsType.NoPanel:
                ToolsPowerObj.SetActive(false);
                ToolsGoldObj.SetActive(false);
                ToolsStarObj.SetActive(false);
                JoinQQBtn.gameObject.SetActive(false);
                break;
            case ToolsType.InUnlockLevelPanel:
                ToolsPowerObj.SetActive(true);
                ToolsGoldObj.SetActive(true);
                ToolsStarObj.SetActive(true);
                break;
            default:
                ToolsPowerObj.SetActive(true);
                ToolsGoldObj.SetActive(false);
                ToolsStarObj.SetActive(false);
                break;
        }

        ShowPowerData(ToolsPower, ToolsTotalPower);
        ShowGoldData(ToolsGold);
        ShowStarData(ToolsStar, ToolsTotalStar);
        // The stored "RewardsStars" value indexes StarRewardDic. A negative value turns off the
        // reward button and stops the star icon; zero is treated and saved as entry 1. Any other
        // value must be a key in the dictionary, or the lookup below throws.
        var MarkCount = (int)GetCount("RewardsStars");

        if (MarkCount < 0)
        {
            ToolsBgBtn.enabled = false;
            StarImg.transform.GetComponent<GameIconControl>().Stop();
            return;
        }

        if (MarkCount == 0)
        {
            MarkCount = 1;
            SetCount("RewardsStars", 1);
        }


        // Example: with StarCount 12 and a threshold of 10 for the current entry, the button is
        // enabled and the gold icon starts jumping, unless it is already jumping.
        if (GlobalData.StarCount >= GlobalData.StarRewardDic[MarkCount].starCount)
        {
            ToolsBgBtn.enabled = true;
            ToolsBg.GetComponent<ObjectJump>().enabled = true;
            if (!IconControl.IsJumping)
            {
                IconControl.JumpRepeat();
            }
        }
        else
        {
            IconControl.Stop();
        }

    }
    /// <summary>
    /// Walks the children from the last to the first and puts the bar under the first active one
    /// whose name lacks "StartBg", "Control" and "Img"; the panel type is taken from that child's
    /// name.
    /// </summary>
    public void RefreshPanel()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            GameObject go = transform.GetChild(i).gameObject;
            if (go.activeSelf && GameTools != null)
            {
                if (!go.name.Contains("StartBg") && !go.name.Contains("Control") && !go.name.Contains("Img"))
                {
                    ShowTools(go, WhichPanel(go));
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Dropped while a fly-in animation is running; after the click animation it opens BuyPanel in
    /// gold mode and moves the bar into it.
    /// </summary>
    void OpenBuyGold()
    {
        if (!Showing)
        {
            BtnClickAnim(ToolsGoldObj, () =>
            {
                UIBuyPanel buyPanel = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
                buyPanel.ShowPanel(UIBuyPanel.BuyType.Gold);
                ShowTools(buyPanel.GO, ToolsType.InBuyPanel);
            });
        }

    }
    void OpenBuyPower()
    {
        if (!Showing)
        {
            BtnClickAnim(ToolsPowerObj, () =>
            {
                UIBuyPanel buyPanel = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
                buyPanel.ShowPanel(UIBuyPanel.BuyType.Power);
                ShowTools(buyPanel.GO, ToolsType.InBuyPanel);
            });
        }
    }
    /// <summary>
    /// Unlike the buy buttons, this runs at once, with no Showing check and no click animation.
    /// </summary>
    public void OpenLoginPanel()
    {
        UIBuyPanel buyPanel = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
        buyPanel.ShowLoginPanel();
        ShowTools(buyPanel.GO, ToolsType.InBuyPanel);
    }
    /// <summary>
    /// The bar is hidden by moving it far off screen under this object, not by deactivating it, so
    /// its references and listeners stay in place.
    /// </summary>
    public void SetToolsFalse()
    {
        UIUtil.SetParent(GameTools, this.gameObject);
        GameTools.transform.position = new Vector3(9999, 9999, 9999);
    }


    private void FixedUpdate()
    {
    }
    /// <summary>
    /// Runs in this order each frame: level countdown, debug keys, back-key exit, rotation
    /// cooldown, power regeneration and panel scrolling.
    /// </summary>
    void Update()
    {
        if (StartCountDown)
        {
            CountDownVoid();
        }
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            InitGame.Instance.Finish();
        }

        if (Input.GetKeyDown(KeyCode.Q) && UIControlView.Instance != null)
        {
            UIControlView.Instance.ChangeState();
        }
        // The first Escape opens a 3-second window and shows the "clickagain" message; a second
        // Escape inside it exits. Example: presses at 0 s and 2.5 s exit, while a second press at
        // 3.2 s comes after StartTimer was cleared, so it opens a new window.
        if (Input.GetKeyDown(KeyCode.Escape) && !StartTimer)
        {
            StartTimer = true;
            Timer = 0;
            print("dbg asdasdasd");
            PGSdk.ShowFloatMsg(LangUtil.GetText("clickagain"));
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && Timer < 3)
        {
            print("dbg exit");
            LoginManager.Instance.ExitGame();
        }
        if (StartTimer)
        {
            Timer += Time.deltaTime;
            if (Timer > 3)
            {
                StartTimer = false;
            }
        }

        if (!Rotation)
        {
            ChangeCd += Time.deltaTime;
            if (ChangeCd > 2)
            {
                Rotation = true;
                ChangeCd = 0;
            }
        }

        // Below the cap, regeneration is advanced every frame and the timer label is shown; at or
        // above the cap, the label is hidden.
        if (GlobalData.RemainPower < GlobalData.InitPower)
        {
            RecoverPowerTime();
            ChangPowerTime();
            if (ToolsTimer != null && !ToolsTimer.gameObject.activeSelf)
            {
                ToolsTimer.gameObject.SetActive(true);
            }
        }
        else
        {
            if (ToolsTimer != null && ToolsTimer.gameObject.activeSelf)
            {
                ToolsTimer.gameObject.SetActive(false);
            }
        }
        if (SelectLevelView.Instance != null)
        {
            SelectLevelView.Instance.ScrollPos();
        }

        if (ScrollToLeft)
        {
            UIBuyPanel buyPanel = UIManager.Instance.GetView("BuyPanel") as UIBuyPanel;
            if (buyPanel != null)
            {
                StartCoroutine(buyPanel.ScrollContent());
            }
        }
    }
    /// <summary>
    /// Does nothing while no UIControlView exists. The float is cut to an int before dividing: 65.7
    /// s gives 65, shown as "01:05". The text turns red at 3 s or less. At zero or below the
    /// countdown stops, OverTime is set, and a 3-star result drops to 2 with the last star greyed.
    /// </summary>
    public void CountDownVoid()
    {
        if (UIControlView.Instance != null)
        {
            GameCountDown -= Time.deltaTime;
            int minute = (int)GameCountDown / 60;
            string minuteString = minute.ToString();
            if (minute < 10)
            {
                minuteString = "0" + minute;
            }

            int second = (int)GameCountDown % 60;
            string secondString = second.ToString();
            if (second < 10)
            {
                secondString = "0" + second;
            }
            UIControlView.Instance.CountDown.text = minuteString + ":" + secondString;

            if (GameCountDown <= 3 && UIControlView.Instance.CountDown.color != Color.red)
            {
                UIControlView.Instance.CountDown.color = Color.red;
            }
            if (GameCountDown <= 0)
            {
                OverTime = true;
                StartCountDown = false;
                if (GlobalData.LevelStar == 3)
                {
                    GlobalData.LevelStar--;
                    UIUtil.SetColor(UIControlView.Instance.Starts[UIControlView.Instance.Starts.Count - 1], 158, 158, 158);
                }
            }
        }
    }
    /// <summary>
    /// Shows RemainMinute and RemainSecond as set by RecoverPowerTime, with a "0" always put before
    /// the minute: 4 min 7 s shows "04:07".
    /// </summary>
    void ChangPowerTime()
    {
        if (ToolsTimer != null)
        {
            if (RemainSecond < 10)
            {
                ToolsTimer.text = "0" + RemainMinute + ":0" + RemainSecond;
            }
            else
            {
                ToolsTimer.text = "0" + RemainMinute + ":" + RemainSecond;
            }
        }
    }


    /// <summary>
    /// Only a landscape screen is flipped, to the other landscape side, when acceleration.y is 0.8
    /// or more. Rotation is cleared in every case, so the 2-second cooldown in Update starts again.
    /// </summary>
    void Change()
    {
        if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            if (Input.acceleration.y >= 0.8f)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            if (Input.acceleration.y >= 0.8f)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
        }
        Rotation = false;
    }
    public void BtnClickAnim(GameObject btn, Action todo, float time = 0.1f)
    {
        if (!BtnClicking)
        {
            BtnClicking = true;
            btn.transform.DOComplete();
            Vector3 size = btn.transform.localScale;
            btn.transform.localScale = size;
            var seq = btn.transform.DOScale(new Vector3(size.x + 0.2f, size.y + 0.2f), time).SetEase(Ease.OutBack);
            seq.OnComplete(() =>
            {
                BtnClicking = false;
                todo();
                btn.transform.localScale = size;
            });
        }
    }
    /// <summary>
    /// The press-feedback helpers finish any running tween first, so scales don't stack; they tween
    /// to 0.8, 1.2 or 1 respectively.
    /// </summary>
    public void BtnSmaller(GameObject btn)
    {
        btn.transform.DOComplete();
        btn.transform.DOScale(new Vector3(0.8f, 0.8f), 0.2f).SetEase(Ease.OutBack);
    }
    public void BtnDown(GameObject btn)
    {
        btn.transform.DOComplete();
        btn.transform.DOScale(new Vector3(1.2f, 1.2f), 0.2f).SetEase(Ease.OutBack);
    }
    public void BtnExit(GameObject btn)
    {
        btn.transform.DOComplete();
        btn.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// No DOComplete here, so a tween already running on obj keeps running alongside this one.
    /// </summary>
    public void ToNormalSize(GameObject obj, Vector3 size, float time)
    {
        obj.transform.DOScale(size, time).SetEase(Ease.OutBack);
    }
    public void ScrollView()
    {
        if (ScrollViewController.Instance != null)
        {
            // Pages hold 8 levels each by integer division: level 17 gives page 2. An index past
            // pageArray leaves the view where it is.
            int pageIndex = GlobalData.nowLevel / 8;
            if (pageIndex < ScrollViewController.Instance.pageArray.Count)
            {
                ScrollViewController.Instance.targethorizontal = ScrollViewController.Instance.pageArray[pageIndex];
                ScrollViewController.Instance.TurnToPageIndex(pageIndex);
            }

        }
    }
    /// <summary>
    /// chapter is 0-based for the pages, but CurrentChapter is stored 1-based.
    /// </summary>
    public void JumpToChapter(int chapter)
    {
        if (ScrollViewController.Instance != null && chapter < ScrollViewController.Instance.pageArray.Count && chapter >= 0)
        {
            ScrollViewController.Instance.targethorizontal = ScrollViewController.Instance.pageArray[chapter];
            ScrollViewController.Instance.TurnToPageIndex(chapter);
            GlobalData.CurrentChapter = chapter + 1;
        }
    }
    /// <summary>
    /// A negative gold value spends gold. The total is saved under "MineGold" and CanGetGoldCount
    /// is reset to 0 on every change.
    /// </summary>
    public void ChangeGold(int gold)
    {
        GlobalData.RemainGold += gold;
        SetCount("MineGold", GlobalData.RemainGold);
        ShowGoldData(ToolsGold);
        GlobalData.CanGetGoldCount = 0;
    }
    /// <summary>
    /// A positive amount also stamps ConsumePowerTime with the current time, so regeneration counts
    /// again from now. The stored "MinePower" value is read back before adding, and the result is
    /// not capped here.
    /// </summary>
    public void ChangePower(int power)
    {
        if (power > 0)
        {
            MarkConsumePowerTime(DateTime.Now.Ticks.ToString());
            StorageUtil.SetString("NextPowerTime", NextPowerTime.ToString());
        }
        GlobalData.RemainPower = (int)GetCount("MinePower");
        GlobalData.RemainPower += power;
        StorageUtil.SetFloat("MinePower", GlobalData.RemainPower);
    }
    public void SetCount(string name, float count)
    {
        StorageUtil.SetFloat(name, count);
    }
    public float GetCount(string name)
    {
        return StorageUtil.GetFloat(name);
    }

    /// <summary>
    /// Dates use "yy-MM-dd" here and in IsTheSameDay, but "yy_MM_dd" in GameDateKey, so keys built
    /// from one cannot be used with the other.
    /// </summary>
    public string WatchAdDate()
    {
        return DateTime.Now.Date.ToString("yy-MM-dd");
    }

    public void RemarkWatchCount()
    {
        // The whole WatchAdDic is saved as JSON under the "WatchAdDate" key.
        string str = JsonWriter.Serialize(GlobalData.WatchAdDic);
        StorageUtil.SetString("WatchAdDate", str);
    }

    public void AfterWatchAd(PGSdkAdsType type, System.Action todo)
    {
        if (PGSdk.IsAdLoaded(type) && !ADIsFinish)
        {
            ADIsFinish = true;
            DelayEventManager.Instance.DoSomeThing(3, () =>
            {
                ADIsFinish = false;
            });
            PGSdk.ShowAd(type, todo);
        }
    }

    public bool TodayIsLogin()
    {
        // Looks up today's "yy_MM_dd" key; a day with no entry counts as not logged in.
        if (GlobalData.TodayIsLogingDic.ContainsKey(GameDateKey()))
        {
            return GlobalData.TodayIsLogingDic[GameDateKey()];
        }
        return false;
    }
    public void ShowPowerData(Text remain, Text total)
    {
        // Reads power back from storage, which also updates GlobalData.RemainPower; the total
        // shown is the cap, InitPower.
        ShowRemainPower(remain);
        total.text = GlobalData.InitPower.ToString();


    }
    public void ShowGoldData(Text gold)
    {
        gold.text = GlobalData.RemainGold.ToString();

    }
    public void ShowStarData(Text star, Text total)
    {
        star.text = GlobalData.StarCount.ToString();

        // The total is the star threshold of the current reward entry; when the stored index isn't
        // a key, such as a negative index, the current StarCount is shown instead.
        int index = (int)GetCount("RewardsStars");

        if (GlobalData.StarRewardDic.ContainsKey(index))
        {
            total.text = GlobalData.StarRewardDic[index].starCount.ToString();
        }
        else
        {
            total.text = GlobalData.StarCount.ToString();
        }

    }
    /// <summary>
    /// The stored tick string is where GetPower starts counting regeneration.
    /// </summary>
    public void MarkConsumePowerTime(string markTime)
    {
        StorageUtil.SetString("ConsumePowerTime", markTime);
        print("记录时间！！");
    }
    /// <summary>
    /// Adds the points regenerated since ConsumePowerTime, capped at InitPower. Example with a cap
    /// of 5: stored 3 and GetPower 4 gives 3 + 4 &gt; 5, so only 2 are added. A positive addition
    /// restamps ConsumePowerTime to now, so part of a period already passed is not carried over.
    /// </summary>
    public void BackToGame()
    {
        int tempPower = (int)GetCount("MinePower");
        if (tempPower < GlobalData.InitPower)
        {
            if (tempPower + GetPower() > GlobalData.InitPower)
            {
                int diff = GlobalData.InitPower - tempPower;
                ChangePower(diff);
            }
            else
                ChangePower(GetPower());
        }

        // ToolsPower is null until LoadTools runs, which is the case when Start calls this.
        if (ToolsPower != null)
        {
            ShowPowerData(ToolsPower, ToolsTotalPower);
        }
    }
    /// <summary>
    /// Elapsed ticks times 1e-7 give seconds; divided by ReCoverPowerTime they give periods. The
    /// whole part is the points earned and the rest sets NextPowerTime. Example with
    /// ReCoverPowerTime 300: 750 s gives 2.5, so 2 points and NextPowerTime = 300 × 0.5 = 150. With
    /// no stamp stored the count starts from tick 0.
    /// </summary>
    public int GetPower()
    {
        string consumeTime = StorageUtil.GetString("ConsumePowerTime");
        long markConsumeTime = 0;
        if (!string.IsNullOrEmpty(consumeTime))
        {

            markConsumeTime = long.Parse(StorageUtil.GetString("ConsumePowerTime"));
            // Keeps MarkTime on the same base so RecoverPowerTime measures from the stored stamp.
            MarkTime = markConsumeTime;
        }

        long tempTime = DateTime.Now.Ticks - markConsumeTime;

        int power = 0;
        float tempPower = 0;
        tempPower = tempTime * 1E-07f / GlobalData.ReCoverPowerTime;

        power = (int)tempPower;
        if (power < 0)
        {
            power = 0;
        }
        float t = (1 - (tempPower - power));
        NextPowerTime = (long)(GlobalData.ReCoverPowerTime * t);
        if (tempTime > 0)
        {

        }
        else
        {
            // A zero or negative elapsed time, as after the clock is set back, gives 0 points and
            // resets the stamp to now.
            MarkTime = DateTime.Now.Ticks;
            MarkConsumePowerTime(MarkTime.ToString());
        }



        return power;
    }

    /// <summary>
    /// Called every frame while power is below the cap. t lies in (0, 1], so NextPowerTime, cut to
    /// a whole number, reaches 0 only in the last second of a period. Then one point is added and
    /// MarkTime is restamped. Example: 247 s left shows as RemainMinute 4, RemainSecond 7.
    /// </summary>
    public void RecoverPowerTime()
    {
        long tempTime = DateTime.Now.Ticks - MarkTime;

        int power = 0;
        float tempPower = 0;
        tempPower = tempTime * 1E-07f / GlobalData.ReCoverPowerTime;

        power = (int)tempPower;

        float t = 1 - (tempPower - power);

        NextPowerTime = (long)(GlobalData.ReCoverPowerTime * t);

        if (NextPowerTime > 0)
        {
            RemainMinute = ((int)(NextPowerTime / 60));
            RemainSecond = ((int)(NextPowerTime % 60));
        }
        else
        {
            if (NextPowerTime <= 0)
            {
                if (GlobalData.RemainPower < GlobalData.InitPower)
                {
                    ChangePower(1);
                    MarkTime = DateTime.Now.Ticks;
                    MarkConsumePowerTime(MarkTime.ToString());
                    // The label and timer are only touched while the level select view exists; the
                    // timer hides once the cap is reached.
                    if (SelectLevelView.Instance != null)
                    {
                        ToolsPower.text = GlobalData.RemainPower.ToString();
                        if (GlobalData.RemainPower >= GlobalData.InitPower)
                        {
                            ToolsTimer.gameObject.SetActive(false);
                            NextPowerTime = 0;
                        }
                    }

                }
            }
        }
    }
    public void PowerAnim(GameObject startPos, Vector3 targetPos, int count, Action todo)
    {
        Showing = true;
        UIManager.Instance.DestroyView("UINoPower");
        GameObject power = ResManager.Instance.LoadPrefab("PowerImg");
        UIUtil.SetParent(power, startPos);
        var tween = power.transform.DOScale(new Vector3(0.6f, 1, 0), 0.1f).SetEase(Ease.OutBack);
        tween.OnComplete(() =>
        {
            power.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
            var seq2 = power.transform.DOMove(targetPos, 1);
            seq2.OnComplete(() =>
            {
                Destroy(power);
                ShowPowerData(ToolsPower, ToolsTotalPower);
                todo();
                Showing = false;
            });
        });
    }
    public void OtherAnim(string name, GameObject startPos, Vector3 targetPos, Action todo)
    {
        Showing = true;
        GameObject obj = ResManager.Instance.LoadPrefab(name);
        UIUtil.SetParent(obj, this.gameObject);
        obj.transform.position = startPos.transform.position;
        var tween = obj.transform.DOScale(new Vector3(0.6f, 1, 0), 0.1f).SetEase(Ease.OutBack);
        tween.OnComplete(() =>
        {
            obj.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
            var seq2 = obj.transform.DOMove(targetPos, 1);
            seq2.OnComplete(() =>
            {
                var seq3 = obj.transform.DOScale(Vector3.zero, 0.1f).SetEase(Ease.InOutQuad);
                seq3.OnComplete(() =>
                {
                    Destroy(obj);
                });
                Showing = false;
                todo();
            });
        });
    }
    public void EnlargeStarAnim(GameObject parent, GameObject halo, Action todo)
    {
        GameObject go = ResManager.Instance.LoadPrefab("TrapStar");
        UIUtil.SetParent(go, parent);
        go.transform.Find("PledgeStarCount").GetComponent<Text>().text = GlobalData.PledgeStarCountDic[GlobalData.nowLevel].ToString();
        var tween = go.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.InOutQuad);
        tween.OnComplete(() =>
        {
            halo.SetActive(false);
            todo();
        });
    }
    public void EnlargePanelAnim(GameObject panel, Vector3 size, float duration, Action todo)
    {
        // The panel always grows from zero, whatever scale it had before.
        panel.transform.localScale = Vector3.zero;
        var tween = panel.transform.DOScale(size, duration);
        tween.OnComplete(() =>
        {
            todo();
        });
    }
    /// <summary>
    /// DOKill stops running tweens where they are, without completing them. startPos is applied as
    /// a local position, but DOMove moves to targetPos in world space.
    /// </summary>
    public void PanelDownAnim(GameObject panel, Vector3 startPos, Vector3 targetPos, float duration, Ease type, Action todo)
    {
        panel.transform.DOKill();
        panel.transform.localPosition = startPos;
        var seq = panel.transform.DOMove(targetPos, duration).SetEase(type);
        seq.OnComplete(() =>
        {
            todo();
        });
    }
    /// <summary>
    /// Adds nowLevel once, and the JSON is rewritten only when the list changes; RemovePassLevel
    /// mirrors this.
    /// </summary>
    public void RemarkPassLevel()
    {
        if (!GlobalData.PassLevelId.Contains(GlobalData.nowLevel))
        {
            GlobalData.PassLevelId.Add(GlobalData.nowLevel);
            string str = JsonWriter.Serialize(GlobalData.PassLevelId);
            StorageUtil.SetString("PassLevel", str);
        }
    }
    public void RemovePassLevel()
    {
        if (GlobalData.PassLevelId.Contains(GlobalData.nowLevel))
        {
            GlobalData.PassLevelId.Remove(GlobalData.nowLevel);
            string str = JsonWriter.Serialize(GlobalData.PassLevelId);
            StorageUtil.SetString("PassLevel", str);
        }
    }
    /// <summary>
    /// Only the first count for a level is kept; later calls change nothing until RemoveStarCount
    /// clears it.
    /// </summary>
    public void RemarkStarCount(int count)
    {
        if (!GlobalData.PledgeStarCountDic.ContainsKey(GlobalData.nowLevel))
        {
            GlobalData.PledgeStarCountDic.Add(GlobalData.nowLevel, count);
            string str = JsonWriter.Serialize(GlobalData.PledgeStarCountDic);
            StorageUtil.SetString("PledgeStarCount", str);
        }
    }
    public void RemoveStarCount()
    {
        if (GlobalData.PledgeStarCountDic.ContainsKey(GlobalData.nowLevel))
        {
            GlobalData.PledgeStarCountDic.Remove(GlobalData.nowLevel);
            string str = JsonWriter.Serialize(GlobalData.PledgeStarCountDic);
            StorageUtil.SetString("PledgeStarCount", str);
        }
    }
    public string GameDateKey()
    {
        return DateTime.Now.ToString("yy_MM_dd");
    }

    /// <summary>
    /// Overwrites the in-memory power with the stored value, so a RemainPower change that was not
    /// saved is lost here.
    /// </summary>
    public int ShowRemainPower(Text text)
    {
        GlobalData.RemainPower = (int)GetCount("MinePower");
        text.text = GlobalData.RemainPower.ToString();
        return GlobalData.RemainPower;
    }

    /// <summary>
    /// Moves the fire or ice object under PlayerParent, which Start must already have found; other
    /// mode values change nothing.
    /// </summary>
    public void InitPersonRigibody(int type)
    {
        switch (type)
        {
            case GlobalData.MODE_FIRE:
                InitGame.Instance.FireJb.transform.SetParent(PlayerParent);
                break;
            case GlobalData.MODE_WATER:
                InitGame.Instance.IceJb.transform.SetParent(PlayerParent);
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Fills the recommend button from the local ad: the icon loads asynchronously, the description
    /// is shown and the jump URL saved; with no ad the button is hidden.
    /// </summary>
    public void JumpEggShow()
    {
        Image icon = RecommonBtn.transform.Find("gameIcon").GetComponent<Image>();
        Text getPowerText = RecommonBtn.transform.Find("gameText").GetComponent<Text>();
        var localAd = PGAdManager.GetLocalAds();
        if (localAd != null)
        {
            AsyncImageDownload.GetInstance().SetAsyncImage(localAd.iconUrl, icon);
            getPowerText.text = localAd.desc;
            _jumpUrl = localAd.jumpUrl;
            RecommonBtn.gameObject.SetActive(true);
        }
        else
        {
            RecommonBtn.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// A level seen for the first time starts at 1.
    /// </summary>
    public void AddDefeatCount()
    {
        if (GlobalData.DefeatedCountDic.ContainsKey(GlobalData.nowLevel))
        {
            GlobalData.DefeatedCountDic[GlobalData.nowLevel]++;
        }
        else
        {
            GlobalData.DefeatedCountDic[GlobalData.nowLevel] = 1;
        }
    }
    public void UtilShowShareImg(string level, GameObject center, ShareTextType type, int ice, int fire, bool shareGame)
    {
        // The string ShareView returns is passed as the third ShareMessage argument, with the
        // first two empty.
        var url = ShareView.instance.GenShareScreen(level, center, type, PGSdk.sdkInstance.sdkSaveData.shareUrl, GlobalData.LevelStar, ice, fire, shareGame);
        PGSdk.ShareMessage(string.Empty, string.Empty, url);
    }
    public void ShareCallBack()
    {
        // The share reward is only given while BuyPanel is open.
        UIBuyPanel buyPanel = UIManager.Instance.GetView("BuyPanel") as UIBuyPanel;
        if (buyPanel != null)
        {
            buyPanel.ShareToGetPower();
        }
    }
    public void InitDefeatCount()
    {
        GlobalData.DefeatedCountDic[GlobalData.nowLevel] = 0;
    }

    /// <summary>
    /// Has a side effect: on a new date it saves today, so the first call of a day returns false
    /// and later calls that day return true.
    /// </summary>
    bool IsTheSameDay()
    {
        var currentDate = StorageUtil.GetString("IsSameDay");
        if (currentDate.Equals(DateTime.Now.ToString("yy-MM-dd")))
        {
            return true;
        }
        else
        {
            StorageUtil.SetString("IsSameDay", DateTime.Now.ToString("yy-MM-dd"));
            return false;
        }
    }
    public void OnApplicationFocus()
    {
        // On the first call of a new day, daily state is also reset: gold claims, the ad lock and
        // the login red dot; the control and buy views are closed and level select is opened.
        BackToGame();

        if (!IsTheSameDay())
        {
            CheckRedPoint();
            ADIsFinish = false;
            GlobalData.GetGold = 0;
            UIManager.Instance.CloseView("UIControl");
            UIManager.Instance.DestroyView("BuyPanel");
            UIManager.Instance.OpenView("UISelectLevel");
        }
    }
    public PlayGameData EnterGame()
    {
        PlayGameData data = new PlayGameData();
        data.TimeData = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        data.PhoneNum = SystemInfo.deviceUniqueIdentifier;
        // GameTime later measures the session from this stored tick stamp.
        StorageUtil.SetString("EnterGameTime", DateTime.Now.Ticks.ToString());
        return data;
    }
    public PlayGameData ExitGame()
    {
        string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        PlayGameData data = new PlayGameData
        {
            TimeData = time,
            PhoneNum = SystemInfo.deviceUniqueIdentifier,
            MaxLevelId = MaxLevelCount(GlobalData.save.Count).ToString(),
            GameTime = GameTime(StorageUtil.GetString("EnterGameTime"))
        };
        return data;
    }
    /// <summary>
    /// enterTime must be a numeric tick string, as stored by EnterGame, since long.Parse needs one.
    /// Minutes and seconds are not padded: 125 s gives "2:5", and zero or negative time gives
    /// "0:0".
    /// </summary>
    public string GameTime(string enterTime)
    {
        long enter = long.Parse(enterTime);
        long exit = DateTime.Now.Ticks;
        long time = exit - enter;
        //ticks
        long m = 0;
        long s = 0;
        if (time > 0)
        {

            time /= TimeSpan.TicksPerSecond;
            m = time / 60;
            s = time % 60;
        }

        string str = m + ":" + s;
        return str;
    }
    public PlayGameData EnterLevel(string enterType)
    {
        string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        PlayGameData data = new PlayGameData();
        data.TimeData = time;
        data.PhoneNum = SystemInfo.deviceUniqueIdentifier;
        data.CurrentLevelId = GlobalData.nowLevel.ToString();
        data.EnterLevelType = enterType;
        if (GlobalData.save.ContainsKey(GlobalData.nowLevel))
        {
            data.StarCount = GlobalData.save[GlobalData.nowLevel].star.ToString();
        }

        // Attempts are counted per saved star result under the keys "<level>-0" to "<level>-3",
        // and the slot equal to the current star count goes up by one. Example: counts 1, 0, 3, 0
        // with 2 saved stars become "1-0-4-0-". data.StarCount must hold a number for int.Parse.
        int[] startryCountArray = new int[4];
        for (int i = 0; i < 4; i++)
        {
            string key = GlobalData.nowLevel + "-" + i;
            startryCountArray[i] = (int)GetCount(key);
            if (i == int.Parse(data.StarCount))
            {
                startryCountArray[i]++;
            }
            SetCount(key, startryCountArray[i]);
        }
        for (int i = 0; i < startryCountArray.Length; i++)
        {
            data.TryCount += startryCountArray[i] + "-";
        }
        return data;
    }
    public PlayGameData PassLevel()
    {
        string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        // GlobalData.save must already have an entry for nowLevel, or building this record throws.
        PlayGameData data = new PlayGameData
        {
            TimeData = time,
            PhoneNum = SystemInfo.deviceUniqueIdentifier,
            PassLevelStarCount = GlobalData.save[GlobalData.nowLevel].star.ToString(),
            CurrentLevelId = GlobalData.nowLevel.ToString(),
            MaxLevelId = MaxLevelCount(GlobalData.save.Count).ToString()
        };
        return data;
    }
    public PlayGameData Dead()
    {
        string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        PlayGameData data = new PlayGameData
        {
            TimeData = time,
            PhoneNum = SystemInfo.deviceUniqueIdentifier,
            CurrentLevelId = GlobalData.nowLevel.ToString()
        };
        return data;
    }
    public PlayGameData BackToMenu()
    {
        string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        PlayGameData data = new PlayGameData
        {
            TimeData = time,
            PhoneNum = SystemInfo.deviceUniqueIdentifier,
            CurrentLevelId = GlobalData.nowLevel.ToString()
        };
        return data;
    }
    public PlayGameData SkipLevel()
    {
        string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        PlayGameData data = new PlayGameData
        {
            TimeData = time,
            PhoneNum = SystemInfo.deviceUniqueIdentifier,
            CurrentLevelId = GlobalData.nowLevel.ToString(),
            MaxLevelId = MaxLevelCount(GlobalData.save.Count).ToString()
        };
        return data;
    }

    public PlayGameData BuyPower(int count)
    {
        string time = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        PlayGameData data = new PlayGameData
        {
            TimeData = time,
            PhoneNum = SystemInfo.deviceUniqueIdentifier,
            MaxLevelId = MaxLevelCount(GlobalData.save.Count).ToString(),
            BuyPowerCount = count.ToString()
        };
        return data;
    }
    /// <summary>
    /// Gives count + 1, capped at ALL_LEVEL: with ALL_LEVEL 60, count 10 gives 11, while count 59
    /// or more gives 60.
    /// </summary>
    int MaxLevelCount(int count)
    {
        if (count + 1 < GlobalData.ALL_LEVEL)
        {
            count++;
        }
        else
        {
            count = GlobalData.ALL_LEVEL;
        }
        return count;
    }
    public void GameLog(string logKey, Dictionary<string, PlayGameData> dic)
    {
        string str = JsonWriter.Serialize(dic);
        PGSdk.LogGameOver("", "", logKey, str);
    }
    /// <summary>
    /// Overwrites any record under key and returns the same dictionary it was given.
    /// </summary>
    public Dictionary<string, PlayGameData> GameLogData(Dictionary<string, PlayGameData> dic, string key, PlayGameData data)
    {
        dic[key] = data;
        return dic;
    }

    public void OnApplicationQuit()
    {
        UnityEngine.Debug.Log("退出游戏");

        // The exit record includes MaxLevelId and the session length since EnterGame.
        GameLog("ExitGameLog", GameLogData(PlayGameData.ExitGameLogDic, "ExitGameLog", ExitGame()));
    }
}
