/*
 * Flies a released projectile on a ballistic arc and, once it crosses the wall plane, damages the
 * player by m_damage and deactivates itself; a battle-over event stops it without dealing damage.
 */
using UnityEngine;

public class EnemyProjectile : GameEntity
{
	public float m_speed = 100;
	public int m_damage = 1;
	private Vector3 m_velocity = Vector3.zero;
	private bool m_released = false;
	
	public EnemyProjectile()
	{
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public void ReleaseProjectile(Vector3 target)
	{
		Quaternion rotation;
		// The rotation comes from MathEx for the target and m_speed, and the velocity is rebuilt
		// from its negated pitch and its yaw.
		MathEx.CalculateRotationToHit(transform.position, target, m_speed, false, out rotation);
		transform.rotation = rotation;
		
		m_velocity = MathEx.CalculateVelocityFromRotation(-transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, m_speed);
		
		m_released = true;
	}

	private void Update()
	{
		if (m_is_alive && m_released)
		{
			// Travel!
			transform.position += m_velocity * Time.deltaTime;
			// Position advances with the old velocity before gravity is added, one step per frame.
			m_velocity += Vector3.up * MathEx.fGravity * Time.deltaTime;

			// Move it on out of sight.
			if (transform.position.z < NavigationGrid.m_plane_wall_z)
			{
				m_released = false;
				EventManager.RaiseOnPlayerTakeDamage(m_damage);
				SetInactive();
			}
		}
	}

	private void OnEnable()
	{
		EventManager.OnBattleOver += OnBattleOver;
	}

	private void OnDisable()
	{
		EventManager.OnBattleOver -= OnBattleOver;
	}

	private void OnBattleOver(BattleManager battle)
	{
		m_released = false;
		m_is_alive = false;
		SetInactive();
	}
}
