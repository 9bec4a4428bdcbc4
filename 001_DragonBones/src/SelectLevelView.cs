/*
 * Builds and drives a paged level-select screen. InitUI lays out one LevelPage prefab per eight
 * levels inside a horizontal scroll content and fills each page with LevelItem buttons, stored in
 * itemDic by level number. Each item's click handler works through shared MineGameControl and
 * GlobalData state (the Showing flag, power, LevelLockDic) and then loads the level or opens an
 * unlock, pledge or power-buy panel. After a level ends, PassLevel, TrapStar and UnlockLevel
 * update the same itemDic entries and the star and gold counters. Show and Close toggle the root
 * object and the power recovery timer, and Show also scrolls to the chapter of the last level.
 */
using System;
using System.Collections.Generic;
using ZJFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class SelectLevelView : ViewBase
{
    /// <summary>
    /// Set by InitUI so other code can reach the view statically; it stays null until InitUI has
    /// run.
    /// </summary>
    public static SelectLevelView Instance;

    RectTransform contentRT;
    GameObject content;
    public Text title;

    GameObject LockPanel;

    public Button BtnVoice;

    Button LeftArrow, RightArrow;

    Text SelectTitle;
    Image VoiceImg;
    /// <summary>
    /// One-shot flag read by SetStar to force the star container visible for a pledged level;
    /// SetStar clears it on first use, so it has to be set just before the matching SetStar call,
    /// as PassLevel does.
    /// </summary>
    public bool UnlockPassLevel = false;
    /// <summary>
    /// Keyed by the 1-based level number computed in InitItem; later lookups by GlobalData.nowLevel
    /// assume that level was built here.
    /// </summary>
    public Dictionary<int, GameObject> itemDic = new Dictionary<int, GameObject>();  //界面上的小关卡Item

    /// <summary>
    /// Must run before Show or any other member, because it caches the arrows, voice icon and title
    /// that later methods use and it fills itemDic.
    /// </summary>
    public override void InitUI(GameObject go)
    {
        base.InitUI(go);
        Instance = this;

        content = FindGO("ScrollView/Viewport/Content");
        LeftArrow = FindGO("Arrow/LeftArrow").GetComponent<Button>();
        RightArrow = FindGO("Arrow/RightArrow").GetComponent<Button>();
        var leftImg = LeftArrow.transform.Find("LeftArrowImg").GetComponent<Image>();
        LeftArrow.onClick.AddListener(() =>
        {
            MineGameControl.Instance.BtnClickAnim(leftImg.gameObject, LastChapter);
        });

        var rightImg = RightArrow.transform.Find("RightArrowImg").GetComponent<Image>();
        RightArrow.onClick.AddListener(() =>
        {
            MineGameControl.Instance.BtnClickAnim(rightImg.gameObject, NextChapter);
        });

        BtnVoice = FindGO("VoiceControl").GetComponent<Button>();
        var voiceBg = BtnVoice.transform.Find("Bg").GetComponent<Image>();
        VoiceImg = BtnVoice.transform.Find("Bg/Voice").GetComponent<Image>();
        // Sets the voice icon to the current mute state before any click can toggle it.
        MusicImgControl();
        BtnVoice.onClick.AddListener(() =>
        {
            MineGameControl.Instance.BtnClickAnim(voiceBg.gameObject, MusicControl);
        });
        title = GO.transform.Find("Title").GetComponent<Text>();
        // The title starts at chapter 1; ChangeTitleIndex later replaces it and keeps
        // GlobalData.CurrentChapter in step with it.
        title.text = string.Format(LangUtil.GetText("Chapter"), 1);

        SelectTitle = FindGO("SelectTitle").GetComponent<Text>();
        SelectTitle.text = LangUtil.GetText("SelectChapter");

        contentRT = content.GetComponent<RectTransform>();
        int allLevel = GlobalData.ALL_LEVEL;
        // Ceiling division by eight levels per page: with ALL_LEVEL 20, 20 / 8 = 2, plus 1 for the
        // remainder 4, gives 3 pages, while 16 gives exactly 2.
        int pageCount = allLevel / 8 + (allLevel % 8 == 0 ? 0 : 1);
        // Makes the content pageCount times its current width, one original width per page; for
        // example, 3 pages at a width of 600 give 1800.
        contentRT.sizeDelta = new Vector2(contentRT.rect.width * pageCount, contentRT.rect.height);



        for (int p = 0; p < pageCount; p++)
        {
            var newPage = ResManager.Instance.LoadPrefab("LevelPage");
            UIUtil.SetParent(newPage, content);

            // The last page holds only the remaining levels: with 20 levels, page 2 gets 20 - 16 =
            // 4 items, and with 16 levels the last page still gets 16 - 8 = 8.
            if (p == pageCount - 1)
            {
                for (int j = 0; j < allLevel - p * 8; j++)
                {
                    InitItem(newPage, j, p);
                }
            }
            else
            {
                for (int j = 0; j < 8; j++)
                {
                    InitItem(newPage, j, p);
                }
            }
        }
    }

    #region Bottom Button Control
    /// <summary>
    /// Arrow handlers: with CurrentChapter 3, the left arrow passes 1 and the right arrow passes 3
    /// to MineGameControl.JumpToChapter, so the two values sent differ by two around the chapter
    /// shown in the title.
    /// </summary>
    void LastChapter()
    {
        MineGameControl.Instance.JumpToChapter(GlobalData.CurrentChapter - 2);
    }

    void NextChapter()
    {
        MineGameControl.Instance.JumpToChapter(GlobalData.CurrentChapter);
    }

    /// <summary>
    /// Shows or hides the arrows from the scroll target's normalized horizontal position. At or
    /// below 0 only the right arrow shows, at or above 1 only the left, and strictly between both
    /// show. The edge branches run only while the arrow to hide is still active, so repeated calls
    /// at an edge change nothing.
    /// </summary>
    public void ScrollPos()
    {
        if ((ScrollViewController.Instance != null))
        {
            if (ScrollViewController.Instance.targethorizontal <= 0f && LeftArrow.gameObject.activeSelf)
            {
                LeftArrow.gameObject.SetActive(false);

                RightArrow.gameObject.SetActive(true);
            }
            else if (ScrollViewController.Instance.targethorizontal >= 1f && RightArrow.gameObject.activeSelf)
            {
                LeftArrow.gameObject.SetActive(true);

                RightArrow.gameObject.SetActive(false);
            }
            else if (ScrollViewController.Instance.targethorizontal < 1f && ScrollViewController.Instance.targethorizontal > 0f)
            {
                if (!LeftArrow.gameObject.activeSelf)
                {
                    LeftArrow.gameObject.SetActive(true);
                }
                if (!RightArrow.gameObject.activeSelf)
                {
                    RightArrow.gameObject.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Refills power to InitPower and gold to InitGold, stamps the current time in ticks as the
    /// power consumption mark, and reads the stored gold back so GlobalData.RemainGold matches the
    /// saved count.
    /// </summary>
    private void GetAllPower()
    {
        MineGameControl.Instance.ChangePower(GlobalData.InitPower);
        MineGameControl.Instance.MarkTime = DateTime.Now.Ticks;
        MineGameControl.Instance.MarkConsumePowerTime(MineGameControl.Instance.MarkTime.ToString());
        MineGameControl.Instance.ShowPowerData(MineGameControl.Instance.ToolsPower, MineGameControl.Instance.ToolsTotalPower);

        MineGameControl.Instance.SetCount("MineGold", GlobalData.InitGold);
        GlobalData.RemainGold = (int)MineGameControl.Instance.GetCount("MineGold");
        MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
    }
    #endregion

    #region Init Level
    void InitItem(GameObject newPage, int j, int p)
    {
        GameObject item = ResManager.Instance.LoadPrefab("LevelItem");
        UIUtil.SetParent(item, newPage);
        item.transform.localScale = Vector3.one;
        // Level numbers are 1-based and continue across pages: page 1, slot 2 gives 2 + 8 + 1 =
        // 11.
        int index = j + p * 8 + 1;

        itemDic[index] = item;

        //关卡数
        Text levelText = item.transform.Find("LevelText").GetComponent<Text>();
        levelText.text = index.ToString();
        // Levels up to GlobalData.maxLevel show their number; later ones show the lock icon
        // instead.
        bool unlock = index <= GlobalData.maxLevel;
        var icon = item.transform.Find("Lock").gameObject;
        icon.SetActive(!unlock);
        levelText.gameObject.SetActive(unlock);

        //如果存档里面有数据，就执行后面的代码，否则执行else中你代码
        if (GlobalData.save.ContainsKey(index))
        {
            SetStar(item, GlobalData.save[index].star, index);
        }
        else
        {
            // Zero stars with index 0 hides all three stars, and the container is forced visible
            // only when save holds key 0 or UnlockPassLevel is set.
            SetStar(item, 0, 0);
        }

        // Pledged levels get a TrapStar badge under Glass that shows how many stars were pledged.
        // PledgeStarCountDic needs an entry for every id in PassLevelId, and IsShowGlass later
        // removes the badge once the id leaves that list.
        if (GlobalData.PassLevelId.Contains(index))
        {
            GameObject pledge = ResManager.Instance.LoadPrefab("TrapStar");
            UIUtil.SetParent(pledge, item.transform.Find("Glass").gameObject);
            pledge.transform.Find("PledgeStarCount").GetComponent<Text>().text = GlobalData.PledgeStarCountDic[index].ToString();
        }

        item.transform.GetComponent<Button>().onClick.AddListener(delegate()
        {
            var clickImg = item.transform.Find("Bg").gameObject;
            // Both globals are set before any branch runs, so OnLevelClick and the panels opened
            // below read this level.
            GlobalData.CurrentGameIndex = index;
            GlobalData.nowLevel = index;
            // Level 1 skips the defeat, unlock and power checks and loads straight after the click
            // animation.
            if (index == 1)
            {
                MineGameControl.Instance.BtnClickAnim(clickImg, OnLevelClick);
            }
            else
            {
                // Once this level's defeat count reaches GlobalData.DefeatCount, a click opens the
                // pledge-star panel instead of starting the level.
                if (GlobalData.DefeatedCountDic.ContainsKey(index) && GlobalData.DefeatedCountDic[index] >= GlobalData.DefeatCount)
                {
                    UIManager.Instance.OpenView("PledgeStarPanel");
                }
                else
                {
                    // Showing blocks a second click while the first one's animation or panel is
                    // pending; each path below either clears it itself or reaches OnLevelClick,
                    // which clears it.
                    if (!MineGameControl.Instance.Showing)
                    {
                        MineGameControl.Instance.Showing = true;
                        MineGameControl.Instance.BtnClickAnim(clickImg, () => { });

                        // A level in LevelLockDic is playable and costs 3 power. The label shows
                        // the reduced value at once (10 becomes 7) while PowerAnim runs, and
                        // PowerAnim then calls OnLevelClick.
                        if (GlobalData.LevelLockDic.ContainsKey(GlobalData.CurrentGameIndex) && GlobalData.RemainPower >= 3)
                        {
                            MineGameControl.Instance.ToolsPower.text = (GlobalData.RemainPower - 3).ToString();
                            MineGameControl.Instance.PowerAnim(MineGameControl.Instance.PowerImg.gameObject,
                                clickImg.transform.position, 0, OnLevelClick);
                        }
                        else
                        {
                            //解锁关卡
                            if (!GlobalData.LevelLockDic.ContainsKey(index))
                            {
                                MineGameControl.Instance.ClickLevel = true;
                                MineGameControl.Instance.OpenUnlockPanel(index);
                                MineGameControl.Instance.Showing = false;
                            }
                            else if (GlobalData.RemainPower < 3)//体力不足
                            {
                                MineGameControl.Instance.Showing = false;
                                // Power below 3: GetPowerType is reset to 0 before the buy panel
                                // opens in power mode.
                                GlobalData.GetPowerType = 0;
                                UIBuyPanel panel = UIManager.Instance.OpenView("BuyPanel") as UIBuyPanel;
                                panel.ShowPanel(UIBuyPanel.BuyType.Power);
                            }
                        }
                    }
                }
            }
        });
    }

    /// <summary>
    /// Shows Star1 to Star3 up to starCount; for example, 2 shows Star1 and Star2 and hides Star3.
    /// The container is then forced visible when the level is saved and not pledged, or when
    /// UnlockPassLevel is set, since &amp;&amp; binds before ||. The container is never hidden
    /// here.
    /// </summary>
    public void SetStar(GameObject item, int starCount, int index = 0)
    {
        for (int i = 1; i < 4; i++)
        {
            item.transform.Find("StarContainer/Star" + i).gameObject.SetActive(i <= starCount);
        }

        if ((GlobalData.save.ContainsKey(index) && !GlobalData.PassLevelId.Contains(index) || UnlockPassLevel))
        {
            item.transform.Find("StarContainer").gameObject.SetActive(true);

            if (UnlockPassLevel)
            {
                UnlockPassLevel = false;
            }
        }
    }

    /// <summary>
    /// Both branches clear Showing and Pass, load GlobalData.CurrentGameIndex and then close the
    /// select view; the first branch only adds debug logging.
    /// </summary>
    void OnLevelClick()
    {
        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InSelect);
        if (GlobalData.CurrentGameIndex != 1 && GlobalData.LevelLockDic.ContainsKey(GlobalData.CurrentGameIndex) && GlobalData.RemainPower >= 3)
        {
            MineGameControl.Instance.Showing = false;
            GlobalData.Pass = false;
            InitGame.Instance.LoadLevel(GlobalData.CurrentGameIndex);
            Debug.Log("测试：完成加载关卡");
            UIManager.Instance.CloseView("UISelectLevel");
            Debug.Log("测试：关闭选关界面");
        }
        else
        {
            MineGameControl.Instance.Showing = false;
            GlobalData.Pass = false;
            InitGame.Instance.LoadLevel(GlobalData.CurrentGameIndex);
            UIManager.Instance.CloseView("UISelectLevel");
        }

    }
    #endregion

    /// <summary>
    /// Runs each time the view opens. It reactivates the root, scrolls to the current level's
    /// chapter, updates the power timer and drops stale pledge badges. The back-to-menu log is
    /// written only when the UIControl view exists.
    /// </summary>
    public override void Show()
    {
        base.Show();

        GO.SetActive(true);
        JumpToChapter();
        ShowPlayerData();
        IsShowGlass();
        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InSelect);

        if (UIManager.Instance.GetView("UIControl") != null)
        {
            MineGameControl.Instance.GameLog("BackToMenuLog", MineGameControl.Instance.GameLogData(PlayGameData.BackToMenuLogDic, "BackToMenuLog", MineGameControl.Instance.BackToMenu()));
        }
    }

    /// <summary>
    /// Picks a chapter from the last level by integer division by eight, so nowLevel 13 gives 1.
    /// When nowLevel is 1, the number of saved levels is used instead, so 10 saved levels also give
    /// 1.
    /// </summary>
    void JumpToChapter()
    {
        int nowLevel = 0;

        if (GlobalData.nowLevel == 1)
        {
            nowLevel = GlobalData.save.Count;
        }
        else
        {
            nowLevel = GlobalData.nowLevel;
        }

        int chapter = nowLevel / 8;

        MineGameControl.Instance.JumpToChapter(chapter);
    }

    /// <summary>
    /// Walks levels 1 to maxLevel and removes the TrapStar badge from any level no longer in
    /// PassLevelId; any Glass with children is expected to hold a child named TrapStar(Clone).
    /// </summary>
    public void IsShowGlass()
    {
        for (int i = 1; i <= GlobalData.maxLevel; i++)
        {
            if (itemDic.ContainsKey(i))
            {
                GameObject obj = itemDic[i].transform.Find("Glass").gameObject;
                if (!GlobalData.PassLevelId.Contains(i) && obj.transform.childCount > 0)
                {
                    UnityEngine.Object.Destroy(obj.transform.Find("TrapStar(Clone)").gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Shows the recovery timer while power is below InitPower and hides it once power is full;
    /// ShowTime is set here but only cleared in Close.
    /// </summary>
    public void ShowPlayerData()
    {
        //显示恢复时间
        if (GlobalData.RemainPower < GlobalData.InitPower)
        {
            MineGameControl.Instance.ToolsTimer.gameObject.SetActive(true);
            MineGameControl.Instance.ShowTime = true;
        }
        if (GlobalData.RemainPower >= GlobalData.InitPower)
        {
            MineGameControl.Instance.ToolsTimer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When newFinish is set, redraws the stars of GlobalData.nowLevel. For a pledged level it
    /// first sets UnlockPassLevel so SetStar shows the container anyway. newFinish is then cleared
    /// so later calls skip the redraw. The level must already be in both itemDic and save.
    /// </summary>
    public void PassLevel()
    {
        int last = GlobalData.nowLevel;
        if (GlobalData.newFinish)
        {
            if (GlobalData.PassLevelId.Contains(last))
            {
                UnlockPassLevel = true;
            }
            GameObject obj = itemDic[last];
            SetStar(obj, GlobalData.save[last].star, last);
            GlobalData.newFinish = false;
        }
        int current = GlobalData.nowLevel + 1;
        int starCount = 0;

        // Recomputes the star total from scratch: each saved level up to maxLevel adds its stars
        // and each pledged one subtracts its pledge, so 3 stars plus 2 stars with 1 pledged gives
        // 4.
        for (int i = 1; i < GlobalData.maxLevel + 1; i++)
        {
            if (GlobalData.save.ContainsKey(i))
            {
                starCount += GlobalData.save[i].star;
                if (GlobalData.PassLevelId.Contains(i))
                {
                    starCount -= GlobalData.PledgeStarCountDic[i];
                }
            }
        }
        MineGameControl.Instance.SetCount("MineStar", starCount);
        GlobalData.StarCount = starCount;
    }

    /// <summary>
    /// Acts only on a built item that has no save entry, so a finished level is never processed
    /// again. It reveals the number, clears newOpenLevel and adds the level to LevelLockDic, which
    /// the click handler treats as unlocked; the ContainsKey guard avoids the duplicate-key
    /// exception from Add.
    /// </summary>
    public void UnlockLevel(int newOpen)
    {
        if (itemDic.ContainsKey(newOpen) && !GlobalData.save.ContainsKey(newOpen))
        {
            GameObject item = itemDic[newOpen];
            item.transform.Find("Lock").gameObject.SetActive(false);
            item.transform.Find("LevelText").gameObject.SetActive(true);

            GlobalData.newOpenLevel = 0;
            if (!GlobalData.LevelLockDic.ContainsKey(newOpen))
            {
                GlobalData.LevelLockDic.Add(newOpen, true);
            }
        }
    }

    public void ChangeTitleIndex(int index)
    {
        // The CurrentChapter set here is the value that LastChapter and NextChapter read.
        GlobalData.CurrentChapter = index;
        title.text = string.Format(LangUtil.GetText("Chapter"), index);
    }

    public void MusicImgControl()
    {
        if (AudioManager.Instance.IsMute)
        {
            VoiceImg.sprite = ResManager.Instance.LoadSprite("UIVoice2");
        }
        else
        {
            VoiceImg.sprite = ResManager.Instance.LoadSprite("UIVoice1");
        }
    }

    /// <summary>
    /// Flips the mute flag, then redraws the icon so it matches the new state.
    /// </summary>
    public void MusicControl()
    {
        if (AudioManager.Instance.IsMute)
        {
            AudioManager.Instance.IsMute = false;
        }
        else
        {
            AudioManager.Instance.IsMute = true;
        }
        MusicImgControl();
    }

    //断开星星
    public void TrapStar(bool needGold, int star, int gold, GameObject starImg, GameObject goldImg)
    {
        // Plays the cost animations for the current level: the star animation, then the gold one,
        // or whichever alone is positive. The halo enlarge follows, and it finally unlocks
        // nowLevel + 1. With both amounts zero, nothing animates and nothing is unlocked.
        GameObject Item = itemDic[GlobalData.nowLevel];
        GameObject parent = Item.transform.Find("Glass").gameObject;

        GameObject halo = Item.transform.Find("Bg/Max").gameObject;
        if (star > 0 && gold > 0)
        {
            MineGameControl.Instance.OtherAnim("StarImg", starImg, Item.transform.position, () =>
            {
                MineGameControl.Instance.OtherAnim("GoldImg", goldImg, Item.transform.position, () =>
                {
                    MineGameControl.Instance.EnlargeStarAnim(parent, halo, () =>
                    {
                        UnlockLevel(GlobalData.nowLevel + 1);
                    });
                });
            });
        }
        else if (star > 0)
        {
            MineGameControl.Instance.OtherAnim("StarImg", starImg, Item.transform.position, () =>
            {
                MineGameControl.Instance.EnlargeStarAnim(parent, halo, () =>
                {
                    UnlockLevel(GlobalData.nowLevel + 1);
                });
            });
        }
        else if (gold > 0)
        {
            MineGameControl.Instance.OtherAnim("GoldImg", goldImg, Item.transform.position, () =>
            {
                MineGameControl.Instance.EnlargeStarAnim(parent, halo, () =>
                {
                    UnlockLevel(GlobalData.nowLevel + 1);
                });
            });
        }


        // The counters are charged immediately, not after the animations: StarCount 12 with star 4
        // stores 8, and each count is read back from MineGameControl so GlobalData mirrors the
        // saved value.
        MineGameControl.Instance.SetCount("MineStar", GlobalData.StarCount - star);
        GlobalData.StarCount = (int)MineGameControl.Instance.GetCount("MineStar");
        MineGameControl.Instance.ShowStarData(MineGameControl.Instance.ToolsStar, MineGameControl.Instance.ToolsTotalStar);

        MineGameControl.Instance.SetCount("MineGold", GlobalData.RemainGold - gold);
        GlobalData.RemainGold = (int)MineGameControl.Instance.GetCount("MineGold");
        MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
    }

    /// <summary>
    /// Stops the timer display that ShowPlayerData enabled, then hides the root.
    /// </summary>
    public override void Close()
    {
        base.Close();
        MineGameControl.Instance.ShowTime = false;

        GO.SetActive(false);
    }
}
