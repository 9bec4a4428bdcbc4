/*
 * Runs one Unity view that holds both a store and a seven-day login reward panel, drawn into one
 * shared scroll Content. InitUI finds the child objects and wires the buttons, then registers
 * BuyGoldHandler and GetCurrencyFromId with PGSdk. It then calls ChangeDay or CheckDay, which turn
 * the stored day numbers "LoginFirstDay" and "LastLoginDay" into lastDayCount, the current day of
 * the streak. ShowLoginPanel and LoginClick compare lastDayCount with GlobalData.LoginList to draw
 * and pay out the unclaimed days. ShowPanel hides every Content child, then reuses the cached gold
 * or power items or builds them on first use. MineGameControl.Instance.Showing serves as a shared
 * busy flag that blocks clicks while an animation or ad is running.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Serialization;
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;

public class UIBuyPanel : ViewBase
{
    private GameObject PowerObj;
    private GameObject GoldObj;
    private Text Title;
    /// <summary>
    /// Buttons of the gold items, in product index order, so BuyGoldHandler can pick GoldBtnlist[i]
    /// as the starting point of the animation for product i.
    /// </summary>
    private List<Button> GoldBtnlist = new List<Button>();

    /// <summary>
    /// Cached gold item objects. Once this list is non-empty, ShowGold reactivates these objects
    /// instead of loading the prefabs again.
    /// </summary>
    private List<GameObject> GoldPanel = new List<GameObject>();

    private List<Button> PowerBtnlist = new List<Button>();
    /// <summary>
    /// Cached power item objects, reused by ShowPower in the same way GoldPanel is reused by
    /// ShowGold.
    /// </summary>
    private List<GameObject> PowerPanel = new List<GameObject>();
    public Transform Content;

    private Button BackBtn;
    private Image GoldImg;
    private Image PowerImg;
    private Button AddGold;
    private Button AddPower;

    /// <summary>
    /// Tab the store last showed. It starts at 0, which matches neither BuyType value, so the first
    /// WantBuyGold or WantBuyPower call always reaches ShowPanel.
    /// </summary>
    private BuyType Type;
    private GameObject _titleObj;
    private GameObject _titlePanel;
    private GameObject _objTargetPos;
    private GameObject _panelTargetPos;

    public GameObject LoginContent;
    public GameObject LoginBg;
    public Button LoginBtn;
    public Button CloseBtn;

    private Scrollbar Sb;
    /// <summary>
    /// Login items in day order: index 0 is day 1 and index 6 is day 7.
    /// </summary>
    public List<GameObject> ItemList = new List<GameObject>();
    
    /// <summary>
    /// Price label and product id of the last purchase click; both are set just before
    /// TALDELOR.Instance.PmPay receives them.
    /// </summary>
    public string SpendMoney;
    public string _produceID;


    /// <summary>
    /// Number of days already claimed in this streak, taken from LoginList.Count while the claimed
    /// items are drawn. LoginClick, CalculateGetGold and JustLogin treat days above this index, up
    /// to lastDayCount, as still unclaimed.
    /// </summary>
    private int _maxLoginIndex;
    /// <summary>
    /// Start positions of the two title objects, captured in InitUI so each PanelDownAnim starts
    /// from the layout position.
    /// </summary>
    private Vector3 _panelPos;
    private Vector3 _objPos;
    public GameObject RestoreItem;
    public GameObject WatchAdObj;
    public GameObject ShareObj;
    public GameObject GoodObj;
    /// <summary>
    ///  最后一天
    /// </summary>
    private int lastDayCount;
    /// <summary>
    /// Holds the no-ad purchase button after PayForNoADItem runs, and the share button after
    /// ShareGetGold builds its item. BuyGoldHandler and ShareToGetPower use whichever button was
    /// assigned last.
    /// </summary>
    private Button shareBtn;
    /// <summary>
    /// Static, so the share success handler is registered with PGSdk only once per process, even if
    /// the panel is built again.
    /// </summary>
    private static bool shareHandlerAdded;
    /// <summary>
    /// Rating button from GoodToGetGold. RestorePayment reassigns it to the restore button.
    /// </summary>
    private Button likeBtn;

    /// <summary>
    /// Looks up every UI element by path, localizes the login button labels and attaches the click
    /// handlers. It also hooks payment callbacks into PGSdk and settles lastDayCount for the
    /// current day.
    /// </summary>
    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        PowerObj = FindGO("Power");
        GoldObj = FindGO("Gold");
        _titleObj = FindGO("TitleObj");
        _titlePanel = FindGO("TitlePanel");
        // The positions are read here, before any title animation moves the objects, so later
        // drops start from the designed position.
        _panelPos = _titlePanel.transform.localPosition;
        _objPos = _titleObj.transform.localPosition;

        LoginBtn = FindGO("Login/LoginBtn").GetComponent<Button>();//领取按钮
        CloseBtn = FindGO("Login/CloseBtn").GetComponent<Button>();//关闭按钮
        LoginBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("GetRewards");
        CloseBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("ClosePanel");
        // Each handler goes through BtnClickAnim, so the action runs through MineGameControl's
        // click animation and not straight from the Unity event.
        LoginBtn.onClick.AddListener(() => { MineGameControl.Instance.BtnClickAnim(LoginBtn.gameObject, LoginClick); });//添加领取按钮事件
        CloseBtn.onClick.AddListener(() => {MineGameControl.Instance.BtnClickAnim(CloseBtn.gameObject,BackClick); });//添加关闭按钮事件
        LoginBg = FindGO("Login");
        LoginContent = LoginBg.transform.Find("LoginBg/Content").gameObject;
        _panelTargetPos = FindGO("PanelTargetPos");
        _objTargetPos = FindGO("ObjTargetPos");
        Title = FindGO("TitleObj/Title").GetComponent<Text>();
        Content = FindGO("Scroll View/Viewport/Content").transform;
        BackBtn = FindGO("BackBtn").GetComponent<Button>();
        GoldImg = FindGO("Gold/Bg/Gold").GetComponent<Image>();
        PowerImg = FindGO("Power/Bg/Power").GetComponent<Image>();
        AddGold = FindGO("Gold/Bg/AddBtn").GetComponent<Button>();
        AddPower = FindGO("Power/Bg/AddBtn").GetComponent<Button>();
        Sb = FindGO("Scroll View/Scrollbar Horizontal").GetComponent<Scrollbar>();

        AddGold.onClick.AddListener(() => { MineGameControl.Instance.BtnClickAnim(GoldObj, WantBuyGold); });
        AddPower.onClick.AddListener(() => { MineGameControl.Instance.BtnClickAnim(PowerObj, WantBuyPower); });


        var backBtnImg = BackBtn.transform.Find("Bg").GetComponent<Image>();
        BackBtn.onClick.AddListener(() =>
        {
            // CheckUpdatePower is called right after BtnClickAnim is started, so the toolbar power
            // display refreshes whether or not BackClick ends up closing the panel.
            MineGameControl.Instance.BtnClickAnim(backBtnImg.gameObject, BackClick);//更新工具栏上的体力显示
            CheckUpdatePower();
        });
        // From here on, PGSdk reports finished purchases through BuyGoldHandler and asks this view
        // for prices through GetCurrencyFromId.
        PGSdk.sdkInstance.AddPaySuccessHandler(BuyGoldHandler);
        PGSdk.sdkInstance.GetCurrencyFromId = GetCurrencyFromId;
        // ChangeDay moves the streak forward on the first open of a day that is not yet marked as
        // logged in; otherwise CheckDay only recomputes the day count.
        if (!MineGameControl.Instance.TodayIsLogin()) {

            ChangeDay();
        } else {
            CheckDay();
        }
    }

    private void CheckDay()
    {
        // A negative difference means the stored last login day is later than today, for example
        // after the device clock was set back.
        int sub = Today() - StorageUtil.GetInt("LastLoginDay");
        if (sub < 0)
        {
            // In that case the streak restarts today: both stored days become today, lastDayCount
            // becomes 1, the claim list is cleared and saved, and the per-date claim flags are
            // cleared in memory and removed from storage.
            int toda = Today();
            StorageUtil.SetInt("LoginFirstDay", toda);
            lastDayCount = 1;
            StorageUtil.SetInt("LastLoginDay", toda);
            GlobalData.LoginList.Clear();
            SaveLoginListData();
            GlobalData.TodayIsLogingDic.Clear();
            StorageUtil.DeleteKey("LoginDataJs");
        }
        else
        {
            // Day of the streak, counted from 1. Example: LoginFirstDay 100 and Today() 103 gives
            // lastDayCount 4.
            lastDayCount = Today() - StorageUtil.GetInt("LoginFirstDay") + 1;
        }
    }

    private void ChangeDay()
    {
        // Sets the streak for a new day. "day" is the day number of today inside the streak that
        // started on LoginFirstDay.
        int preLoginTime = StorageUtil.GetInt("LoginFirstDay");
        int day = Today() - preLoginTime + 1;
        if (day > 7) //不是连续登陆的时候就再把时间设置为今天开始登陆
        {
            // This branch only moves LoginFirstDay to today and clears the claims. lastDayCount is
            // left as it was; Show later calls CheckDay, which recomputes it as 1 from the new
            // first day.
            StorageUtil.SetInt("LoginFirstDay", Today());
            GlobalData.LoginList.Clear();
            SaveLoginListData();
        }
        else if (day > 0 && day <= 7)
        {
            // day 1 changes nothing here, and neither does day 0 or a negative day. Day 2 always
            // continues the streak, because the first day was yesterday.
            if (day == 2)
            {
                StorageUtil.SetInt("LastLoginDay", Today());
                lastDayCount = 2;
            }

            else if (day > 2)
            {

                // From day 3 on, the streak continues only if today is LastLoginDay or the day
                // after it. Example: first day 100, last day 102, today 103 gives day 4 and
                // repairDay 103, so lastDayCount becomes 4. If today is 104 instead, day is 5 and
                // neither 103 nor 102 matches, so the streak restarts at 1.
                int repairDay = StorageUtil.GetInt("LastLoginDay") + 1;
                if (Today() == repairDay || Today() == repairDay - 1)

                {
                    StorageUtil.SetInt("LastLoginDay", Today());
                    lastDayCount = day;
                }
                else
                {
                    StorageUtil.SetInt("LoginFirstDay", Today());
                    lastDayCount = 1;
                    GlobalData.LoginList.Clear();
                    SaveLoginListData();
                }
            }
        }
    }

    /// <summary>
    /// Price lookup for PGSdk. The product id selects the "BuyGold" row whose produce_id matches.
    /// NeedMoney is written into currency and GetGold into virtualCurrency. If no row matches, both
    /// ref values keep what the caller passed in. The method always returns 1, and a field that
    /// does not parse as a number throws.
    /// </summary>
    public int GetCurrencyFromId(string id, ref double currency, ref double virtualCurrency)
    {
        Debug.Log("商品的id是：" +id);
        List<Dictionary<string, string>> rows2 = TableManager.Instance.GetRowsByColumn("BuyGold", new[] { "produce_id" }, new[] { id });

        Debug.Log("读取表格:" + rows2.Count);
        if (rows2.Count > 0)
        {
            Debug.Log("读取信息");
            currency = float.Parse(rows2[0]["NeedMoney"]);
            Debug.Log("currency是："+currency);
        }
    
        Debug.Log("强转信息");

        List<Dictionary<string, string>> rows3 = TableManager.Instance.GetRowsByColumn("BuyGold", new[] { "produce_id" }, new[] { id });

        Debug.Log("读取表格:" + rows3.Count);

        if (rows3.Count > 0)
        {
            virtualCurrency = double.Parse(rows3[0]["GetGold"]);
        }
        Debug.Log("virtualCurrency是：" + virtualCurrency);

        return 1;
    }

    /// <summary>
    /// Each time the panel is shown, lastDayCount is recomputed, the panel is moved to the end of
    /// its parent so it draws above its siblings, and the toolbar switches to the store layout.
    /// </summary>
    public override void Show()
    {
        base.Show();
        GO.SetActive(true);
        CheckDay();
        GO.transform.SetAsLastSibling();
        if (UIManager.Instance.GetView("UISelectLevel") != null)
        {
            // The voice button of the level-select view is hidden while this panel is open;
            // BackClick shows it again.
            SelectLevelView.Instance.BtnVoice.gameObject.SetActive(false);
        }
        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InBuyPanel);
    }

    /// <summary>
    /// Redraws the toolbar power value from MineGameControl's stored toolbar references.
    /// </summary>
    private void CheckUpdatePower()
    {
            MineGameControl.Instance.ShowPowerData(MineGameControl.Instance.ToolsPower,
                MineGameControl.Instance.ToolsTotalPower);

    }
    #region ButtonCloick

    //购买金币
    private void WantBuyGold()
    {
        // A click on the tab that is already shown does nothing, so the Content is not cleared and
        // drawn again for nothing.
        if (Type != BuyType.Gold) ShowPanel(BuyType.Gold);
    }

    //购买体力
    private void WantBuyPower()
    {
        if (Type != BuyType.Power) ShowPanel(BuyType.Power);
    }

    /// <summary>
    /// Coroutine that moves the horizontal scrollbar by one step of two times the frame delta, then
    /// clears ScrollToLeft after half a second. The item builders set that flag when they put an
    /// item at the front.
    /// </summary>
    public IEnumerator ScrollContent()
    {
        Sb.value -= Time.deltaTime * 2;
        yield return new WaitForSeconds(0.5f);
        MineGameControl.Instance.ScrollToLeft = false;
    }
    #endregion

    #region 签到系统

    //清除Content
    void ClearContent()
    {
        // Children are only deactivated, not destroyed, so the cached GoldPanel and PowerPanel
        // objects and the login items can be shown again later.
        for (int i = 0; i < Content.childCount; i++)
        {
            Content.transform.GetChild(i).gameObject.SetActive(false);
        }

        LoginBg.SetActive(false);
    }

    /// <summary>
    /// Whole days since DateTime's zero point, in local time. The integer division keeps the value
    /// the same for the whole calendar day, so it goes up by one at local midnight.
    /// </summary>
    public int  Today() {
        return (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);
    }


//显示签到Panel
    public void ShowLoginPanel()
    {
        // Content is cleared first, so store items never appear behind the login list.
        ClearContent();
        Title.text = LangUtil.GetText("LastLogin");
        ShowTitlePanel(PanelType.Login);

        //防止打开panel显示签到的免费金币
        if (MineGameControl.Instance.TodayIsLogin()) {
            // If today is already claimed, the claim button is hidden and only the close button is
            // shown.
            IsLogin();
        } 
        LoginBg.SetActive(true);
        // The seven items are built only once. On later opens only the claimed-state styling is
        // refreshed through WatchedAD.
        if (LoginContent.transform.childCount > 0)
        {
            WatchedAD();
            return;
        } 
        for (var i = 1; i < 8; i++)
        {
            var loginItem = ResManager.Instance.LoadPrefab("LoginItem");//加载签到Item
            loginItem.name += i;//给Item添加后缀名
            UIUtil.SetParent(loginItem, LoginContent);//把Item设置到签到内容下
            // GlobalData.LoginDic is keyed by day number 1 to 7; this loop counts i from 1 for
            // that reason.
            loginItem.transform.Find("Bg/GoldImg/Text").GetComponent<Text>().text = "X" + GlobalData.LoginDic[i];//获取领取签到免费金币数量
            loginItem.transform.Find("DayCount/Text").GetComponent<Text>().text = string.Format(LangUtil.GetText("LoginDay"), i);//获取当前是在第几天领取
            var img = loginItem.transform.Find("Bg/GetImgBg").GetComponent<Image>();//获取显示是否被领取的图片
            var txt = img.transform.Find("Text").GetComponent<Text>();//获取显示是否被领取的文字
            img.gameObject.SetActive(false);//--默认文字和图片都是不显示
            txt.gameObject.SetActive(false);//--
            ItemList.Add(loginItem);
            //判断，如果手机里边没有登陆数据直接显示第一天可领取，第二天即将可领取
            if (HaveNoLogin()) {
                if (i == 1) {
                    CanGet(img,txt);
                }
                else if(i==2) {
                    WillGet(img,txt);
                }
            }

            // Day 7 always gets the special final-day background, whatever its claim state.
            if (i == 7) LastDay(img,txt);
        }

        // Here i is 0-based, so item i is day i+1. Example: lastDayCount 4 with two claimed
        // entries gives items 0 and 1 claimed, items 2 and 3 claimable, item 4 coming next, and
        // items 5 and 6 unmarked. _maxLoginIndex ends at 2.
        for (var i = 0; i < ItemList.Count; i++) {
            if (HaveNoLogin())
            {
                return;
            }
            var item = ItemList[i];
            var img = item.transform.Find("Bg/GetImgBg").GetComponent<Image>();//获取显示是否被领取的图片
            var txt = img.transform.Find("Text").GetComponent<Text>();//获取显示是否被领取的文字
            //已经领取的显示
            if (i < GlobalData.LoginList.Count) {
                if (GlobalData.LoginList[i].IsLogin) {
                    Geted(img, txt);
                    _maxLoginIndex = Mathf.Max(_maxLoginIndex, GlobalData.LoginList.Count);
                } else {
                    CanGet(img,txt);
                }
            }
            //其他剩余判断
            else {
                if (i < lastDayCount)
                {
                    CanGet(img,txt);
                }else if (i == lastDayCount) {
                    WillGet(img, txt);
                }
            }

        }
    }

    /// <summary>
    /// 用户已经签到
    /// </summary>
    private void IsLogin() {
        // Shows only the close button, because nothing is left to claim today.
        LoginBtn.gameObject.SetActive(false);//--领取按钮不显示
        CloseBtn.gameObject.SetActive(true);//--关闭按钮显示

    }
    /// <summary>
    /// 签到过的显示方法
    /// </summary>
    private void Geted(Image img, Text txt) {
        // Claimed styling: the item background, gift icon, amount and day label turn grey. The
        // GameIconControl that CanGet added is destroyed to stop the jumping, and the icon's x
        // position and scale are reset from where the jump left them.
        var bgImg = img.transform.parent.GetComponent<Image>();
        bgImg.sprite = ResManager.Instance.LoadSprite("LGetedBg");
        bgImg.SetNativeSize();
        var goldimg = img.transform.parent.Find("GoldImg").gameObject;
        var giftImage = goldimg.transform.Find("Image").GetComponent<Image>();
        giftImage.color = Color.gray;
        goldimg.transform.Find("Text").GetComponent<Text>().color = Color.gray;
        var ic = giftImage.GetComponent<GameIconControl>();
        UnityEngine.Object.Destroy(ic);
        giftImage.transform.localPosition = new Vector3(0, giftImage.transform.localPosition.y);
        giftImage.transform.localScale = Vector3.one;
        // goldimg is Bg/GoldImg, so its grandparent is the item root that holds DayCount.
        var daycount = goldimg.transform.parent.parent.Find("DayCount/Text").GetComponent<Text>();
        daycount.color = Color.gray;
        img.gameObject.SetActive(true);
        txt.gameObject.SetActive(true);
        img.sprite = ResManager.Instance.LoadSprite("LGetedLine");
        txt.text = LangUtil.GetText("Geted");
        txt.color = Color.white;
    }
    /// <summary>
    /// 可以领取的显示方案
    /// </summary>
    private void CanGet(Image img, Text txt) {
        // Adds a jumping GameIconControl to the gift icon as a visual cue for a claimable reward.
        // Geted removes it again.
        var goldImg = img.transform.parent.Find("GoldImg/Image").gameObject;
        var gic = goldImg.AddComponent<GameIconControl>();
        gic.jumpHeight = 10.0f;
        gic.squeezeJumpHeight = 8.0f;
        gic.JumpRepeat();
        img.gameObject.SetActive(true);
        txt.gameObject.SetActive(true);
        img.sprite = ResManager.Instance.LoadSprite("LCanGetLine");
        txt.text = LangUtil.GetText("CanGet");
        txt.color = Color.black;
    }
    /// <summary>
    /// 即将可以领取的显示方案
    /// </summary>
    private void WillGet(Image img, Text txt) {
        // Marks the day after the current streak day, which is not claimable yet.
        img.gameObject.SetActive(true);
        txt.gameObject.SetActive(true);
        img.sprite = ResManager.Instance.LoadSprite("LWillGetLine");
        txt.text = LangUtil.GetText("WillGet");
        txt.color = Color.black;
    }
    /// <summary>
    /// 最后一天显示方案
    /// </summary>
    private void LastDay(Image img, Text txt)
    {
        // Only the background and the state line change. The state image and text stay hidden
        // unless another state method turns them on.
        var bgImg = img.transform.parent.GetComponent<Image>();
        bgImg.sprite = ResManager.Instance.LoadSprite("LWillGetBg");
        img.sprite = ResManager.Instance.LoadSprite("LWillGetLine");
        bgImg.SetNativeSize();
    }
    /// <summary>
    /// 领取按钮点击方法
    /// </summary>
    private void LoginClick() {
        // Today's date is marked as claimed before the rewards are handed out.
        SaveLoginDicData();
        // Appends one claimed entry for each unclaimed day. Example: lastDayCount 4 and
        // _maxLoginIndex 2 append 2 entries, so LoginList.Count becomes 4. The same LoginData
        // instance is appended each time.
        var index = lastDayCount - _maxLoginIndex;
        var saveloginData = new LoginData();
        for (var i = 0; i < index; i++)
        {
            saveloginData.IsLogin = true;
            GlobalData.LoginList.Add(saveloginData);
        }
        SaveLoginListData();
        
        // With a video ad ready, the tips panel offers the ad and shows the multiplied amount.
        // CalculateGetGold still uses the old _maxLoginIndex here, so it sums exactly the days
        // just appended. Without an ad, the gold is paid out straight away.
        if (PGSdk.IsAdLoaded(PGSdkAdsType.Video))
        {
            var _ui = UIManager.Instance.OpenView("UITipsPanel") as UITipsPanel;
            GlobalData.CanGetGoldCount = CalculateGetGold()*GlobalData.LoginWatchADGold;
            _ui.ShowPanel(UITipsPanel.ShowPanelType.LoginWatchAD);
        }
        else
        {
            JustLogin();
        }
        WatchedAD();
    }

    /// <summary>
    /// Greys out every item up to the current streak day, but only once today is marked as claimed.
    /// </summary>
    private void WatchedAD()
    {
        if (MineGameControl.Instance.TodayIsLogin())
        {

            for (int i = 0; i < LoginContent.transform.childCount; i++)
            {
                if (i+1 <= lastDayCount)
                {
                    var loginItem = LoginContent.transform.GetChild(i).gameObject;
                    
                    var img = loginItem.transform.Find("Bg/GetImgBg").GetComponent<Image>();//获取显示是否被领取的图片
                    var txt = img.transform.Find("Text").GetComponent<Text>();//获取显示是否被领取的文字
                    
                    Geted(img, txt);
                }
            }
        }
    }
    /// <summary>
    /// Sums the rewards for the unclaimed days _maxLoginIndex+1 through lastDayCount. Example:
    /// _maxLoginIndex 2 and lastDayCount 4 gives LoginDic[3] + LoginDic[4]. With no streak and no
    /// claims, it gives LoginDic[1].
    /// </summary>
    private int CalculateGetGold()
    {
        var gold = 0;
        if (HaveNoLogin())
        {
            gold = GlobalData.LoginDic[1];
            return gold;
        }
        for (var i = 1; _maxLoginIndex + i < lastDayCount + 1; i++)
        {
            gold += GlobalData.LoginDic[_maxLoginIndex + i];
            
        }
        return gold;
    }
    /// <summary>
    ///     保存签到任务数据
    /// </summary>
    public void SaveLoginDicData() {
        // The keys are copied to a list first, so the dictionary is not written while it is being
        // enumerated.
        List<string> keys = new List<string>();
        foreach (KeyValuePair<string,bool> kv in GlobalData.TodayIsLogingDic) {
            keys.Add(kv.Key);
        }

        for (int i=0;i< keys.Count;i++) {
            GlobalData.TodayIsLogingDic[keys[i]] = true;
        }
        // Every earlier date and today's GameDateKey are set to true, and the whole dictionary is
        // saved as JSON under "LoginDataJs".
        GlobalData.TodayIsLogingDic[MineGameControl.Instance.GameDateKey()] = true;
        var loginDataJs = JsonWriter.Serialize(GlobalData.TodayIsLogingDic);
        StorageUtil.SetString("LoginDataJs", loginDataJs);
    }
    /// <summary>
    ///     保存签到任务数据
    /// </summary>
    public void SaveLoginListData()
    {
        //保存任务表
        var loginListJs = JsonWriter.Serialize(GlobalData.LoginList);
        // Called after each change to GlobalData.LoginList, so the stored "LoginListJs" stays in
        // step with memory.
        StorageUtil.SetString("LoginListJs", loginListJs);
    }

    public void JustLogin()
    {
        // The claim button is swapped for the close button before the animations start, so the
        // claim cannot be started twice.
        ChangePanel();
        if (HaveNoLogin()) {
            // First claim with no streak: ItemList[lastDayCount - 1] is ItemList[0]. After its
            // animation, LoginDic[1] gold is added and the panel closes.
            MineGameControl.Instance.OtherAnim("GoldImg", ItemList[lastDayCount - 1], MineGameControl.Instance.ToolsGoldObj.transform.position,
                () =>
                {
                    MineGameControl.Instance.ChangeGold(GlobalData.LoginDic[1]);
                    BackClick();
                });//生成动画金币
        } else {
            // One flying-gold animation for each unclaimed day. Example: _maxLoginIndex 2 and
            // lastDayCount 4 animate items 2 and 3 and add LoginDic[3] and LoginDic[4].
            for (var i = _maxLoginIndex; i < LoginContent.transform.childCount; i++) {
                if (i < lastDayCount) {
                    // The for-loop variable is shared across iterations, so each closure gets its
                    // own copy of the index.
                    int index = i;
                    MineGameControl.Instance.OtherAnim("GoldImg", ItemList[index], MineGameControl.Instance.ToolsGoldObj.transform.position,
                        () =>
                        {
                            var gainGold = GlobalData.LoginDic[index + 1];
                            MineGameControl.Instance.ChangeGold(gainGold);
                            // Only the callback of the last unclaimed day closes the panel.
                            if (index == lastDayCount - 1)
                            {
                                BackClick();
                            }
                        });//生成动画金币

                }
            }
        }
        
    }

    /// <summary>
    /// 改变领取状态
    /// </summary>
    public void ChangePanel() {
        LoginBtn.gameObject.SetActive(false);//--领取按钮不显示
        CloseBtn.gameObject.SetActive(true);//--关闭按钮显示
    }

    /// <summary>
    /// Gives other code the current streak day count.
    /// </summary>
    public int GetLastDayCount()
    {
        return lastDayCount;
    }

   /// <summary>
   /// True only for a streak on its first day with no claims recorded.
   /// </summary>
   private bool HaveNoLogin()
    {
        if (lastDayCount == 1 && GlobalData.LoginList.Count==0) {
            return true;
        }
        return false;
    }
    #endregion

    #region 购买金币体力

    /// <summary>
    ///     显示充值面板
    /// </summary>
    public void ShowPanel(BuyType type)
    {
        // Type is stored first so the tab checks in WantBuyGold and WantBuyPower see the new tab.
        Type = type;
        ClearContent();
        switch (type)
        {
            case BuyType.Gold:
                ShowGold();
                break;
            case BuyType.Power:
                ShowPower();
                break;
        }

        ShowTitlePanel(PanelType.Store);
        // Clearing Showing lets the buy, ad and back handlers react to clicks again. The reward
        // callbacks depend on this when they end by calling ShowPanel.
        MineGameControl.Instance.Showing = false;
    }


    /// <summary>
    /// Store mode shows the small title and Login mode shows the title panel. Each drops from its
    /// saved start position to its target marker with an elastic ease over 0.5 seconds.
    /// </summary>
    void ShowTitlePanel(PanelType type)
    {
        switch (type)
        {
            case PanelType.Store:
                _titlePanel.SetActive(false);
                _titleObj.SetActive(true);
                MineGameControl.Instance.PanelDownAnim(_titleObj, _objPos, _objTargetPos.transform.position, 0.5f,
                    Ease.OutElastic, () => { });
                break;
            case PanelType.Login:
                _titleObj.SetActive(false);
                _titlePanel.SetActive(true);
                _titlePanel.transform.Find("Title").GetComponent<Text>().text = LangUtil.GetText("LastLogin");
                MineGameControl.Instance.PanelDownAnim(_titlePanel, _panelPos, _panelTargetPos.transform.position, 0.5f,
                    Ease.OutElastic, () => { });
                break;
        }
    }


    /// <summary>
    ///     显示购买金币
    /// </summary>
    private void ShowGold()
    {
        // The toolbar is set to the store layout here as well, so it is correct when the gold tab
        // is opened from inside the panel.
        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InBuyPanel);
        Title.text = LangUtil.GetText("BuyGold");
        if (GoldPanel.Count > 0)
        {
            // ClearContent also hid the free items, so the three free-item methods run again.
            // WatchAdGetGold loads a new item each time its checks pass, while ShareGetGold and
            // GoodToGetGold reactivate the item they already built.
            for (var i = 0; i < GoldPanel.Count; i++) GoldPanel[i].SetActive(true);
            //限时免费领体力和限时免费领取金币只加一次
            WatchAdGetGold();
            ShareGetGold();
            GoodToGetGold();
        }
        else
        {
            // Builds one item for each price in GlobalData.GoldMoney. At NoADIndex the remove-ads
            // item is built instead, which keeps GoldBtnlist in product index order.
            for (var i = 0; i < GlobalData.GoldMoney.Count; i++)
            {
                if (i == GlobalData.NoADIndex)
                {
                    PayForNoADItem();
                }
                else
                {
                    var obj = ResManager.Instance.LoadPrefab("BuyGoldItem");
                    obj.transform.Find("Gold").GetComponent<Image>().sprite =
                        ResManager.Instance.LoadSprite("UIGoldIcon" + i); //加载金币图片
                    obj.transform.Find("AddText/Text").GetComponent<Text>().text = GlobalData.GoldCount[i]; //获取金币数量
                    // The price label is read back into money, so the click sends the same
                    // localized text that is shown on the button.
                    obj.transform.Find("BuyBtn/Text").GetComponent<Text>().text = LangUtil.GetText("Money" + (i + 1));
                    var money = obj.transform.Find("BuyBtn/Text").GetComponent<Text>().text;
                    obj.transform.Find("BuyBtn/Logo").GetComponent<Text>().text = "$";
                    // The currency sign set just above is replaced here: "￥" for Simplified
                    // Chinese and "$" for any other language.
                    if (Application.systemLanguage != SystemLanguage.ChineseSimplified) {
                        obj.transform.Find("BuyBtn/Logo").GetComponent<Text>().text = "$";
                    }
                    else {
                        obj.transform.Find("BuyBtn/Logo").GetComponent<Text>().text = "￥";
                    }

                    // Each button keeps its own copy of the index, so a click selects the product
                    // id "BuyGoldKey" plus that index.
                    var index = i;
                    var btn = obj.transform.Find("BuyBtn").GetComponent<Button>();
                    btn.onClick.AddListener(() =>
                    {
                        SpendMoney = money;
                        _produceID = GlobalData.BuyGoldDic["BuyGoldKey" + index];
                    // If TALDELOR is not logged in, the click only starts the login. PmPay runs on
                    // a click made after the login.
                    if (!TALDELOR.Instance.TaldelorIsLogin)
                    {
                        TALDELOR.Instance.Login();
                    }
                    else {
                        TALDELOR.Instance.PmPay(_produceID, SpendMoney);
                    }
                    });//添加购买按钮方法

                    GoldBtnlist.Add(btn);
                    GoldPanel.Add(obj);
                    UIUtil.SetParent(obj, Content.gameObject);
                }

            }

            //限时免费领体力和限时免费领取金币只加一次
            WatchAdGetGold();
            ShareGetGold();
            GoodToGetGold();
        }
    }

    /// <summary>
    /// Seconds since the Unix epoch in UTC, as a string. Example: one day after the epoch gives
    /// "86400".
    /// </summary>
    public string GetTimeStamp()
    {
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
    }

    /// <summary>
    /// Builds the remove-ads purchase item and puts it at the front of Content. If the purchase is
    /// already recorded, the button is disabled and made transparent, and its label reads as owned.
    /// </summary>
    public void PayForNoADItem() {
        var obj = ResManager.Instance.LoadPrefab("BuyGoldItem");
        var img = obj.transform.Find("Gold").GetComponent<Image>();
        img.sprite = ResManager.Instance.LoadSprite("ADS");
        img.transform.localPosition = Vector3.zero;
        img.transform.localScale = new Vector3(1.5f, 1.5f);
        img.SetNativeSize();
        obj.transform.Find("AddText").gameObject.SetActive(false);
        shareBtn = obj.transform.Find("BuyBtn").GetComponent<Button>();
        var payText = shareBtn.transform.Find("Text").GetComponent<Text>();
        payText.text = LangUtil.GetText("NoADMoney");
        UIUtil.SetParent(obj, Content.gameObject);
        MineGameControl.Instance.ScrollToLeft = true; //用来滑动容器
        var logo = shareBtn.transform.Find("Logo").gameObject;
        if (Application.systemLanguage != SystemLanguage.ChineseSimplified) {
            logo.GetComponent<Text>().text = "$";
        }
        else {
            logo.GetComponent<Text>().text = "￥";
        }
        logo.SetActive(true);
        obj.transform.SetAsFirstSibling();
        var redbg = obj.transform.Find("Red").gameObject;
        redbg.SetActive(true);
        var redE = redbg.transform.Find("Text").GetComponent<Text>();
        redE.text = LangUtil.GetText("PayForNoAD");
        redE.font = Font.CreateDynamicFontFromOSFont("Arial", 40);
        redE.fontSize = 40;
        redE.alignment = TextAnchor.MiddleCenter;
        redE.transform.localPosition = new Vector3(-44f, 28f, 0f);
        if (GlobalData.PayForNoAD)
        {
            //买过取消广告情况
            UIUtil.SetAlpha(shareBtn.GetComponent<Image>(),0);
            payText.font = Font.CreateDynamicFontFromOSFont("Arial", 35);
            payText.text = LangUtil.GetText("IsNoAD");
            payText.fontSize = 35;
            logo.SetActive(false);
            shareBtn.enabled = false;
            payText.alignment = TextAnchor.MiddleCenter;
            payText.transform.localPosition = Vector3.zero;
        }
        shareBtn.onClick.AddListener(() =>
        {
            // Price and product id come from GlobalData, not from the label. The login-or-pay flow
            // is the same as for the gold packs.
            SpendMoney = GlobalData.NoADMoney.ToString();
            _produceID = GlobalData.NoADProductID;
            if (!TALDELOR.Instance.TaldelorIsLogin)
            {
                TALDELOR.Instance.Login();
            }
            else {

                TALDELOR.Instance.PmPay(_produceID,SpendMoney);
            }
        });//添加购买按钮方法
        // The button is not added again if it is already in the list; otherwise it is appended
        // together with its object for ShowGold to reuse.
        for (var i = 0; i < GoldBtnlist.Count; i++)
        {
            if (GoldBtnlist[i].gameObject.Equals(shareBtn.gameObject)) return;
        }

        GoldBtnlist.Add(shareBtn);
        GoldPanel.Add(obj);
    }

    /// <summary>
    /// 充值回调方法
    /// </summary>
    /// <param name="productId">Purchased product identifier.</param>
    public void BuyGoldHandler(string productId)
    {
        // PGSdk calls this after a successful purchase. The loop finds the product's index by
        // comparing the id with each "BuyGoldKey" entry, and incomeIndex stays -1 if none matches.
        Debug.Log("回调的商品ID是：" + productId);
        var incomeIndex = -1;
        for (var i = 0; i < GlobalData.BuyGoldHandlerDic.Count; i++)
        {
            if (productId == GlobalData.BuyGoldDic["BuyGoldKey" + i])
            {
                incomeIndex = i;
                
                Debug.Log("我的id:"+GlobalData.BuyGoldDic["BuyGoldKey" + i]);
                break;
            }
        }
        // A remove-ads purchase updates the item to its owned look and saves the flag through
        // CloseAllInterstitial. No gold is credited.
        if (incomeIndex == GlobalData.NoADIndex)
        {
            var payText = GoldBtnlist[GlobalData.NoADIndex].transform.Find("Text").GetComponent<Text>();
            var btn = payText.transform.parent.GetComponent<Button>();
            btn.enabled = false;
            UIUtil.SetAlpha(btn.GetComponent<Image>(), 0);
            var logo = payText.transform.parent.Find("Logo").gameObject;
            logo.SetActive(false);
            shareBtn.enabled = false;
            payText.font = Font.CreateDynamicFontFromOSFont("Arial", 35);
            payText.text = LangUtil.GetText("IsNoAD");
            payText.fontSize = 35;
            payText.alignment = TextAnchor.MiddleCenter;
            payText.transform.localPosition = Vector3.zero;
            CloseAllInterstitial();
            return;
        }


        // Gold is credited inside the animation callback, so the total changes when the coins
        // reach the toolbar icon. The amount comes from BuyGoldHandlerDic for the product id.
        if (incomeIndex >= 0)
        {
            MineGameControl.Instance
                .OtherAnim("GoldImg", GoldBtnlist[incomeIndex].gameObject,
                    MineGameControl.Instance.GoldImg.transform.position,
                    () => {
                        GlobalData.RemainGold += GlobalData.BuyGoldHandlerDic[productId];
                        MineGameControl.Instance.SetCount("MineGold", GlobalData.RemainGold);
                        MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
                    });
        }
    }

    /// <summary>
    ///     显示购买体力
    /// </summary>
    private void ShowPower()
    {
        // Like the gold tab, the power items are built only once and reactivated on later visits.
        Title.text = LangUtil.GetText("BuyPower");
        if (PowerPanel.Count > 0)
        {
            for (var i = 0; i < PowerPanel.Count; i++) PowerPanel[i].SetActive(true);
            return;
        }

        var data = TableManager.Instance.GetTable("BuyPower");
        var powerInfoList = new List<string>();//体力需要金币数
        var powerList = new List<string>();//体力获取量
        // The rows of the "BuyPower" table are read by the string keys "0" to "n-1". NeedGold is
        // the price in gold and GetPower is the amount of power.
        for (int i = 0; i < data.table.Count; i++)
        {
            powerInfoList.Add(data.table[i.ToString()]["NeedGold"]);
            powerList.Add(data.table[i.ToString()]["GetPower"]);
        }

        for (var i = 0; i < data.table.Count; i++)
        {
            var obj = ResManager.Instance.LoadPrefab("BuyPowerItem");
            var img = obj.transform.Find("Power").GetComponent<Image>();
            img.sprite = ResManager.Instance.LoadSprite("Vigour" + i); //加载图片
            img.SetNativeSize();
            obj.transform.Find("AddText/Text").GetComponent<Text>().text = powerList[i]; //获取体力数量
            obj.transform.Find("BuyBtn/Text").GetComponent<Text>().text = powerInfoList[i];
            obj.transform.Find("BuyBtn/Gold").gameObject.SetActive(true);//显示购买体力需要的金币图片
            var buyBtn = obj.transform.Find("BuyBtn").GetComponent<Button>();
            // Both values are parsed when the items are built, so a table value that is not an
            // integer throws here, not on click.
            var powerCount = int.Parse(powerList[i]);
            var goldCount = int.Parse(powerInfoList[i]);
            buyBtn.onClick.AddListener(() => {
                // Clicks are ignored while another reward or purchase animation holds the Showing
                // flag.
                if (!MineGameControl.Instance.Showing) {
                    MineGameControl.Instance.BtnClickAnim(buyBtn.gameObject, () =>
                    {
                        //--如果需要金币数小于持有金币数
                        if (goldCount <= GlobalData.RemainGold)
                        {
                            MineGameControl.Instance.GameLog("BuyPowerLog",
                                MineGameControl.Instance.GameLogData(PlayGameData.BuyPowerLogDic, "BuyPowerLog", MineGameControl.Instance.BuyPower(powerCount)));
                            GoldClick(buyBtn.gameObject, goldCount, powerCount, () => { });//点击需要金币查看购买体力方法
                        }
                        else//如果需要金币数大于于持有金币数跳转到购买金币广告窗口
                        {
                            // Without enough gold, the gold store opens instead.
                            ShowPanel(BuyType.Gold);
                        }
                    });
                }
            });//添加购买体力按钮方法
            // The button and item are cached for the reuse path at the top of this method.
            PowerBtnlist.Add(buyBtn);
            PowerPanel.Add(obj);
            UIUtil.SetParent(obj, Content.gameObject);
        }
    }

    /// <summary>
    /// Saves the remove-ads purchase in storage and in GlobalData. PayForNoADItem reads the flag
    /// when it builds the item.
    /// </summary>
    public void CloseAllInterstitial() {
        StorageUtil.SetInt("PayForNoAD", 1);
        GlobalData.PayForNoAD = true;
    }
    /// <summary>
    /// 观看广告领取金币
    /// </summary>
    private void WatchAdGetGold()
    {
        // Today's number of watched ads. GlobalData.WatchADInfoDic holds one reward for each
        // watch, indexed by that count. Example: 3 rewards and 2 watches today shows
        // WatchADInfoDic[2]. After the third watch the item is no longer built.
        int adCount = 0;
        if (GlobalData.WatchAdDic.ContainsKey(MineGameControl.Instance.WatchAdDate()))
        {
            adCount = GlobalData.WatchAdDic[MineGameControl.Instance.WatchAdDate()];
        }
        if (adCount >= GlobalData.WatchADInfoDic.Count) return;//当前广告观看次数小于总观看次数才可显示购买条目
        // If no video ad is loaded, the item is not built at all.
        if (!PGSdk.IsAdLoaded(PGSdkAdsType.Video)) {
            return;
        }//视频广告无资源就不显示购买条目
        WatchAdObj = ResManager.Instance.LoadPrefab("BuyGoldItem");
        var img = WatchAdObj.transform.Find("Gold").GetComponent<Image>();
        img.sprite = ResManager.Instance.LoadSprite("UIGoldIcon" + 0); //加载金币图片
        img.SetNativeSize();
        var addText = WatchAdObj.transform.Find("AddText/Text").GetComponent<Text>();
        addText.text = GlobalData.WatchADInfoDic[adCount].ToString();//获取金币数量
        var btn = WatchAdObj.transform.Find("BuyBtn").GetComponent<Button>();
        var btnText = btn.transform.Find("Text").GetComponent<Text>();
        btnText.text = LangUtil.GetText("WatchAd");
        btnText.alignment = TextAnchor.MiddleCenter;
        btnText.font = Font.CreateDynamicFontFromOSFont("Arial", 35);
        btnText.transform.localPosition = new Vector3(0f, 10f, 0f);
        btnText.horizontalOverflow = HorizontalWrapMode.Overflow;
        btn.transform.Find("Logo").gameObject.SetActive(false);      
        // The item is not added to GoldPanel. ClearContent hides it, and the next ShowGold call
        // builds a new one.
        UIUtil.SetParent(WatchAdObj, Content.gameObject);
        WatchAdObj.transform.SetAsFirstSibling();
        var redbg = WatchAdObj.transform.Find("Red").gameObject;
        redbg.SetActive(true);
        redbg.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Free");
        MineGameControl.Instance.ScrollToLeft = true; //用来滑动容器
        btn.onClick.AddListener(() => {
            if (!MineGameControl.Instance.Showing)
            {
                // Runs after the ad. It raises today's watch count, sets Showing so further clicks
                // are ignored, and plays the coin animation. The payout uses the adCount captured
                // when the item was built, which is the value on the label. ShowPanel then redraws
                // the gold tab, which clears Showing and may offer the next reward.
                MineGameControl.Instance.AfterWatchAd(PGSdkAdsType.Video,() =>
                {
                    if (GlobalData.WatchAdDic.ContainsKey(MineGameControl.Instance.WatchAdDate()))
                    {
                        GlobalData.WatchAdDic[MineGameControl.Instance.WatchAdDate()]++;
                    }
                    else {
                        GlobalData.WatchAdDic.Add(MineGameControl.Instance.WatchAdDate(), 1);
                    }
                    MineGameControl.Instance.RemarkWatchCount();
                    MineGameControl.Instance.Showing = true;
                    GetFreePower(btn.gameObject, () =>
                    {
                        MineGameControl.Instance.ChangeGold(GlobalData.WatchADInfoDic[adCount]);
                        var todayCount = StorageUtil.GetInt("TodayWatchADCount") + 1;
                        StorageUtil.SetInt("TodayWatchADCount", todayCount);
                        ShowPanel(BuyType.Gold);
                    });
                });
            }
        });
    }
    /// <summary>
    /// 分享领取金币
    /// </summary>
    private void ShareGetGold() {
        //一天只能一次的判断
        if (DateTime.Now.ToString("yy-MM-dd") != ZJFramework.StorageUtil.GetString("Today"))
        {
            // Shown only while the stored "Today" string differs from today's "yy-MM-dd" date.
            // ShareToGetPower writes that date, which hides the item for the rest of the day.
            if (ShareObj == null) {
                ShareObj = ResManager.Instance.LoadPrefab("BuyGoldItem");
                var img = ShareObj.transform.Find("Gold").GetComponent<Image>();
                img.sprite = ResManager.Instance.LoadSprite("UIGoldIcon" + 0); //加载金币图片
                img.SetNativeSize();
                ShareObj.transform.Find("AddText/Text").GetComponent<Text>().text =
                    GlobalData.ShareGame.ToString(); //获取金币数量
                shareBtn = ShareObj.transform.Find("BuyBtn").GetComponent<Button>();
                var shareText = shareBtn.transform.Find("Text").GetComponent<Text>();
                shareText.text = LangUtil.GetText("GetFreePower");
                shareText.font = Font.CreateDynamicFontFromOSFont("Arial", 35);
                shareText.alignment = TextAnchor.MiddleCenter;
                shareText.transform.localPosition = new Vector3(0f, 10f, 0f);
                UIUtil.SetParent(ShareObj, Content.gameObject);
                MineGameControl.Instance.ScrollToLeft = true; //用来滑动容器
                shareBtn.transform.Find("Logo").gameObject.SetActive(false);

                ShareObj.transform.SetAsFirstSibling();
                var redbg = ShareObj.transform.Find("Red").gameObject;
                redbg.SetActive(true);
                redbg.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Free");
                shareBtn.onClick.AddListener(() =>
                {
                    if (!MineGameControl.Instance.Showing)
                    {
                        // Showing blocks clicks from the moment the share starts until the
                        // one-second delay clears it.
                        MineGameControl.Instance.Showing = true;
                        if (!shareHandlerAdded)
                        {
                            shareHandlerAdded = true;
                            PGSdk.AddShareSuccessHandler(a => { MineGameControl.Instance.ShareCallBack(); });//分享完成方法
                        }
                        MineGameControl.Instance.UtilShowShareImg("", null, ShareTextType.None, 0, 0, true);

                        DelayEventManager.Instance.DoSomeThing(1.0f, () =>
                        {
                            MineGameControl.Instance.Showing = false;
                        });
                    }
                });
            }
            else
            {
                ShareObj.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 分享获得体力方法
    /// </summary>
    public void ShareToGetPower() {
        // The reward is paid only while GlobalData.GetPower is 0; it is set to the share amount
        // right away, so a second callback pays nothing.
        if (GlobalData.GetPower == 0) {
            GlobalData.GetPower = GlobalData.ShareGame;
            ZJFramework.StorageUtil.SetString("Today", DateTime.Now.ToString("yy-MM-dd"));
            // The animation starts from shareBtn, and its callback closes the panel, switches the
            // toolbar to the level-select layout and adds the gold.
            GetFreePower(shareBtn.gameObject, () =>
            {
                UIManager.Instance.CloseView("BuyPanel");
                MineGameControl.Instance.ShowTools(MineGameControl.Instance.gameObject,MineGameControl.ToolsType.InSelect);
                MineGameControl.Instance.ChangeGold(GlobalData.ShareGame);
            });
        }
    }
    /// <summary>
    /// 给个好评领金币
    /// </summary>
    public void GoodToGetGold() {
        // Offered only until the player has tapped it once (stored as "PointLike") and only while
        // the SDK configuration enables the rating button.
        if (StorageUtil.GetInt("PointLike") == 0 && PGSdk.sdkInstance.gameConfig.isEvaluateButton)
        {
            if (GoodObj == null) {
                GoodObj = ResManager.Instance.LoadPrefab("BuyGoldItem");
                var img = GoodObj.transform.Find("Gold").GetComponent<Image>();
                img.sprite = ResManager.Instance.LoadSprite("UIGoldIcon" + 0); //加载金币图片
                img.SetNativeSize();
                GoodObj.transform.Find("AddText/Text").GetComponent<Text>().text =
                    GlobalData.LikeGame.ToString(); //获取金币数量
                likeBtn = GoodObj.transform.Find("BuyBtn").GetComponent<Button>();
                var likeTextB = likeBtn.transform.Find("Text").GetComponent<Text>();
                likeTextB.text = LangUtil.GetText("LikeGame");
                likeTextB.font = Font.CreateDynamicFontFromOSFont("Arial", 35);
                likeTextB.alignment = TextAnchor.MiddleCenter;
                likeTextB.transform.localPosition = new Vector3(0f, 10f, 0f);
                UIUtil.SetParent(GoodObj, Content.gameObject);
                MineGameControl.Instance.ScrollToLeft = true;//用来滑动容器
                likeBtn.transform.Find("Logo").gameObject.SetActive(false);
                
                GoodObj.transform.SetAsFirstSibling();
                GoodObj.transform.Find("Red").gameObject.SetActive(true);
                likeBtn.onClick.AddListener(() => {
                    // The flag is saved before the rating page opens, so repeated taps pay
                    // nothing. The one-second delay comes before the payout. The ShowPanel call at
                    // the end no longer reactivates this item, because the flag is now set.
                    if (StorageUtil.GetInt("PointLike") == 0) {
                        StorageUtil.SetInt("PointLike", 1);
                        PGSdk.OpenEvaluateUrl();
                        //好评后延时发放，防止玩家马上关闭应用
                        DelayEventManager.Instance.DoSomeThing(1.0f, () => {
                            MineGameControl.Instance.OtherAnim("GoldImg", likeBtn.gameObject, MineGameControl.Instance.GoldImg.transform.position,
                                () => {
                                GlobalData.RemainGold += GlobalData.LikeGame;
                                MineGameControl.Instance.SetCount("MineGold", GlobalData.RemainGold);//给用户钱
                                MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
                                    //已经好评了再次点击显示免费金币
                                    ShowPanel(BuyType.Gold);
                            });//生成动画金币
                        });
                    }
                });//添加购买按钮方法
            }
            else {
                GoodObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Builds a restore-purchases item at the end of Content that calls PGSdk.RestorePatment. It
    /// reuses the likeBtn field, and the item is not cached in GoldPanel.
    /// </summary>
    public void RestorePayment() {
        RestoreItem = ResManager.Instance.LoadPrefab("BuyGoldItem");
        var img = RestoreItem.transform.Find("Gold").GetComponent<Image>();
        img.sprite = ResManager.Instance.LoadSprite("Restore");
        img.SetNativeSize();
        img.transform.localPosition = new Vector3(0f, 70f, 0f);
        RestoreItem.transform.Find("AddText").gameObject.SetActive(false);
        likeBtn = RestoreItem.transform.Find("BuyBtn").GetComponent<Button>();
        var likeTextB = likeBtn.transform.Find("Text").GetComponent<Text>();
        likeTextB.text = LangUtil.GetText("RestorePayment");
        likeTextB.font = Font.CreateDynamicFontFromOSFont("Arial", 35);
        likeTextB.alignment = TextAnchor.MiddleCenter;
        likeTextB.transform.localPosition = new Vector3(0f, 10f, 0f);
        UIUtil.SetParent(RestoreItem, Content.gameObject);
        MineGameControl.Instance.ScrollToLeft = true;//用来滑动容器
        likeBtn.transform.Find("Logo").gameObject.SetActive(false);
        RestoreItem.transform.Find("Red").gameObject.SetActive(false);
        likeBtn.onClick.AddListener(PGSdk.RestorePatment);//添加购买按钮方法
    }
    //免费领取金币
    public void GetFreePower(GameObject btn, Action todo) {
        MineGameControl.Instance.OtherAnim("GoldImg", btn, MineGameControl.Instance.ToolsGoldImg.transform.position,
            () => {
                GlobalData.GetGold += GlobalData.WatchAd;
                MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
                SelectLevelView.Instance.ShowPlayerData();
                todo();
            });//生成动画金币
    }

    /// <summary>
    ///     点击需要金币查看购买体力
    /// </summary>
    private void GoldClick(GameObject btn, int money, int getPower, Action todo)
    {
        // The caller has already checked that money is at most RemainGold. The gold is taken and
        // saved at once, while the power is added only when the animation finishes.
        GlobalData.RemainGold -= money;
        MineGameControl.Instance.SetCount("MineGold", GlobalData.RemainGold);//减少钱
        MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
        MineGameControl.Instance.OtherAnim("PowerImg", btn, PowerImg.transform.position,
            () => {
            MineGameControl.Instance.ChangePower(getPower);//增加体力
            MineGameControl.Instance.ShowPowerData(MineGameControl.Instance.ToolsPower,
                MineGameControl.Instance.ToolsTotalPower);
            SelectLevelView.Instance.ShowPlayerData();
            todo();
        });//生成动画体力
    }
    #endregion


    /// <summary>
    /// Hides the panel object after the base close logic.
    /// </summary>
    public override void Close()
    {
        base.Close();
        GO.SetActive(false);
    }

    public void BackClick()
    {
        // Ignored while the Showing flag is set. Otherwise it shows the level-select voice button
        // again, which Show hid, then closes the view and refreshes the main panel.
        if (!MineGameControl.Instance.Showing)
        {
            if (UIManager.Instance.GetView("UISelectLevel") != null)
            {
                SelectLevelView.Instance.BtnVoice.gameObject.SetActive(true);
            }
            UIManager.Instance.CloseView("BuyPanel"); 
            MineGameControl.Instance.RefreshPanel();
        }
    }

    /// <summary>
    /// Explicit values 1 and 2 leave 0 unused, so a fresh Type field matches neither tab.
    /// </summary>
    public enum BuyType
    {
        Gold = 1,
        Power = 2
    }

    /// <summary>
    /// Chooses which title object ShowTitlePanel animates.
    /// </summary>
    public enum PanelType
    {
        Store,
        Login
    }

}
