/*
 * Two inspector-set positions, playerFire and playerWater, both starting at zero.
 */
using UnityEngine;

public class Position : MonoBehaviour 
{
    public Vector3 playerFire=Vector3.zero;
    public Vector3 playerWater=Vector3.zero;
}
