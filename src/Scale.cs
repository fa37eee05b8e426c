/*
 * Each frame, scales the object to its Start scale times one plus the curve value at a timer.
 */
using UnityEngine;

public class Scale : MonoBehaviour {
	public AnimationCurve				curve;
	public float						increment = 0.039215688f;
	
	private float						timer;
	private Vector3						originRatio;
	private Dir							dir;
	
	private enum Dir {
		kScaleNone,
		kScaleBig,
		kScaleSmall,
	}

	// Use this for initialization
	private void Start () {
		originRatio = transform.localScale;
	}
	
	// Update is called once per frame
	private void Update () {
		// The timer grows by increment per frame, not by elapsed time.
		timer += increment;
		float tmp = curve.Evaluate(timer);
		transform.localScale = originRatio * (1 + tmp);
	}
}
