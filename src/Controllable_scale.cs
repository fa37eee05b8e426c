/*
 * Pulses the object's scale from its starting size: the curve value over a timer that steps
 * forward or back each frame is added to 1 as a factor.
 */
using UnityEngine;

public class Controllable_scale : MonoBehaviour {
	private delegate void DirDelegate(ref Dir d);
	/// <summary>
	/// This is indexed by (int)dir, so its order must match Dir's numeric values, and a value above
	/// 1 throws.
	/// </summary>
	private static DirDelegate[] dirDelegates = new DirDelegate[] {
		forward,
		back
	};

	public float increment = 0.039215688f;
	public AnimationCurve curve;
	public Dir dir;
	float timer;
	Vector3 originRatio;
	// Use this for initialization
	void Start () {
		originRatio = transform.localScale;
	}

	void Update () {
		DirDelegate f = dirDelegates[(int)dir];
		f (ref dir);
		
		if (dir == Dir.Forward) {
			timer += increment;
		} 
		else if (dir == Dir.Back) {
			timer -= increment;
		}

		float scale = curve.Evaluate(timer);
		// For example, a curve value of 0.5 gives 1.5 times the starting scale, and 0 restores it.
		transform.localScale = originRatio * (1 + scale);
    }

	private static void none(ref Dir d) {
	
	}
	
	private static void forward(ref Dir d) {
		d = Dir.Forward;
	}
	
	private static void back(ref Dir d) {
		d = Dir.Back;
	}
}
