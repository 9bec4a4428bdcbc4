/*
 * Runs the dead screen's timed countdown, with Instance set in Awake so that other scripts can
 * call StartCountDown. StartCountDown arms the timer with DeadTime. Each Update then subtracts the
 * frame time and redraws the progress fill. Once the timer reaches zero, counting stops, the dead
 * view's watch-ad button slides across, and the cancel button appears after the slide.
 */
using DG.Tweening;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIDeadControl : MonoBehaviour 
{
    public static UIDeadControl Instance;

    public float DeadTime =4;               //濒死动作倒计时
    public float BtnMoveTime =1;            //移动按钮的时间

    public bool StartDeadTime =false;       //是否开始计时
    public float DeadPanelWatchADTime;      //没钱购买剩余时间 


    public Text SurplusTime;
    public Image PbImg;
    private void Awake()
    {
        Instance = this;

    }
    private void Start()
    {

        PbImg = transform.Find("ADPanel/PbBg/PbImg").GetComponent<Image>();
        SurplusTime = transform.Find("ADPanel/SurplusTime").GetComponent<Text>();
    }
    private void Update()
    {
        if (StartDeadTime)
        {
            DeadPanelWatchADTime -= Time.deltaTime;
            ChangeSurplusImg(DeadPanelWatchADTime);
            if (DeadPanelWatchADTime <= 0)
            {
                StartDeadTime = false;
                UIDeadView deadview = UIManager.Instance.GetView(UIName.UIDead) as UIDeadView;
                //时间到  居中	
                GameObject btn = deadview.CancelBtn.gameObject;
                // The two-argument Vector3 leaves z at 0. The move takes BtnMoveTime seconds with
                // linear easing, and the cancel button is shown only when it completes.
                Tween tween = deadview.WatchADBtn.transform.DOLocalMove(new Vector3(-100, deadview.WatchADBtn.transform.localPosition.y), BtnMoveTime).SetEase(Ease.Linear);
                tween.OnComplete(() =>
                    {
                        btn.SetActive(true);
                    }
                );
            }
        }
    }
    /// <summary>
    /// 外部调用
    /// </summary>
    public void StartCountDown()
    {
        StartDeadTime = true;
        DeadPanelWatchADTime = DeadTime;
    }



    /// <summary>
    /// //改变显示的剩余时间
    /// </summary>
    /// <param name="time"></param>
    public void ChangeSurplusTime(int time)
    {
        StringBuilder t = new StringBuilder();
        t.Append("(" + time + ")");
        SurplusTime.text = t.ToString();
    }


    public void ChangeSurplusImg(float time)
    {
        // The fill is remaining time over total time: with DeadTime 4 and 1 second left,
        // fillAmount is 0.25.
        PbImg.fillAmount = time / DeadTime;
    }
}
