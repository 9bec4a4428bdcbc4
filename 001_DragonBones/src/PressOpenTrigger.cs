/*
 * Pressure plate that sinks toward its EndPoint child while a player or a Mechanism-layer object
 * rests on it and creeps back to its start when they leave. Each frame it moves, it drives the
 * linked IOpen: while the plate is away from its start the target opens, and once it is back it
 * closes; flag false swaps the two. Start puts the target in its resting state to match the
 * plate's resting position.
 */
using UnityEngine;

/// <summary>
/// 压力开关触发器脚本
/// </summary>
public class PressOpenTrigger : MonoBehaviour
{
    /// <summary>
    /// Must be a component implementing IOpen; it is cast on every use.
    /// </summary>
    public MonoBehaviour open;
    private Transform endPoint;
    private Vector3 currentTarget;
    private Vector3 startPos;
    public int moveSpeed = 2;
    /// <summary>
    /// Speed multiplier: reset to 1 while pressed, dropped to 0.04 on release, and raised by 0.04
    /// each moving frame.
    /// </summary>
    private float p = 1;
    public bool flag = true;

    private void Start()
    {
        endPoint = transform.Find("EndPoint");
        startPos = transform.position;
        currentTarget = startPos;
        // Overrides any inspector value, so the plate always uses speed 4.
        moveSpeed = 4;
        if (flag)
        {
            (open as IOpen).Close();
        }
        else
        {
            (open as IOpen).Open();
        }
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.layer == LayerMask.NameToLayer("Mechanism"))
        {
            currentTarget = endPoint.position;
            // Resetting p each physics step keeps pressing near full speed; at p = 1 the step is 4
            // × deltaTime.
            p = 1;
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.layer == LayerMask.NameToLayer("Mechanism"))
        {
            currentTarget = startPos;
            // Release starts slow: the first step is 0.04 × 4 = 0.16 units a second, and after 25
            // frames p reaches 1.04, about 4 units a second.
            p = 0.04f;
        }
    }


    private void Update()
    {
        // The IOpen target is only updated while the plate is moving, not once it has come to
        // rest.
        if (transform.position != currentTarget)
        {
            transform.position = Vector3.MoveTowards(transform.position, currentTarget, p * moveSpeed * Time.deltaTime);
            p += 0.04f;
            if (transform.position != startPos)
            {
                if (flag)
                {
                    (open as IOpen).Open();
                }
                else
                {
                    (open as IOpen).Close();
                }
            }
            else
            {
                if (flag)
                {
                    (open as IOpen).Close();
                }
                else
                {
                    (open as IOpen).Open();
                }
            }
        }
    }
}
