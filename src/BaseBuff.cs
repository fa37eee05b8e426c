/*
 * Defines the lifecycle every enemy buff follows: OnStateEnter stamps the start time,
 * OnStateUpdate and OnStateRefresh are hooks, and OnStateExit sets m_stateComplete. Clone produces
 * a copy bound to another EnemyEntity.
 */
using UnityEngine;
using System.Xml.Linq;

public class BaseBuff 
{
	public string m_buffId = "BUFF_GENERIC";
	public EnemyEntity m_enemy;
	public bool m_stateComplete;
	public float m_stateStartTime;
	public bool m_mandatory;
	
	//----------------------
	public BaseBuff()
	{
	}
	//----------------------
	public virtual void OnStateEnter() 
	{
		// A dying enemy ends the buff at once. Because OnStateExit is virtual, a subclass exit
		// runs here, and m_stateStartTime stays unset.
		if (m_enemy.m_is_dying) 
		{
			m_stateComplete = true;
			OnStateExit();
			return;
		}

		m_stateStartTime = Time.time;
	}
	//----------------------
	public virtual void OnStateUpdate() 
	{
	}
	//----------------------
	public virtual void OnStateRefresh() 
	{
	}
	//----------------------
	public virtual void OnStateExit() 
	{
		m_stateComplete = true;
	}
	//----------------------
	public virtual void OnStateDestroy()
	{
	}
	//----------------------
	public virtual BaseBuff Clone(EnemyEntity instance)
	{
		BaseBuff clone = new BaseBuff();
		clone.CopyBaseMembers(this);
		clone.m_enemy = instance;
		clone.m_buffId = this.m_buffId;
		return clone;
	}
	//----------------------
	public virtual void CopyBaseMembers(BaseBuff other)
	{
	}
	//----------------------
	public virtual bool FromXML(XElement node)
	{
		return true;
	}
}
