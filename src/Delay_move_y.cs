/*
 * After time seconds have passed, moves the object up in its local space at mspeed units per
 * second.
 */
using UnityEngine;

public class Delay_move_y : MonoBehaviour {
	public float mspeed = 1f;
	public float time;
	private float curTime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		curTime += Time.deltaTime;
		if (curTime >= time) {
			transform.Translate(Vector3.up * mspeed * Time.deltaTime);
		}
	}
}
