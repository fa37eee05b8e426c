/*
 * Cooldown gate for special level 2, working the same way as TeShuGuan1DaoJiShi but keyed on
 * m_TeShu2ShiYongDate. EntryGate returns true once per cooldown and records the entry time.
 */
using UnityEngine;
using System;
//时间公式：Delta间隔 = 倒计时时长 - （当前时间-计时起时间）
public class TeShuGuan2DaoJiShi : MonoBehaviour {
	public float m_Timer=0;
	public float m_ShiChang=10;
	public bool m_NengJinRu=true;
	static TeShuGuan2DaoJiShi m_Instance;
	public static TeShuGuan2DaoJiShi Instance{
		get{return m_Instance;}
	}
	void Awake () {
		m_Instance=this;
	}
	// Use this for initialization
	void Start () {
			// A missing or empty date, or the DateTime.MinValue string, means the level was never
			// entered, so entry is allowed.
			if(PlayerData.m_TeShu2ShiYongDate==DateTime.MinValue.ToString()||string.IsNullOrEmpty(PlayerData.m_TeShu2ShiYongDate))
				{m_NengJinRu=true;}
			else{
				int _delta= (int)(DateTime.Now-Convert.ToDateTime(PlayerData.m_TeShu2ShiYongDate)).TotalSeconds;
				if(_delta>m_ShiChang)
				{m_NengJinRu=true;}else{
					m_NengJinRu=false;
					// The remaining time is the duration minus the elapsed seconds. For example,
					// 10 - 7 leaves 3 seconds.
					m_Timer=m_ShiChang-_delta;
				}
			}
	}
	
	// Update is called once per frame
	void Update () {
		if(m_NengJinRu==false){
			if(m_Timer>0)
				m_Timer-=RealTime.deltaTime;
			else{
				m_Timer=0;
				// Once the timer runs out, entry reopens and the timer stays pinned at 0.
				m_NengJinRu=true;
			}
		}else{
			m_Timer=0;
		}
	}
	public bool EntryGate(){
		if(m_NengJinRu==true){
			// Locks entry immediately and restarts the full countdown.
			m_NengJinRu=false;m_Timer=m_ShiChang;
			PlayerData.m_TeShu2ShiYongDate=DateTime.Now.ToString();
			return true;
		}
		return false;
	}
}
