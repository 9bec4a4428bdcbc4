/*
 * Slides the object back and forth along direction around its starting position, in a one-second
 * cycle.
 */
using UnityEngine;
using System;

class WaveMove : MonoBehaviour {
	private Vector3 startPos;
	public Vector3 direction = new Vector3 (1, 0, 0);
	// Use this for initialization
	void Awake () {
		startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		float time = Time.time;
		// time - Round(time) stays within -0.5..0.5. At 2.3 s it is 0.3 and at 2.7 s it is -0.3,
		// so the object snaps back at each half second.
		transform.position = startPos + (float)(time - Math.Round (time)) * direction;
	}
}
