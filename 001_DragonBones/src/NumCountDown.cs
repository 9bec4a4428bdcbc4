/*
 * Counts 60 seconds down in its Text; Stop ends the count and puts the Text back.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumCountDown : MonoBehaviour
{
    public float seconds = 60;

    private Text _text;
    private string _origin;
    private float _remain;
    private bool _counting;

    /// <summary>
    /// The Text and its first text are read only on the first Reset, so a later Reset keeps the
    /// original rather than a count.
    /// </summary>
    public void Reset()
    {
        if (_text == null)
        {
            _text = GetComponent<Text>();
            _origin = _text.text;
        }
        _remain = seconds;
        _counting = true;
        // Ceiling rounds up, so 59.2 seconds left shows 60s and 0.4 shows 1s.
        _text.text = Mathf.Max(0, (int)System.Math.Ceiling(_remain)) + "s";
    }

    public void Stop()
    {
        if (!_counting)
        {
            return;
        }
        _counting = false;
        _text.text = _origin;
    }

    void Update()
    {
        if (!_counting)
        {
            return;
        }
        _remain -= Time.deltaTime;
        // At zero the original text comes back instead of 0s.
        if (_remain <= 0)
        {
            Stop();
            return;
        }
        _text.text = (int)System.Math.Ceiling(_remain) + "s";
    }
}
