/*
 * Collectible gem that pulses in size and, when a Player-tagged collider touches it, adds to
 * GlobalData's gem count of its type and refreshes the on-screen counter.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 钻石触发器脚本
/// </summary>
public class DiamondTrigger : MonoBehaviour
{
    /// <summary>
    /// Passed to GlobalData.AddDiamond; the counter shows entries 1 and 2 of GlobalData.diamond.
    /// </summary>
    [SerializeField]
    private int type = 1;

    private void Start()
    {
        // Scales to 0.7 over one second and back, looping forever.
        transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 1).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            GlobalData.AddDiamond(type);
            AudioManager.Instance.Play("move");
            Destroy(gameObject);
            // Destroy only takes effect at the end of the frame, so this update still runs after
            // it.
            UIControlView.Instance.ChangeDiamondCount(GlobalData.diamond[GlobalData.DIAMOND_FIRE], GlobalData.diamond[GlobalData.DIAMOND_WATER]);
        }
    }
}
