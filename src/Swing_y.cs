using UnityEngine;

/// <summary>
/// Moves the object up by Swingspeed each frame until world y reaches Uppoint, then down until it
/// reaches Downpoint, and repeats.
/// </summary>
public class Swing_y : MonoBehaviour {
	public float Swingspeed = 0.02f;
	public float Uppoint = 1.5f;
	public float Downpoint = 0.3f;
	
	private int direction = 1;
	
	// Update is called once per frame
	private void Update () {
		if (transform.position.y <= Downpoint) {
			direction = 1;
		}else if (transform.position.y >= Uppoint) {
			direction = -1;
		}
		
		gameObject.transform.Translate(Vector3.up * Swingspeed * direction);
	}
}
