/*
 * Binds twelve keys to animation slots. Pressing a key sets that slot's Animator bool true,
 * restarts a timer and spawns the slot's prefab under the slot's parent point. Every frame, each
 * slot's bool is set false once its own TIMELEN has passed since the timer last restarted. All
 * slots share that one timer, so the latest press of any key decides when every slot clears.
 */
using UnityEngine;

public class TestActionsk : MonoBehaviour {
	/// <summary>
	/// The Animator whose bool parameters the key slots turn on and off.
	/// </summary>
	public Animator animation ;
	
	/// <summary>
	/// Parent for the prefab spawned by the F1 slot. Each numbered parentPoint pairs with the
	/// prefabOBJ and TIMELEN of the same number.
	/// </summary>
	public GameObject parentPoint01;
	
	public GameObject parentPoint02;
	
	public GameObject parentPoint03;
	
	public GameObject parentPoint04;
	
	public GameObject parentPoint05;
	
	public GameObject parentPoint06;
	
	public GameObject parentPoint08;
	
	public GameObject parentPoint09;
	
	public GameObject parentPoint10;
	
	public GameObject parentPoint11;
	
	public GameObject parentPoint12;
	
	public GameObject parentPoint13;
	
	/// <summary>
	/// Seconds after the latest key press before this slot's bool is cleared. A value of zero or
	/// less clears it in the same frame it was set.
	/// </summary>
	public float TIMELEN01=1f; 
	
	public float TIMELEN02=1f; 
	
	public float TIMELEN03=1f; 
	
	public float TIMELEN04=1f; 
	
	public float TIMELEN05=1f; 
	
	public float TIMELEN06=1f; 
	
	public float TIMELEN08=1f; 
	
	public float TIMELEN09=1f; 
	
	public float TIMELEN10=1f; 
	
	public float TIMELEN11=1f; 
	
	public float TIMELEN12=1f; 
	
	public float TIMELEN13=1f; 
	
	/// <summary>
	/// One start time shared by all slots, set by Start and by every key press.
	/// </summary>
	private float timeStart;
	
	public GameObject prefabOBJ01;
	
	public GameObject prefabOBJ02;
	
	public GameObject prefabOBJ03;
	
	public GameObject prefabOBJ04;
	
	public GameObject prefabOBJ05;
	
	public GameObject prefabOBJ06;
	
	public GameObject prefabOBJ08;
	
	public GameObject prefabOBJ09;
	
	public GameObject prefabOBJ10;
	
	public GameObject prefabOBJ11;
	
	public GameObject prefabOBJ12;
	
	public GameObject prefabOBJ13;
	
	
	
	/// <summary>
	/// The clock starts at load, so each slot's bool is cleared once its TIMELEN has passed, even
	/// if no key was pressed.
	/// </summary>
	void Start () {
		timeStart = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
		// F1 slot: set the bool, restart the shared clock and spawn the prefab. Each later block
		// repeats this with its own key, bool name, prefab, parent and TIMELEN.
		if (Input.GetKeyDown (KeyCode.F1)){
			animation.SetBool ("Blues_A001",true);
			timeStart = Time.time;
			// The instance is created at the world origin; the next lines place it.
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ01, new Vector3(0,0,0),Quaternion.identity);
			// Setting parent this way keeps the world position, so the local position is reset to
			// zero afterwards to put the instance exactly on the parent point.
			prefabPoint.transform.parent=parentPoint01.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		// Runs every frame, so once the time has passed the bool is set false on each frame. With
		// TIMELEN01 of 1 and F1 pressed at 10 s, the bool stays true until 11 s. Pressing F2 at
		// 10.5 s moves the shared clock, which keeps Blues_A001 true until 11.5 s.
		if (Time.time-timeStart>=TIMELEN01){
			animation.SetBool("Blues_A001",false);
		}
		 
		if (Input.GetKeyDown (KeyCode.F2)){
			animation.SetBool ("Blues_A002",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ02, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint02.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN02){
			animation.SetBool("Blues_A002",false);
		}
			
		if (Input.GetKeyDown (KeyCode.F3)){
			animation.SetBool ("Blues_A003",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ03, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint03.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN03){
			animation.SetBool("Blues_A003",false);
		}
		 
		if (Input.GetKeyDown (KeyCode.F4)){
			animation.SetBool ("Blues_A004",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ04, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint04.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN04){
			animation.SetBool("Blues_A004",false);
		}
		 
		if (Input.GetKeyDown (KeyCode.F5)){
			animation.SetBool ("Blues_A005",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ05, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint05.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN05){
			animation.SetBool("Blues_A005",false);
		}
		 
		if (Input.GetKeyDown (KeyCode.F6)){
			animation.SetBool ("Blues_A006",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ06, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint06.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN06){
			animation.SetBool("Blues_A006",false);
		}
			
		// F7 drives the slot numbered 08, whose bool, prefab, parent and TIMELEN all carry 08.
		if (Input.GetKeyDown (KeyCode.F7)){
			animation.SetBool ("Blues_A008",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ08, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint08.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN08){
			animation.SetBool("Blues_A008",false);
		}
		
		// F9 picks up the numbering with slot 09; F8 is not bound here.
		if (Input.GetKeyDown (KeyCode.F9)){
			animation.SetBool ("Blues_A009",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ09, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint09.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN09){
			animation.SetBool("Blues_A009",false);
		}
		 
		if (Input.GetKeyDown (KeyCode.F10)){
			animation.SetBool ("Blues_A010",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ10, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint10.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN10){
			animation.SetBool("Blues_A010",false);
		}
		
		if (Input.GetKeyDown (KeyCode.F11)){
			animation.SetBool ("Blues_A011",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ11, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint11.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN11){
			animation.SetBool("Blues_A011",false);
		}
		
		if (Input.GetKeyDown (KeyCode.F12)){
			animation.SetBool ("Blues_A012",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ12, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint12.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN12){
			animation.SetBool("Blues_A012",false);
		}
		
		// The last slot, 13, is bound to the A key instead of a function key.
		if (Input.GetKeyDown (KeyCode.A)){
			animation.SetBool ("Blues_A013",true);
			timeStart = Time.time;
			GameObject prefabPoint = (GameObject)Object.Instantiate (prefabOBJ13, new Vector3(0,0,0),Quaternion.identity);
			prefabPoint.transform.parent=parentPoint13.transform;
			Vector3 port =new Vector3(0,0,0);
			prefabPoint.transform.localPosition =port;
		}
		
		if (Time.time-timeStart>=TIMELEN13){
			animation.SetBool("Blues_A013",false);
		}
	}
	
}
