/*
 * Works like the keyed slots with one key. Space sets the Blues_A001 bool, restarts the timer and
 * spawns prefabOBJ on parentPoint. Once TIMELEN seconds have passed, the bool is cleared every
 * frame.
 */
using UnityEngine;

public class TestActionspace : MonoBehaviour {
	public Animator animation ;
	
	public GameObject parentPoint;
	
	public float TIMELEN=1f;
	
	private float timeStart;
	
	public GameObject prefabOBJ;
	
	
	
	void Start () {
		timeStart = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.Space)){
			animation.SetBool ("Blues_A001",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ, new Vector3(0,0,0),Quaternion.identity);
			// Setting parent keeps the world position, so the local position is zeroed next to
			// land the instance on parentPoint.
			prefabPoint.transform.parent=parentPoint.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN){
			animation.SetBool("Blues_A001",false);
		}
			
	}
	
}
