/*
 * Fades the attached renderer's material by stepping a timer a fixed amount each frame, reading
 * opacity from the curve and clamping it to the 0 to 1 range.
 */
using UnityEngine;

public class Alphamaterial : MonoBehaviour {

	public float increment = 0.039215688f;
	public AnimationCurve curve;
	private Renderer renderer = null;
	float timer;
	// Use this for initialization
	void Start () {
		renderer = GetComponent<Renderer>();	
	}
	
	// Update is called once per frame
	void Update () {
		// Check if object has a renderer
		if (renderer == null) {
			return;
		}
		
		// The timer moves by increment per frame, not per second, so the fade runs faster at
		// higher frame rates.
		timer += increment;
		
		float alpha = curve.Evaluate (timer);

		// Error checking and clamp opacity values to a max of 1
		alpha = Mathf.Min (alpha, 1.0f);

		// Error checking and clamp opacity to a min of 0
		alpha = Mathf.Max(0.0f, alpha);

		// Assign opacity value
		if (renderer.material.HasProperty("_Color")) {
			// _Color is preferred; _TintColor is used only when _Color is absent, and a material
			// with neither is left unchanged.
			Color temp = renderer.material.color;
			temp.a = alpha;
			renderer.material.color = temp;
		}

		else if (renderer.material.HasProperty("_TintColor")) {
			Color temp = renderer.material.GetColor ("_TintColor");
			temp.a = alpha;
			renderer.material.SetColor("_TintColor", temp);
		}
	}

}
