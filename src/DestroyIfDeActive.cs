/*
 * Destroys its own GameObject whenever this component gets disabled.
 */
using UnityEngine;

public class DestroyIfDeActive : MonoBehaviour
{
	void OnDisable()
	{
		Destroy(gameObject);
	}
}
