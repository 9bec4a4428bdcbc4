/*
 * Shows the next star-count reward and lets the player claim its gold. The saved "RewardsStars"
 * count is the current key into GlobalData.StarRewardDic. UpdateContent reads that entry's target
 * and gold, and ShowContent words the panel from the counts UpdateContent left. GetRewards pays
 * out, advances the key and then either refreshes for the next reward or closes. Closing is
 * refused while MineGameControl.Showing is set.
 */
using System;

using ZJFramework;
using UnityEngine;
using UnityEngine.UI;

public class StartRewardsPanel : ViewBase
{
    Button CloseBtn;
    Button GetRewardsBtn;
    Text Title;
    Text PledgeText;
    Text NowStars;
    Text TargetStars;
    Text GoldNum;

    /// <summary>
    /// Key into StarRewardDic, mirrored from the saved RewardsStars count; it becomes -1 once every
    /// reward is taken.
    /// </summary>
    int index;
    int TargetCount;
    int NowCount;

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);

        CloseBtn = GO.transform.Find("ButtonMainMenu").GetComponent<Button>();
        GetRewardsBtn = GO.transform.Find("Btn/PassBtn").GetComponent<Button>();
        CloseBtn.onClick.AddListener(CloseClick);
        GetRewardsBtn.onClick.AddListener(GetRewards);
        Title = GO.transform.Find("Title").GetComponent<Text>();
        PledgeText = GO.transform.Find("PledgeText4").GetComponent<Text>();
        NowStars = GO.transform.Find("Star/NowStars").GetComponent<Text>();
        TargetStars = GO.transform.Find("Star/TargetStars").GetComponent<Text>();
        GoldNum = FindGO("Gold/Text").GetComponent<Text>();
    }

    public override void Show()
    {
        base.Show();
        UpdateContent();
    }

    public void UpdateContent()
    {
        index = (int)MineGameControl.Instance.GetCount("RewardsStars");
        NowCount = GlobalData.StarCount;
        TargetCount = GlobalData.StarRewardDic[index].starCount;

        NowStars.text = (NowCount).ToString();
        TargetStars.text = TargetCount.ToString();
        GoldNum.text = GlobalData.StarRewardDic[index].goldCount.ToString();
    }

    /// <summary>
    /// Depends on NowCount and TargetCount from the last UpdateContent call; for example, 30 stars
    /// against a target of 40 shows a shortfall of 10.
    /// </summary>
    public void ShowContent()
    {
        MineGameControl.Instance.ShowTools(GO, MineGameControl.ToolsType.InStarRewardPanel);
        Title.text = LangUtil.GetText("StarRewardsTitle");
        if (NowCount >= TargetCount)
        {
            PledgeText.text = LangUtil.GetText("CanGetRewards");
            GetRewardsBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("GetStar");
        }
        else
        {
            GetRewardsBtn.transform.Find("Text").GetComponent<Text>().text = LangUtil.GetText("Quiz");
            PledgeText.text = string.Format(LangUtil.GetText("TargetStarCount"), TargetCount - NowCount);
        }
    }

    void GetRewards()
    {
        // Pays out only when the target is met and no animation is running; any other click just
        // closes the panel.
        if (NowCount >= TargetCount && !MineGameControl.Instance.Showing)
        {
            MineGameControl.Instance.OtherAnim("GoldImg", GetRewardsBtn.gameObject, MineGameControl.Instance.GoldImg.transform.position, () =>
            {
                GlobalData.RemainGold += GlobalData.StarRewardDic[index].goldCount;
                MineGameControl.Instance.SetCount("MineGold", GlobalData.RemainGold);

                // Advances while a next key fits: with 5 rewards, index 4 becomes 5, but index 5
                // becomes -1, which is saved and disables the tools background button.
                if (index + 1 <= GlobalData.StarRewardDic.Count)
                {
                    index++;
                }
                else
                {
                    index = -1;
                    MineGameControl.Instance.SetCount("RewardsStars", index);//轮询完毕
                    MineGameControl.Instance.ToolsBgBtn.enabled = false;
                }

                // Writes the advanced key only while the saved value is positive, so once -1 is
                // stored it stays.
                if (MineGameControl.Instance.GetCount("RewardsStars") > 0)
                {
                    MineGameControl.Instance.SetCount("RewardsStars", index);
                }

                int count = (int)MineGameControl.Instance.GetCount("RewardsStars");

                Debug.Log(count);
                MineGameControl.Instance.ShowGoldData(MineGameControl.Instance.ToolsGold);
                MineGameControl.Instance.ShowStarData(MineGameControl.Instance.ToolsStar, MineGameControl.Instance.ToolsTotalStar);

                // With rewards left, the panel stays open for the next one only if StarCount
                // already reaches that reward's target; otherwise it closes.
                if (MineGameControl.Instance.ToolsBgBtn.enabled)
                {
                    if (GlobalData.StarCount >= GlobalData.StarRewardDic[index].starCount)
                    {
                        UpdateContent();
                    }
                    else
                    {
                        CloseClick();
                    }
                }
                else
                {
                    CloseClick();
                }

            });
        }
        else
        {
            CloseClick();
        }
    }

    /// <summary>
    /// After closing, asks MineGameControl to refresh its panel; nothing happens while Showing is
    /// set.
    /// </summary>
    void CloseClick()
    {
        if (!MineGameControl.Instance.Showing)
        {
            UIManager.Instance.CloseView("StartRewardsPanel");
            MineGameControl.Instance.RefreshPanel();
        }
    }
}
