/*
 * Lifts an enemy into a spin: it is immobilized and rotated for m_wind_linger seconds, then
 * released. If the kill roll succeeds, its grid cells are freed instead, and it is flung along an
 * arc for m_fall_duration seconds before it takes damage equal to its hitpoints.
 */
using UnityEngine;

public class BuffWindEffect : BaseBuff 
{

	public string buff_id = "BUFF_WIND_EFFECT";
	public new bool m_mandatory = true;

	public float m_wind_kill_chance;
	public float m_wind_linger;
	public float m_rotate_speed;
	//----------------------
	private bool m_effect_cancelled;
	//----------------------
	private bool m_is_dying;
	private Vector3 m_fall_start;
	private Vector3 m_fall_target;
	private float m_toss_height = 50f;
	private float m_fall_x = 50f;
	private float m_fall_duration = 4f;

	//----------------------
	public BuffWindEffect()
		: base()
	{
	}
	//----------------------
	public override void OnStateEnter()
	{
		// Invincible or airborne enemies cancel the buff. base.OnStateEnter is skipped, so no
		// start time is stamped.
		if (m_enemy.m_is_invincible || m_enemy.m_is_airborne)
		{
			m_effect_cancelled = true;
			OnStateExit();
			return;
		}

		base.OnStateEnter();
		m_enemy.m_is_immobilized = true;
		m_enemy.m_move_interrupted = true;

		float chance = Random.Range(0.0f, 100.0f);
		if (chance < this.m_wind_kill_chance)
		{
			m_is_dying = true;
			NavigationGrid.FreeGrid(m_enemy.m_position, m_enemy.m_size);
			m_wind_linger = m_fall_duration;
			m_fall_start = m_enemy.transform.position;
			// The target lies 50 units to the left or right on x, at the same height, with z
			// shifted by up to 15 either way.
			m_fall_target = new Vector3(Random.Range(0.0f, 1.0f) > 0.5f ? m_fall_x : - m_fall_x, m_enemy.transform.position.y, m_enemy.transform.position.z + Random.Range(-15.0f, 15.0f));
		}
	}
	//----------------------
	public override void OnStateUpdate()
	{
		m_enemy.transform.RotateAround(Vector3.up, m_rotate_speed * Time.deltaTime);
		if (m_is_dying) 
		{
			float time = Time.time - m_stateStartTime;
			m_enemy.transform.position = Easing.Apply(m_fall_start, m_fall_target, time, m_fall_duration, EasingType.LINEAR);
			// The height follows sin(time times 90 degrees) times 50: 0 at 0 s, a peak of 50 at 1
			// s, back to 0 at 2 s, -50 at 3 s, and 0 again at 4 s, when the 4 s fall ends.
			m_enemy.transform.position = new Vector3(m_enemy.transform.position.x, m_fall_start.y + Mathf.Sin(time * 90.0f * Mathf.Deg2Rad) * m_toss_height, m_enemy.transform.position.z);
		}
		if ( Time.time > m_stateStartTime + m_wind_linger )
		{
			if(m_is_dying)
			{
				m_enemy.TakeDamage(m_enemy.m_hitpoints, DamageType.ELEMENTAL_WIND);
			}
			OnStateExit();
		}
	}
	//----------------------
	public override void OnStateExit()
	{
		base.OnStateExit();
		if (m_effect_cancelled)
		{
			return;
		}
		m_enemy.m_is_immobilized = false;
		m_enemy.m_move_interrupted = true;
	}
	//----------------------
	public override BaseBuff Clone(EnemyEntity instance)
	{
		BuffWindEffect clone = new BuffWindEffect();
		clone.CopyBaseMembers(this);
		clone.m_enemy = instance;
		clone.m_wind_kill_chance = m_wind_kill_chance;
		clone.m_wind_linger = m_wind_linger;
		clone.m_rotate_speed = m_rotate_speed;
		return clone;
	}
}
