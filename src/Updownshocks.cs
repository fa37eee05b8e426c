/*
 * Moves the object back and forth between upper and down at speed units per second while trigger
 * is on. It starts toward upper or toward down as firstGoUpper says.
 */
using UnityEngine;

public class Updownshocks : MonoBehaviour {
	public Vector3			upper;
	public Vector3			down;
	public bool				trigger = true;
	public bool				firstGoUpper = true;
	public float			speed = 2.0f;
	
	private Dir				dir;
	
	private enum Dir {
		None,
		Up,
		Down,
	}
	
	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
		if (!trigger) return;
		if (firstGoUpper) {
			// dir starts as None, so the first direction is chosen only once; later changes to
			// firstGoUpper have no effect.
			if (dir == Dir.None) dir = Dir.Up;
		} else {
			if (dir == Dir.None) dir = Dir.Down;
		}
		if (dir == Dir.Up) {
			transform.position = Vector3.MoveTowards(transform.position, upper, speed * Time.deltaTime);
			if ((transform.position - upper).sqrMagnitude <= 0.0001f) {
				transform.position = Vector3.MoveTowards(transform.position, down, speed * Time.deltaTime);
				dir = Dir.Down;
			}
		}
		
		// This check comes after the Up block, so the frame that reaches upper also steps toward
		// down twice.
		if (dir == Dir.Down) {
			transform.position = Vector3.MoveTowards(transform.position, down, speed * Time.deltaTime);
			if ((transform.position - down).sqrMagnitude <= 0.0001f) {
				transform.position = Vector3.MoveTowards(transform.position, upper, speed * Time.deltaTime);
				dir = Dir.Up;
			}
		}
		
	}
}
