/*
 * Pages the level-select scroll view horizontally. Init counts pages at 8 levels each, precomputes
 * the normalized stop for each page, lays out one dot per page with a PointBtn over each, and then
 * jumps to the chapter of the highest level. Update eases toward targethorizontal except while
 * dragging. OnEndDrag steps at most one page; TurnToPageIndex jumps straight to a page. Both then
 * swap the highlighted dot into the new page's slot and update the title. Awake finds the two
 * template dots before Start runs Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ScrollViewController : MonoBehaviour,IBeginDragHandler,IEndDragHandler
{
    public static ScrollViewController Instance;
    public List<float> pageArray;
    public int pageCount;
    public int pageIndex;
    private ScrollRect rect;
    public float smooting;
    public float targethorizontal;
    public float sensitivity = 0.2f;
    /// <summary>
    /// Set by OnBeginDrag so the easing in Update does not fight the user's drag.
    /// </summary>
    public bool isDrag;

    private const float pointOffSet = 80;
    public int currentIndex;
    private int pointIndex;
    Transform unshowPointTF;
   Transform didShowPointTF;  
    /// <summary>
    /// Slot i holds the dot shown at page i's position; the highlighted dot sits in slot
    /// pointIndex.
    /// </summary>
    List<Transform> points;
    void Init()
    {
        smooting = 6;
        rect = transform.GetComponent<ScrollRect>();
        pageArray = new List<float>();
        targethorizontal = 0;
        rect.horizontalNormalizedPosition = 0;
        //计算页数
        pageCount = GlobalData.ALL_LEVEL / 8 + (GlobalData.ALL_LEVEL % 8 == 0 ? 0 : 1);
        int a = pageCount - 1;
        // With one page the divisor would be 0, so it is forced to 1. Three pages give stops 0,
        // 0.5 and 1.
        if (a == 0)
            a = 1;
        for (int i = 0; i < pageCount; i++)
        {
            pageArray.Add(i / (float)(a));
        }
       GameObject parent = transform.Find("BannerIndex").gameObject;
        points = new List<Transform>();
        if (pageCount == 1)
        {
            parent.SetActive(false);
        }
        else
        {
            points.Add(didShowPointTF);
            // Centres the row: with 3 pages the dots sit at x = -80, 0 and 80, spaced pointOffSet
            // apart. The highlighted dot starts in slot 0.
            Vector3 showV3 = new Vector3((pageCount-1) * pointOffSet * -0.5f, 0);
            didShowPointTF.localPosition = showV3;
            points.Add(unshowPointTF);
            unshowPointTF.localPosition = showV3 + Vector3.right * pointOffSet;

            // The two template dots cover pages 0 and 1; each further page gets a clone of the
            // unshown dot.
            for (int i = 2; i < pageCount; i++)
            {
                GameObject go = Instantiate(unshowPointTF.gameObject);
                go.SetParent(parent);
                go.transform.localPosition = showV3 + Vector3.right * pointOffSet * i;
                points.Add(go.transform);
            }
        }
        // Each dot gets a PointBtn placed at the dot's world position, with PanelPage set to the
        // dot's index.
        for(int i = 0; i < points.Count; i++)
        {
            //添加点击
            GameObject btnGo = ResManager.Instance.LoadPrefab("PointBtn");
            btnGo.SetParent(points[i].transform.parent.gameObject);
            btnGo.transform.position = points[i].transform.position;
            PointControl point = btnGo.AddComponent<PointControl>();
            point.PanelPage = i;
        }
        SetPointSize(points.Count, parent.transform);
        // The dot row is left inactive after setup, whatever the page count.
        parent.SetActive(false);
        JumpToChapter();
    }
    public void JumpToChapter()
    {
        if (GlobalData.maxLevel > 1)
        {
            // maxLevel is converted to a zero-based chapter of 8: maxLevel 8 gives 0 and maxLevel
            // 9 gives 1. There is no jump at 1 or below.
            int chapter = (GlobalData.maxLevel - 1) / 8;
            MineGameControl.Instance.JumpToChapter(chapter);
        }
    }
    void SetPointSize(int count,Transform parent)
    {
        int maxCount = 14;
        if (count >= maxCount)
        {
            // From 14 dots on, the row shrinks by 0.1 per extra dot: 14 dots give 1, 16 give 0.8,
            // and 19 or more give the 0.5 floor.
            float scale = 1 - (count - maxCount) * 0.1f;
            if (scale < 0.5f)
            {
                scale = 0.5f;
            }
            parent.localScale = new Vector3(scale, scale);
        }
    }
    void Awake()
    {
        Instance = this;
        unshowPointTF = transform.Find("BannerIndex/UnshowPoint");
        didShowPointTF = transform.Find("BannerIndex/DidShowPoint");
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        if (!isDrag)
        {
            // Each frame closes a deltaTime*6 share of the remaining gap, so the view approaches
            // the target without overshooting.
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, Time.deltaTime * smooting);

        }
    }

    /// <summary>  
    /// 当用户拖拽的时候调用此事件  
    /// </summary>  
    /// <param name="eventData"></param>  
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    /// <summary>  
    /// 当用户拖拽结束的时候调用此事件。  
    /// </summary>  
    /// <param name="eventData"></param>  
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        float move = rect.horizontalNormalizedPosition - targethorizontal;
        // The threshold is half a page step times sensitivity; with 3 pages that is 0.5 / 2 * 0.2
        // = 0.05. A single page has no step to take. A shorter drag leaves the target unchanged, so
        // Update eases the view back.
        if (pageArray.Count > 1 && Mathf.Abs(move) > pageArray[1] / 2 * sensitivity)
        {
            if (move > 0)
            {
                // No step happens past the first or last page.
                if (currentIndex != pageArray.Count - 1)
                {
                    currentIndex++;
                    targethorizontal = pageArray[currentIndex];
                    ChangePointIndex();
                }
            }
            else
            {
                if (currentIndex != 0)
                {
                    currentIndex--;
                    targethorizontal = pageArray[currentIndex];
                    ChangePointIndex();
                }
            }
        }
    }

    void ChangePointIndex()
    {
       // Swaps both the positions and the slots of the highlighted dot and the dot for the new
       // page. For example, going from page 0 to page 2 moves the highlighted dot to page 2's
       // position and the plain dot to page 0's. pointIndex then follows it.
       Vector3 pos =  points[pointIndex].localPosition;
        points[pointIndex].localPosition = points[currentIndex].localPosition;
        points[currentIndex].localPosition = pos;
        Transform tf = points[pointIndex];
        points[pointIndex] = points[currentIndex];
        points[currentIndex] = tf;
        pointIndex = currentIndex;
        SelectLevelView.Instance.ChangeTitleIndex(currentIndex + 1);
    }
    /// <summary>
    /// 跳转到指定的首页
    /// </summary>
    public bool TurnToPageIndex(int index)
    {
        // An out-of-range index returns false and changes nothing.
        if (index < 0 || index >= pageArray.Count)
        {
            return false;
        }
        else
        {
            currentIndex = index;
            targethorizontal = pageArray[currentIndex];
            ChangePointIndex();
            SelectLevelView.Instance.ChangeTitleIndex(currentIndex + 1);
            return true;
        }
    }
}
