/*
 * Page-dot button: when EventTriggerListener's onEnter fires, it turns the level-select scroll
 * view to its PanelPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointControl : MonoBehaviour
{
    public int PanelPage;
    Button Btn;

    void Start()
    {
        Btn = GetComponent<Button>();
        EventTriggerListener.Get(Btn.gameObject).onEnter = PointClick;
    }

    void Update()
    {

    }

    void PointClick(GameObject go)
    {
        ScrollViewController.Instance.TurnToPageIndex(PanelPage);
    }
}
