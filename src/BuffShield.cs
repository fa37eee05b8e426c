/*
 * Makes an enemy invincible for a short window and attaches a pooled shield effect. Each refresh
 * restarts the 0.25 s window.
 */
using UnityEngine;

public class BuffShield : BaseBuff 
{	
	private GameEntity vfx;
	private float m_shield_linger = 0.25f;

	//----------------------
	public BuffShield() : base()
	{
		m_buffId = "BUFF_SHIELD";
	}
	//----------------------
	public override void OnStateEnter() 
	{
		base.OnStateEnter();
		m_enemy.m_is_invincible = true;

		// An effect name of one character or less means no effect.
		if ( m_enemy.m_effect_shield.Length > 1 )
		{
			vfx = ResourcePool.GetResource(m_enemy.m_effect_shield, null);
			vfx.Initialize();
			vfx.transform.parent = m_enemy.transform;
			vfx.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            vfx.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}
	//----------------------
	public override void OnStateUpdate() 
	{
		// Setting the flag again on every update keeps the enemy invincible even if other code
		// clears it during the window.
		m_enemy.m_is_invincible = true;
		if ( Time.time > m_stateStartTime + m_shield_linger )
		{
			OnStateExit();
		}
	}
	//----------------------
	public override void OnStateRefresh() 
	{
		m_stateStartTime = Time.time;
	}
	//----------------------
	public override void OnStateExit() 
	{
		base.OnStateExit();
		// Exit always clears invincibility, including any the enemy had before the shield.
		m_enemy.m_is_invincible = false;

		if (vfx != null) 
		{
			vfx.transform.parent = null;
			vfx.SetInactive();
		}
	}
	//----------------------
	public override BaseBuff Clone(EnemyEntity instance)
	{
		BuffShield clone = new BuffShield();
		clone.CopyBaseMembers(this);
		clone.m_enemy = instance;
		clone.m_buffId = m_buffId;
		return clone;
	}
}
