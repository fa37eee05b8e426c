/*
 * Moves the object at speed units per second toward its start position plus maxOffset while
 * trigger is on. Once it arrives, it destroys the object at once or after destoryWaitTime seconds.
 */
using UnityEngine;

public class Limited_mover_xyz : MonoBehaviour {
	public bool				trigger = true;
	public Vector3			maxOffset;
	public bool				destoryWhenArrived;
	public float			destoryWaitTime = 5.0f;
	public float			speed = 2.0f;
	
	private Vector3			originPos;
	private Vector3			target;
	private float			destoryTimer;
	
	private bool			trigger_;
	private bool			calledDestory;
	
	private const string	__Destory_Method__ = "DestorySelf";
	
	// Use this for initialization
	private void Start () {
		originPos	= transform.position;
		destoryTimer = destoryWaitTime;
		
		trigger_	= trigger;
	}
	
	// Update is called once per frame
	private void Update () {
		// Flipping trigger either way cancels any pending destroy and lets the next arrival
		// schedule it again.
		if (trigger_ != trigger) {
			trigger_ = trigger;
			CancelInvoke(__Destory_Method__);
			calledDestory = false;
			
		}
		if (!trigger) return;
		
		target = originPos + maxOffset;
		// Because the squared distance is compared, arrival means being within 0.01 units.
		if ((transform.position - target).sqrMagnitude <= 0.0001f) {
			if (destoryWhenArrived) {
				CancelInvoke(__Destory_Method__);
				DestorySelf();
				return;
			} else if (!calledDestory) {
				calledDestory = true;
				Invoke(__Destory_Method__, Mathf.Abs(destoryTimer));
				
			}
		}
		
		// destoryTimer holds the wait read at Start. If destoryWaitTime changes at runtime, the
		// destroy is rescheduled from now with the new wait, whether or not the object has
		// arrived.
		if (destoryTimer != destoryWaitTime) {
			CancelInvoke(__Destory_Method__);
			destoryTimer = destoryWaitTime;
			Invoke(__Destory_Method__, Mathf.Abs(destoryTimer));
			calledDestory = true;
		}
		
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);

	}
	
	private void DestorySelf () {
		Object.Destroy(gameObject);
	}
}
