/*
 * Destroys its game object once delaytime seconds of frame time have added up.
 */
using UnityEngine;

public class Autodestroy : MonoBehaviour {
	private float checkTime;
	public float delaytime = 3f;
	
	void Update () {
		checkTime += Time.deltaTime;
		if (checkTime >= delaytime) {
			Destroy (gameObject);
		}
	}
}
