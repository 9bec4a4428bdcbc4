/*
 * Runs the first-play tutorial as a stage counter that Update advances. Start caches the mask,
 * anchors and title, and collects every child whose name contains "Teach". If the guide is
 * enabled, it fades in a welcome title, whose completion sets stage 1; otherwise it hides the
 * mask and the counter stays 0. Each allowed tap adds one to the counter. Each odd stage runs one
 * step (move, change person, jump, tear down) and then bumps the counter to even; the first three
 * steps allow a tap, so the next tap reaches the next step. The steps lend control buttons to
 * this object and move a single loaded frame prefab between anchors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 新手引导控制类
/// </summary>
public class GuideControl : MonoBehaviour
{
    public static GuideControl Instance;
    Text title;
    /// <summary>
    /// showGuidePanel is the stage: 1, 3, 5 and 7 are steps waiting to run, 2, 4 and 6 wait for a
    /// tap, 8 is finished.
    /// </summary>
    public int showGuidePanel = 0,guideChange = 0,guideJump = 0;
    string guidePanel;
    Transform movePos, changePos;
    GameObject panel;
    Text panelText;
    Image mask;
    bool CanTouch;//是否能进入下一个阶段
    /// <summary>
    /// Filled in hierarchy order by Start; ShowTeach indexes into it.
    /// </summary>
    List<GameObject> teachPanel;

    void Start()
    {
        Instance = this;
        transform.localScale = Vector3.one;
        teachPanel = new List<GameObject>();
        guidePanel = "GuideFrame";
        mask = transform.Find("Mask").GetComponent<Image>();
        movePos = transform.Find("GuideMove");
        changePos = transform.Find("GuideChange");
        title = transform.Find("Title").GetComponent<Text>();

        if (GlobalData.OpenGuide)
            StartCoroutine(ShowTitle(ZJFramework.LangUtil.GetText("Welcome")));
        else
            mask.gameObject.SetActive(false);

        // Any child whose name merely contains "Teach" is collected, in sibling order, so the
        // order of children decides which panel each step shows.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            if (go.name.Contains("Teach"))
            {
                teachPanel.Add(go);
            }
        }
    }

    void Update()
    {
        // A tap is counted only once per step, because CanTouch is cleared straight away and set
        // again only by the next step.
        if (CanTouch)
        {
            if (Input.GetMouseButtonDown(0))
            {
                showGuidePanel += 1;
                CanTouch = false;
            }
        }
        // Each branch moves the counter to an even value in the same frame, so a step runs exactly
        // once.
        if (showGuidePanel == 1)
        {
            GuideMove();
            showGuidePanel = 2;
        }
        if (showGuidePanel == 3)
        {
            GuideChange();
            showGuidePanel = 4;
        }
        if (showGuidePanel == 5)
        {
            GuideJump();
            showGuidePanel = 6;
        }
        if (showGuidePanel == 7)
        {
            DestoryPanel();
            showGuidePanel += 1;
        }
    }
    IEnumerator ShowTitle(string text)
    {
        float timer = 0.3f;
        float showTimer = 0.8f;
        // Alpha is zeroed before the frame wait, so the old text is never seen at full opacity
        // after it is swapped.
        title.GetComponent<CanvasGroup>().alpha = 0;
        yield return null;
        title.text = text;
        if (title != null)
        {
            var tweener = title.GetComponent<CanvasGroup>().DOFade(1, showTimer).SetEase(Ease.Linear);
            tweener.OnComplete(delegate ()
            {
                // On the first fade the counter is still 0, so completion starts stage 1, and the
                // move step then allows a tap. On the fade started from DestoryPanel the counter is
                // already past 0, so the else branch runs instead.
                if (showGuidePanel == 0)
                {
                    showGuidePanel = 1;
                }
                else
                {
                    // After 0.5s this makes the mask transparent and stops it taking raycasts, then
                    // destroys the title's Text component.
                    DelayEventManager.Instance.DoSomeThing(0.5f, delegate ()
                    {
                        mask.SetAlpha(0);
                        mask.raycastTarget = false;
                        Destroy(title);
                    });
                }
            });
        }
    }
    /// <summary>
    /// 移动引导
    /// </summary>
    void GuideMove()
    {
        // The move step borrows the left and right buttons by reparenting them under this object;
        // GuideChange hands them back to the control view's root.
        UIControlView.Instance.leftBtn.transform.SetParent(this.transform);
        UIControlView.Instance.rightBtn.transform.SetParent(this.transform);
        // The frame prefab is loaded only here and kept in panel; the later steps only move it or
        // change its text, and DestoryPanel destroys it.
        panel = ResManager.Instance.LoadPrefab(guidePanel);
        panel.SetParent(movePos.gameObject);
        panelText = panel.transform.Find("Frame/Text").GetComponent<Text>();
        panelText.text = ZJFramework.LangUtil.GetText("ClickToMove");
        CanTouch = true;
    }
    /// <summary>
    /// 左右切换的引导
    /// </summary>
    void GuideChange()
    {
        // The previous step's buttons go back to the control view, and the state button is
        // borrowed in their place.
        UIControlView.Instance.leftBtn.transform.SetParent(UIControlView.Instance.GO.transform);
        UIControlView.Instance.rightBtn.transform.SetParent(UIControlView.Instance.GO.transform);
        UIControlView.Instance.stateBtn.transform.SetParent(this.transform);
        panel.SetParent(changePos.gameObject);
        panelText.text = ZJFramework.LangUtil.GetText("ChangePerson");
        CanTouch = true;
    }

    /// <summary>
    /// 跳跃的引导
    /// </summary>
    void GuideJump()
    {
        UIControlView.Instance.stateBtn.transform.SetParent(UIControlView.Instance.GO.transform);
        UIControlView.Instance.upBtn.transform.SetParent(this.transform);
        // Moves the frame's Arrow child under its Right child, so it points at the jump button.
        panel.transform.Find("Arrow").gameObject.SetParent(panel.transform.Find("Right").gameObject);
        panelText.text = ZJFramework.LangUtil.GetText("ClickToJump");
        CanTouch = true;
    }

    /// <summary>
    /// 销毁引导界面
    /// </summary>
    public void DestoryPanel()
    {
        UIControlView controll = UIManager.Instance.GetView("UIControl") as UIControlView;
        // SetAsLastSibling makes the state button the last child, so Unity UI draws it over its
        // siblings.
        controll.stateBtn.transform.SetAsLastSibling();
        UIControlView.Instance.upBtn.transform.SetParent(UIControlView.Instance.GO.transform);
        // Control listeners are added only now, once the tutorial has returned the buttons.
        UIControlView.Instance.AddListener();
        StartCoroutine(ShowTitle(ZJFramework.LangUtil.GetText("StartAdventure")));
        Destroy(panel);
    }

    /// <summary>
    /// 新手教学面板
    /// </summary>
    public void ShowTeach(int step)
    {
        // step is 1-based and must lie between 1 and the number of Teach children. For example,
        // step 2 shows teachPanel[1], hides teachPanel[0] and reads text key "Teach2".
        teachPanel[step - 1].SetActive(true);
        if (step > 1)
        {
            teachPanel[step - 2].SetActive(false);
        }
        Text showStep = teachPanel[step - 1].GetComponent<Text>();
        showStep.text = ZJFramework.LangUtil.GetText("Teach" + step);
    }
    /// <summary>
    /// 初始化面板
    /// </summary>
    public void InitShowPanel()
    {
        // Hides every teach panel; ShowTeach hides only the one before the current step.
        for (int i = 0; i < teachPanel.Count; i++)
        {
            teachPanel[i].SetActive(false);
        }
    }
}
