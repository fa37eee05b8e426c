/*
 * Chills an enemy: it scales movement and rotation speed by m_speed_factor for a linger period,
 * may freeze it in place, and may shatter it outright. The previous speeds are saved on entry and
 * restored on exit, and a refresh restarts the linger window.
 */
using UnityEngine;

public class BuffIceEffect : BaseBuff 
{

	private GameEntity vfx;

	//----------------------
	public float m_speed_factor;
	public float m_freeze_chance;
	public float m_shatter_chance;
	public float m_ice_linger;
	private bool m_is_frozen;
	private bool m_is_shattering;
	//----------------------
	private float m_prev_health;
	private float m_prev_base_speed;
	private float m_prev_speed;
	private float m_prev_base_rotate;
	private float m_prev_rotate;

	private bool m_effect_cancelled;
	//----------------------
	public BuffIceEffect() : base()
	{
		m_buffId = "BUFF_ICE_EFFECT";
		m_mandatory = true;
	}
	//----------------------
	public override void OnStateEnter() 
	{
		if (m_enemy.m_is_airborne || m_enemy.m_is_dying) 
		{
			m_effect_cancelled = true;
			OnStateExit();
			return;
		}

		if ( m_enemy.m_effect_ice.Length > 1 )
		{
			vfx = ResourcePool.GetResource(m_enemy.m_effect_ice, null);
			vfx.Initialize();
			vfx.transform.parent = m_enemy.transform;
			vfx.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            vfx.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		base.OnStateEnter();
		m_enemy.m_move_interrupted = true;

		m_prev_base_speed = m_enemy.m_base_speed;
		m_prev_speed = m_enemy.m_speed;
		m_prev_base_rotate = m_enemy.m_base_rotate_speed;
		m_prev_rotate = m_enemy.m_rotate_speed;

		// Example: a factor of 0.5 halves all four values, and exit writes the saved originals
		// back instead of dividing.
		m_enemy.m_base_speed *= m_speed_factor;
		m_enemy.m_speed *= m_speed_factor;
		m_enemy.m_base_rotate_speed *= m_speed_factor;
		m_enemy.m_rotate_speed *= m_speed_factor;

		// Chance values are percentages: Random.Range yields 0 to 100, so an m_freeze_chance of 25
		// freezes on about a quarter of entries.
		float chance = Random.Range(0.0f, 100.0f);
		if ( chance < m_freeze_chance )
		{
			m_is_frozen = true;
			m_enemy.m_is_immobilized = true;
			m_enemy.m_speed = 0.0000001f;
			m_enemy.m_rotate_speed = 0.0000001f;		

			m_is_shattering = true;
			// A frozen enemy drops to 1 hitpoint; m_prev_health holds the real value, which exit
			// restores.
			m_prev_health = m_enemy.m_hitpoints;
			m_enemy.m_hitpoints = 1.0f;

			// Stopping every animation state holds the enemy's pose, and exit sets each speed back
			// to 1.
			foreach (AnimationState astate in m_enemy.m_animation) 
			{
				astate.speed = 0;
			}
		}
		// The shatter roll is independent of freezing. OnStateExit runs first so that a frozen
		// enemy's hitpoints are restored, and the damage that follows equals the full restored
		// amount.
		chance = Random.Range(0.0f, 100.0f);
		if ( chance < m_shatter_chance )
		{
			OnStateExit();
			m_enemy.TakeDamage(m_enemy.m_hitpoints, DamageType.ELEMENTAL_ICE);
		}
	}
	//----------------------
	public override void OnStateUpdate() 
	{
		if ( Time.time > m_stateStartTime + m_ice_linger )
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

		// A cancelled entry saved nothing, so restoring here would write zeros into the enemy's
		// speeds.
		if (m_effect_cancelled) 
		{
			return;
		}

		m_enemy.m_base_speed = m_prev_base_speed;
		m_enemy.m_speed = m_prev_speed;
		m_enemy.m_base_rotate_speed = m_prev_base_rotate;
		m_enemy.m_rotate_speed = m_prev_rotate;
		m_enemy.m_move_interrupted = true;

		if(m_is_frozen)
		{
			foreach (AnimationState astate in m_enemy.m_animation) 
			{
				astate.speed = 1;
			}
			m_enemy.m_is_immobilized = false;
		}
		if ( m_is_shattering )
		{
			m_enemy.m_hitpoints = m_prev_health;
		}

		if (vfx != null) 
		{
			vfx.transform.parent = null;
			vfx.SetInactive();
		}
	}
	//----------------------
	public override BaseBuff Clone(EnemyEntity instance)
	{
		BuffIceEffect clone = new BuffIceEffect();
		clone.CopyBaseMembers(this);
		clone.m_enemy = instance;
		clone.m_speed_factor = m_speed_factor;
		clone.m_freeze_chance = m_freeze_chance;
		clone.m_shatter_chance = m_shatter_chance;
		clone.m_ice_linger = m_ice_linger;
		clone.m_buffId = m_buffId;
		return clone;
	}
}
