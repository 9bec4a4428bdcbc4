/*
 * Pulses a SpriteRenderer's alpha up and down from Start onward and counts each turn of the pulse.
 * StopByTimes uses that count to end the effect, and Stop rewinds the state.
 */
using UnityEngine;

public class BlinkFade : MonoBehaviour
{
    public float minAlpha;
    private int _pastTimes = 0;
    //播放一次过去的时间
    private float _pastTime = 0;
    private SpriteRenderer _image;

    private bool _play = false;

    public float minScale = 0.9f;
    public float fadeTime = 0.7f;

    public int playTimes = 5;
    private int _direct = 1;//方向

    public int endAlpha = 1;
    // Use this for initialization
    void Start()
    {
        _image = gameObject.GetComponent<SpriteRenderer>();
        Play();
    }

    /// <summary>
    /// _pastTime moves back and forth between 0 and fadeTime, and each reversal adds one to
    /// _pastTimes. It can pass an end by one step before it turns.
    /// </summary>
    void FixedUpdate()
    {
        if (_play)
        {
            if (_pastTime < 0)
            {
                _direct = 1;
                _pastTimes++;
            }
            else if (_pastTime > fadeTime)
            {
                _direct = -1;
                _pastTimes++;
            }
            _pastTime += Time.deltaTime * _direct;
            // Alpha runs linearly from minAlpha at 0 to 1 at fadeTime. With minAlpha 0.4 and
            // fadeTime 0.7, a _pastTime of 0.35 gives 0.4 + 0.5 * 0.6 = 0.7.
            _image.color = new Color(1, 1, 1, minAlpha + (_pastTime / fadeTime) * (1 - minAlpha));
        }
    }

    public bool StopByTimes()
    {
        bool needDel = false;
        // If playTimes is zero or less, this never stops the pulse.
        if (playTimes > 0 && _pastTimes > playTimes)
        {
            needDel = true;
            Stop();
        }
        return needDel;
    }

    public void Play()
    {
        _play = true;
    }

    public void Stop()
    {
        _pastTime = 0;
        _pastTimes = 0;
        _play = false;
        if (_image != null)
            _image.color = new Color(0, 0, 0, endAlpha);
    }

}
