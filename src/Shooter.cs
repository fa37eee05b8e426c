using UnityEngine;

/// <summary>
/// Draws a Shoot button that spawns the bullet prefab at the launch point. The new bullet's Bullet
/// component is given this shooter and the target.
/// </summary>
public class Shooter : MonoBehaviour {

	public GameObject			target;
	public GameObject			bulletPrefab;
	public Vector3				launchPoint;
	
	// Use this for initialization
	private void Start () {
		// Start overwrites any inspector value with the object's starting position.
		launchPoint = transform.position;
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	private void OnGUI () {
		const float kWidth = 50;
		const float kHeight = 25;
		
		if (GUI.Button(new Rect((Screen.width - kWidth) * 0.5f, Screen.height - kHeight, kWidth, kHeight), "Shoot")) {
			// Nothing spawns until both the prefab and the target are set.
			if (bulletPrefab == null || target == null) return;
			
			GameObject bulletObject = Instantiate(bulletPrefab, launchPoint, Quaternion.identity) as GameObject;
			Bullet bullet = bulletObject.GetComponent<Bullet>();
			if (bullet != null) {
				bullet.shooter = gameObject;
				bullet.target = target;
			}
		}
	}
}
