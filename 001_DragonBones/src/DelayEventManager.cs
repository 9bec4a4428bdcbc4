/*
 * Runs an action after some game time. Instance makes its own object on first use.
 */
using System;
using System.Collections;
using UnityEngine;

public class DelayEventManager : MonoBehaviour
{
    private static DelayEventManager _instance;

    public static DelayEventManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("DelayEventManager").AddComponent<DelayEventManager>();
            }
            return _instance;
        }
    }

    public void DoSomeThing(float seconds, Action action)
    {
        StartCoroutine(Delay(seconds, action));
    }

    private IEnumerator Delay(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
