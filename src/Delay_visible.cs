/*
 * Enables the renderer once time seconds have passed, then re-enables it every frame after.
 */
using UnityEngine;

public class Delay_visible : MonoBehaviour {
	public float time;
	private float curTime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		curTime += Time.deltaTime;
		if (curTime >= time) {
			gameObject.renderer.enabled = true;
		}
	}
}
