/*
 * Platform that slides at moveSpeed toward its Start or End sibling marker, driven through IOpen:
 * Open targets End and Close targets Start. It begins heading for Start and halts in place while a
 * Player-tagged collider is inside its trigger.
 */
using UnityEngine;

/// <summary>
/// 移动平台触发器脚本
/// </summary>
public class MovingPlatform : MonoBehaviour, IOpen
{
    private GameObject thePlatform;
    private Transform startPoint;
    private Transform endPoint;

    public float moveSpeed;
    private Vector3 currentTarget;
    /// <summary>
    /// Set on player entry; cleared by a player leaving and by Close.
    /// </summary>
    private bool pause;

    void Start()
    {
        startPoint = transform.parent.Find("Start");
        endPoint = transform.parent.Find("End");
        thePlatform = gameObject;
        currentTarget = startPoint.position;
    }

    public void Open()
    {
        currentTarget = endPoint.position;
    }

    public void Close()
    {
        // Close can be called from another script's Start before this Start has found the markers;
        // the target is then left unchanged.
        if (startPoint != null)
        {
            currentTarget = startPoint.position;
        }
        pause = false;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            pause = true;
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            pause = false;
        }
    }

    void Update()
    {
        if (thePlatform.transform.position != currentTarget)
        {
            if (!pause)
            {
                // MoveTowards caps the step at the remaining distance, so the platform lands
                // exactly on the target and stops updating.
                thePlatform.transform.position = Vector3.MoveTowards(thePlatform.transform.position, currentTarget, moveSpeed * Time.deltaTime);
            }
        }
    }
}
