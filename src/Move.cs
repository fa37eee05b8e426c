/*
 * Click-to-move test character. Right-clicking a Terrain-tagged collider sets a target, and the
 * character walks forward toward it until it is within 0.5 on both x and z. Fire1 switches to
 * Attack, and a later right-click that starts a move leaves Attack.
 */
using UnityEngine;

public class Move : MonoBehaviour {
	public enum State{
		Move,
		Attack,
		Idle
	}
	public State m_State = State.Idle;
	private Vector3 mTargetPos;
	public Transform m_Me;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(1))
		{
			Vector3 screenMousePos;
			screenMousePos=Input.mousePosition;
			Ray mouseRay = Camera.main.ScreenPointToRay(screenMousePos);
			RaycastHit hit;
			if(Physics.Raycast(mouseRay, out hit))
			{
				if(hit.collider.gameObject.tag=="Terrain")
				{
					mTargetPos=hit.point;
					// Only the ground axes x and z are compared, using localPosition against the
					// world-space hit point. A click within 0.5 on both leaves the state unchanged.
					if(Mathf.Abs(m_Me.localPosition.x-mTargetPos.x)>0.5||Mathf.Abs(m_Me.localPosition.z-mTargetPos.z)>0.5)
					{
						m_State=State.Move;
					}
				}
			}
		}
		if(m_State==State.Move)//判断点击地点离主角之间 非常近时，不进入行走状态
		{

			m_Me.LookAt(mTargetPos);
			transform.gameObject.GetComponent<Animation>().CrossFade("run");
			// Moves 0.1 units per frame along the facing direction, so speed depends on frame
			// rate.
			m_Me.Translate(new Vector3(0,0,0.1f));
			if(Mathf.Abs(m_Me.localPosition.x-mTargetPos.x)<0.5){
				if(Mathf.Abs(m_Me.localPosition.z-mTargetPos.z)<0.5){
					m_State=State.Idle;
				}
			}
		}
		if(m_State==State.Attack){
			m_Me.gameObject.GetComponent<Animation>().CrossFade("attack");
		}
		//闲置
		if(m_State==State.Idle){
			transform.gameObject.GetComponent<Animation>().CrossFade("idle");
		}
		//攻击
		if(Input.GetButtonDown("Fire1"))
		{
			m_State=State.Attack;
		}
	}
	public void YES()
	{
		Debug.Log("fire!!!!!!!!!!!!!!");
	}
}
