/*
 * Bobs its object up and down while enabled.
 */
using UnityEngine;

public class ObjectJump : MonoBehaviour
{
    public float height = 5f;
    public float speed = 4f;

    private Vector3 _startPos;

    void Start()
    {
        _startPos = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = _startPos + Vector3.up * Mathf.Abs(Mathf.Sin(Time.time * speed)) * height;
    }
}
