using UnityEngine;

public class Rotate_y : MonoBehaviour {
	public int Rotatespeed = 100;
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up * Time.deltaTime * Rotatespeed, Space.World);
	}
}
