/*
 * Pulses a CanvasGroup's alpha: whenever no fade is running, it fades over one second to 1 if
 * alpha is below 1, otherwise to 0.5, and the tween's completion allows the next, opposite fade.
 */
using UnityEngine;
using DG.Tweening;

public class HaloControl : MonoBehaviour
{
    CanvasGroup Img;
    float ShakeTimer;
    bool Shaking;

    void Start()
    {
        Img = GetComponent<CanvasGroup>();
        ShakeTimer = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Shaking)
        {
            Shake();
        }
    }

    void Shake()
    {
        Shaking = true;

        float a = 0;
        if (Img.alpha < 1)
        {
            a = 1;
        }
        else { a = 0.5f; }

        Tween tweener = Img.DOFade(a, ShakeTimer).SetEase(Ease.Linear);
        tweener.OnComplete(delegate ()
        {
            Shaking = false;
        });
    }
}
