/*
 * Spins the object about its own Z axis at rotate_self degrees per second.
 */
using UnityEngine;

public class rotate_self_z : MonoBehaviour
{
	public float rotate_self=1.0f; 
	void Update()
	{
		transform.Rotate (Vector3.forward * rotate_self * Time.deltaTime, Space.Self);
	}
}
