/*
 * Burns an enemy with fire damage at a fixed pulse for a linger period and attaches a pooled fire
 * effect to it while active. Airborne or dying enemies cancel the buff on entry. A refresh
 * restarts the linger window without resetting the pulse timer.
 */
using UnityEngine;

public class BuffFireEffect : BaseBuff 
{
	//----------------------
	private GameEntity m_vfx;
	public float m_fireDamage;
	public float m_firePulse;
	public float m_fireLinger;
	//----------------------
	private float m_lastDamageTimeStamp;
	private bool m_effectCanceled;
	//----------------------
	public BuffFireEffect() : base()
	{
		m_buffId = "BUFF_FIRE_EFFECT";
		m_mandatory = true;
	}
	//----------------------
	public override void OnStateEnter() 
	{
		if (m_enemy.m_is_airborne || m_enemy.m_is_dying) 
		{
			m_effectCanceled = true;
			OnStateExit();
			return;
		}

		// A name of one character or less is treated as no effect, so m_vfx stays null and exit
		// skips it.
		if ( m_enemy.m_effect_fire.Length > 1 )
		{
			m_vfx = ResourcePool.GetResource(m_enemy.m_effect_fire, null);
			m_vfx.Initialize();
			m_vfx.transform.parent = m_enemy.transform;
			m_vfx.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_vfx.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		base.OnStateEnter();
		ApplyDamage();
		m_lastDamageTimeStamp = Time.time;
	}
	//----------------------
	public override void OnStateUpdate() 
	{
		// Example: with a pulse of 0.5 and a linger of 2, damage lands on entry and then on the
		// first frame more than 0.5 s after each hit, until 2 s have passed since the entry or the
		// last refresh.
		if ( Time.time > m_lastDamageTimeStamp + m_firePulse )
		{
			ApplyDamage();
			m_lastDamageTimeStamp = Time.time;
		}
		if ( Time.time > m_stateStartTime + m_fireLinger )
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
		if (m_effectCanceled) 
		{
			return;
		}

		if (m_vfx != null) 
		{
			m_vfx.transform.parent = null;
			m_vfx.SetInactive();
		}
	}

	//----------------------
	private void ApplyDamage()
	{
		m_enemy.TakeDamage(m_fireDamage, DamageType.ELEMENTAL_FIRE);
	}
	//----------------------
	public override BaseBuff Clone(EnemyEntity instance)
	{
		BuffFireEffect clone = new BuffFireEffect();
		clone.CopyBaseMembers(this);
		clone.m_enemy = instance;
		clone.m_fireDamage = m_fireDamage;
		clone.m_fireLinger = m_fireLinger;
		clone.m_firePulse = m_firePulse;
		clone.m_buffId = m_buffId;
		return clone;
	}
}
