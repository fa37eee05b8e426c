/*
 * Flies the object to target in an arc: each frame it faces the target, tilts upward by an angle
 * that shrinks as it closes in, steps forward, and is destroyed within 0.5 units.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour {
	public float speed = 2f;
	public float maxHeight = 5f;
	public GameObject target;
	public GameObject shooter;
	bool move = true;
	float disToTarget;
	float angle;
	float angleThreshold;

	// Use this for initialization
	void Start () {
		disToTarget = Vector3.Distance(transform.position, target.transform.position);
		// This is the launch pitch toward a peak maxHeight above the midpoint; for example,
		// maxHeight 5 and distance 10 give atan2(5, 5), which is 45 degrees.
		angleThreshold = Mathf.Atan2(maxHeight, disToTarget / 2) * Mathf.Rad2Deg;
		StartCoroutine (Shoot ());
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator Shoot () {
		while (move) {
			// face towards target
			Vector3 targetPos = target.transform.position;
			transform.LookAt (targetPos);
			// The angle falls from angleThreshold at launch to 0 on arrival, and Min(1, ...) caps
			// it if the target moves farther away.
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / disToTarget) * angleThreshold;
			transform.rotation *= Quaternion.Euler (Mathf.Clamp(-angle, -angleThreshold, angleThreshold), 0, 0);

			// destroy bullet when arrived the target 
			float currDis = Vector3.Distance(transform.position, target.transform.position);
			if (currDis < 0.5f) {
				move = false;
				Destroy(gameObject);
			}
			// continue to shoot at target
			transform.Translate (Vector3.forward * Mathf.Min(speed * Time.deltaTime, currDis));
			yield return null;
		}
	}
}
