/*
 * Exit door that reacts to a Player-tagged collider standing in it. On entering, it flags the
 * player as in the door and passing, swaps the bobbing flame for a second flame that shrinks away,
 * spawns a DragonBones effect, and raises GlobalData.doorNum. On leaving, it undoes all of that,
 * lowers doorNum and resets DoorControl.Instance.Timer. Start adds a DoorControl to the parent
 * when none exists, so the exit handler can rely on DoorControl.Instance. Each door adds one to
 * doorNum while occupied, so the count tracks how many doors hold a player.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 门触发器脚本
/// </summary>
class DoorTrigger : MonoBehaviour
{
    private GameObject flame;
    private GameObject flame2;
    private GameObject roll;
    private GameObject touch;
    private Tweener tweenerYoyo;
    private Tweener tweenerScale;
    private Tweener tweenerRoll;
    private DoorControl control;
    private float timer = 0;
    private bool _RemarkTimer = false;
    /// <summary>
    /// True from the moment a player enters until they leave.
    /// </summary>
    public bool Done = false;

    /// <summary>
    /// Whatever the inspector assigns is replaced in Start by the Touch/Particle child.
    /// </summary>
    public GameObject Point;
    public DragonBones.UnityArmatureComponent DoorAnim;

    private void Start()
    {
        // Several doors may share a parent; only the first to start adds the DoorControl.
        if (!transform.parent.GetComponent<DoorControl>())
        {
            transform.parent.gameObject.AddComponent<DoorControl>();
        }
        flame = transform.Find("Flame").gameObject;
        flame2 = transform.Find("Flame2").gameObject;
        // Flame2 and Touch stay hidden until a player enters.
        flame2.SetActive(false);
        touch = transform.Find("Touch").gameObject;
        touch.SetActive(false);
        roll = transform.Find("Touch/TouchRoll").gameObject;

        Point = transform.Find("Touch/Particle").gameObject;
        Tween();
    }

    private void Update()
    {

    }

    private void Tween()
    {
        // Bobs the flame to local y 1 over 3 seconds and back, forever.
        tweenerYoyo = flame.transform.DOLocalMoveY(1f, 3).SetEase(Ease.Linear);
        tweenerYoyo.SetLoops(-1, LoopType.Yoyo);

        // FastBeyond360 makes the -359 degree turn go the full way round instead of the shortest
        // path, giving one clockwise turn every 6 seconds.
        tweenerRoll = roll.transform.DORotate(new Vector3(0, 0, -359), 6, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        tweenerRoll.SetLoops(-1);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerController player = other.GetComponent<PlayerController>();
            player.Indoor = true;
            player.PassLevel = true;
            //Flame        
            flame.SetActive(false);
            flame2.SetActive(true);
            Point.SetActive(false);

            // A new armature is loaded on every entry and destroyed on exit, so each visit owns
            // exactly one effect object.
            DoorAnim = ResManager.Instance.LoadArmature("DoorAnim").GetComponent<DragonBones.UnityArmatureComponent>();

            UIUtil.SetParent(DoorAnim.gameObject, gameObject);

            DoorAnim.animation.Play("光点",-1);

            // After the 0.5 second shrink, Touch appears and flame2 is hidden and restored to full
            // scale for the next visit.
            tweenerScale = flame2.transform.DOScale(0.1f, 0.5f).OnComplete(() =>
            {
                touch.SetActive(true);
                flame2.SetActive(false);
                flame2.transform.localScale = Vector3.one;
                tweenerScale = null;
            });

            (GlobalData.doorNum)++;
            Done = true;
        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Completing the shrink early runs its OnComplete now, so flame2's scale is restored
            // and the callback cannot show Touch after the player has gone.
            if (tweenerScale != null)
            {
                tweenerScale.Complete();
            }
            PlayerController player = other.GetComponent<PlayerController>();
            player.Indoor = false;
            player.PassLevel = false;

            // On level 1 the stop button stays as it is.
            if (GlobalData.nowLevel != 1)
            {
                UIControlView.Instance.stopBtn.gameObject.SetActive(true);
            }
            Destroy(DoorAnim.gameObject);

            flame.SetActive(true);
            flame2.SetActive(false);
            touch.SetActive(false);
            (GlobalData.doorNum)--;

            DoorControl.Instance.Timer = 0;
            Done = false;
        }
    }
}
