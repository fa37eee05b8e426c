/*
 * Moves the object around a fixed start point. An angle growing at angularSpeed degrees per second
 * turns forward about rotateAixs, a curve scaled by factor sets the distance along that direction,
 * and a height offset climbs at verticalSpeed per second.
 */
using UnityEngine;

public class Rotater : MonoBehaviour {
	public AnimationCurve					offsetTowardAxis;
	public bool								trigger = true;
	public float							rotateSpeed = 2.0f;
	public float							horizontalMoveSpeed = 2.0f;
	public float							verticalMoveSpeed = 2.0f;
	public Vector3							rotateAixs = Vector3.up;
	public float							factor = 2.0f;
	public float							angularSpeed = 100;
	public float							verticalSpeed = 1;
	
	private float							idx = 0;
	private Vector3							originPos;
	private Vector3							targetPos;
	private float							angle = 0;
	private float							verticalOffset = 0;
	private Vector3							tmpVector;
	
	// Use this for initialization
	private void Start () {
		originPos = transform.position;
	}
	
	// Update is called once per frame
	private void Update () {
		if (!trigger) return;
		
		Debug.DrawRay(originPos, rotateAixs * 50, Color.red);
		
		// The curve index moves a fixed step per frame, not per second, and wraps to zero at 1, so
		// one pass over the curve takes a set number of frames.
		idx += 0.003921569f;
		if (idx >= 1) idx = 0;

		float tmp = offsetTowardAxis.Evaluate(idx) * factor;
		tmpVector = Vector3.forward;
		tmpVector =  Quaternion.AngleAxis(angle, rotateAixs) * tmpVector;
		targetPos = originPos + tmpVector.normalized * tmp + new Vector3(0, verticalOffset, 0);
		transform.position = targetPos;
		angle += angularSpeed * Time.deltaTime;
		verticalOffset += verticalSpeed * Time.deltaTime;
	}
}
