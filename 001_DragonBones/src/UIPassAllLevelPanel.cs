/*
 * Fills the all-levels-complete panel once in InitUI: a localised title, a line with the earned
 * star count taken from MineGameControl's ToolsStar text over the maximum of three stars per
 * level, and a localised back-button label.
 */
using UnityEngine;
using UnityEngine.UI;
using ZJFramework;
using System.Text;

public class UIPassAllLevelPanel : ViewBase
{
    Text _title;
    Text _content;
    Text _btnText;

    public override void InitUI(GameObject go)
    {
        base.InitUI(go);

        _title = FindGO("Title/Title").GetComponent<Text>();
        _title.text = ZJFramework.LangUtil.GetText("PassAlTitle");

        _content = FindGO("Content/Text").GetComponent<Text>();
        StringBuilder sb = new StringBuilder();
        // The line reads label, colon, stars, slash, maximum; with ALL_LEVEL at 20 and ToolsStar
        // showing 45, the numbers part is 45/60.
        sb.Append(LangUtil.GetText("PassAlStarCount") + ":" + MineGameControl.Instance.ToolsStar.text + "/" + GlobalData.ALL_LEVEL * 3);
        _content.text = sb.ToString();

        _btnText = FindGO("BackButton/Text").GetComponent<Text>();
        _btnText.text = LangUtil.GetText("PassAlBackToMenu");
    }
}
