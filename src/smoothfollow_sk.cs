using UnityEngine;

public class smoothfollow_sk : MonoBehaviour {
	
	public Transform target;
	public float smooth = 0.5f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		transform.position = Vector3.Lerp(transform.position,target.position,Time.deltaTime * smooth);

				
	}
}
