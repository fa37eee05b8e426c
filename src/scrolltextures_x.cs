/*
 * Scrolls the material's main texture along U by scrollSpeed per second of game time. At 4 s with
 * a speed of 0.5, the offset is 2.
 */
using UnityEngine;

public class scrolltextures_x : MonoBehaviour {
	
	public float scrollSpeed = 0.5f;
	
	
	void Update (){
		float offset = Time.time * scrollSpeed;
		renderer.material.mainTextureOffset = new Vector2 (offset, 0);
	}
}
