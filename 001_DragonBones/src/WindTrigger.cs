/*
 * Fan that pushes any rigidbody inside its trigger along the direction its z rotation points,
 * harder the closer the body is. Through IOpen, Open switches the wind off and hides the feng
 * child and the optional Blink effect, and Close switches it back on.
 */
using UnityEngine;

/// <summary>
/// 风扇触发器脚本
/// </summary>
public class WindTrigger : MonoBehaviour, IOpen
{
    private BlinkFade blink;
    private GameObject wind;

    /// <summary>
    /// Base factor added to the distance falloff.
    /// </summary>
    public float forceParam = 1f;
    /// <summary>
    /// Distance at which the falloff term reaches zero.
    /// </summary>
    public float distance = 7f;
    public float force = 50;
    /// <summary>
    /// True while the fan is blowing; starts blowing.
    /// </summary>
    private bool open = true;

    private void Awake()
    {
        if (transform.Find("Blink") != null)
        {
            blink = transform.Find("Blink").GetComponent<BlinkFade>();
        }
        wind = transform.Find("feng").gameObject;
    }

    public void Open()
    {
        open = false;
        if (blink != null)
        {
            blink.Stop();
        }
        wind.SetActive(false);
    }

    public void Close()
    {
        open = true;
        if (blink != null)
        {
            blink.Play();
        }
        wind.SetActive(true);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (open)
        {
            Vector3 angle = this.transform.rotation.eulerAngles;
            // Turns the z angle into a unit direction times force; at z = 90 this is (0, 50).
            Vector2 pos = new Vector2(force * Mathf.Cos(Mathf.PI * (angle.z / 180)), force * Mathf.Sin(Mathf.PI * (angle.z / 180)));
            GameObject gb = other.gameObject;

            Rigidbody2D rb = gb.GetComponent<Rigidbody2D>();

            // Factor = forceParam + (distance - d) / distance: 2 at the fan, 1 at 7 units and
            // below 1 beyond.
            rb.AddForce(pos * (forceParam + (distance - Vector3.Distance(this.transform.position, gb.transform.position)) / distance));
        }
    }
}
