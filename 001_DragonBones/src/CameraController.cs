/*
 * Empty MonoBehaviour; its Start does nothing, so attaching it adds no behavior.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
}
