/*
 * Lever whose Control child swings under physics. Every frame it compares the stick's z angle with
 * its rest angle and keeps the linked IOpen open when the stick is 45 degrees or more away, closed
 * otherwise.
 */
using UnityEngine;
using System;

/// <summary>
/// 拉杆开关触发器脚本
/// </summary>
public class StickOpenTrigger : MonoBehaviour
{
    public MonoBehaviour open;
    private Transform stick;
    /// <summary>
    /// Rest angle in degrees; 0 means take the stick's angle at Awake.
    /// </summary>
    public float init = 0;
    private float MineZ;
    private bool OpenMachine;
    float Pos;

    void Awake()
    {
        stick = transform.Find("Control");

        if (init == 0)
        {
            init = Angle(stick.transform.rotation.eulerAngles.z);
        }
    }

    void Update()
    {
        MineZ = Angle(stick.transform.rotation.eulerAngles.z);
        // Example: rest 30 and stick at 340 give Angle -20, a gap of 50, so the target opens.
        if (Math.Abs(MineZ - init) < 45)
        {
            (open as IOpen).Close();
        }
        else
        {
            (open as IOpen).Open();
        }
    }

    private void CloseStick()
    {
        Rigidbody2D rig = stick.GetComponent<Rigidbody2D>();
        rig.constraints = RigidbodyConstraints2D.FreezeRotation;

        DelayEventManager.Instance.DoSomeThing(1, () =>
        {
            rig.constraints = RigidbodyConstraints2D.None;
        });
    }

    /// <summary>
    /// Euler z runs from 0 to 360; angles above 90 are shifted down by 360 so small turns past zero
    /// stay small, e.g. 350 becomes -10.
    /// </summary>
    private float Angle(float changeNum)
    {
        float change = 0;
        if (changeNum > 90f)
        {
            change = changeNum - 360f;
        }
        else
        {
            change = changeNum;
        }
        return change;
    }
}
