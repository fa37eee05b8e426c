/*
 * Cooldown gate for special level 1. The last entry time is kept in PlayerData as a string. Start
 * turns it into the remaining seconds, Update counts them down in real time, and EntryGate
 * consumes entry and restarts the cooldown.
 */
using UnityEngine;
using System;
//时间公式：Delta间隔 = 倒计时时长 - （当前时间-计时起时间）
public class TeShuGuan1DaoJiShi : MonoBehaviour {
	public float m_Timer=0;
	public float m_ShiChang=10;
	public bool m_NengJinRu=true;
	/// <summary>
	/// Awake stores the instance, so the most recently awakened one is the one Instance returns.
	/// </summary>
	static TeShuGuan1DaoJiShi m_Instance;
	public static TeShuGuan1DaoJiShi Instance{
		get{return m_Instance;}
	}
	
	void Awake () {
		m_Instance=this;
		
	}
	// Use this for initialization
	void Start () {
			if(PlayerData.m_TeShu1ShiYongDate==DateTime.MinValue.ToString()||string.IsNullOrEmpty(PlayerData.m_TeShu1ShiYongDate))
				{m_NengJinRu=true;}
			else{
				Debug.Log("PlayerData.m_TeShu1ShiYongDate:   " + PlayerData.m_TeShu1ShiYongDate);
				// For example, with m_ShiChang 10 and the last entry 4 s ago, _delta is 4, which
				// locks entry with m_Timer at 6. The stored string is parsed with the current
				// culture, so it must match how it was written.
				int _delta= (int)(DateTime.Now-Convert.ToDateTime(PlayerData.m_TeShu1ShiYongDate)).TotalSeconds;
				// The comparison is strict: a delta of exactly 10 stays locked with m_Timer 0 and
				// unlocks on the next Update.
				if(_delta>m_ShiChang)
				{m_NengJinRu=true;}else{
					m_NengJinRu=false;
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
				m_NengJinRu=true;
			}
		}else{
			m_Timer=0;
		}
	}
	public bool EntryGate(){
		if(m_NengJinRu==true){
			m_NengJinRu=false;m_Timer=m_ShiChang;
			// Entry time is saved as the local time string, and Start reads it back in a later
			// session.
			PlayerData.m_TeShu1ShiYongDate=DateTime.Now.ToString();
			return true;
		}
		return false;
	}
}
