using UnityEngine;

public class Moveupz : MonoBehaviour{
	public float Movespeed = 0.01f;
	
	// Use this for initialization
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.Translate(Vector3.forward * Movespeed * 0.5f);	
	}
}
