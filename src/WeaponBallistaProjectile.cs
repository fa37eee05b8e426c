/*
 * Runs a single pooled ballista arrow. It sits idle on the ballista until released, then flies a
 * ballistic arc. When it drops below the ground plane it reports a hit and plays a splash. Once
 * the hit sound ends, it deactivates itself.
 */
using UnityEngine;
using System;

public class WeaponBallistaProjectile : GameEntity
{
	//--- Constants ---//
	private enum PROJECTILE_STATE
	{
		IDLE,
		FLYING,
		EXPLOSION
	};
	
	private const float TRAIL_RENDERER_TIME = 0.70f;
	private const float TRAIL_RENDERER_THRESHOLD = 0.1f;
	
	//--- Variables ---//
	public string m_audio_flying;
	public string m_audio_hit;
	
	//--- Properties ---//
	public float m_base_flight_speed;
	public float m_base_damage;
	public float m_base_splash_radius;
	public string m_model_splash_effect;
	
	public TrailRenderer m_trailObject;
	
	//--- Per Spawn Instance ---//
	public float m_flight_speed;
	public float m_damage;
	public float m_splash_radius;
	public bool m_critical;
	private PROJECTILE_STATE state;
	public Vector3 m_target; //World position of target
	private Vector3 m_velocity;

	//--- Events ---//
	private void OnEnable()
	{
		EventManager.OnUIMenuShown += OnUIMenuShown;
	}
	
	private void OnDisable()
	{
		EventManager.OnUIMenuShown -= OnUIMenuShown;
	}
	
	//--- State Management ---//
	public override void Initialize()
	{
		base.Initialize();

		m_flight_speed = m_base_flight_speed;
		
		m_splash_radius = m_base_splash_radius;
		
		// Rolls damage between 70% and 130% of the base and rounds up. For example, a base of 10
		// with a roll of 1.05 gives 10.5, which becomes 11.
		m_damage = Mathf.CeilToInt(m_base_damage * UnityEngine.Random.Range(0.70f,1.30f));
		
		// The trail renderer is looked up only once per instance and starts disabled;
		// ReleaseProjectile enables it.
		if(m_trailObject == null)
		{
			m_trailObject = transform.GetComponentInChildren<TrailRenderer>();
			m_trailObject.enabled = false;
		}

		state = PROJECTILE_STATE.IDLE;
		
		SoundManager.StopSound(audio);
	}
	
	//--- Automata ---//
	private void Update()
	{
		if(m_is_alive)
		{
			switch(state)
			{
			case PROJECTILE_STATE.IDLE:
				UpdateStateIdle();
				break;
				
			case PROJECTILE_STATE.FLYING:
				UpdateStateFlying();
				break;
				
			case PROJECTILE_STATE.EXPLOSION:
				// After impact the arrow stays alive until its hit sound stops, and only then
				// returns itself.
				if(!audio.isPlaying)
				{
					SetInactive();
				}
				break;
			}
		}
	}
	
	public void ReleaseProjectile(Vector3 target)
	{
		m_target = target;
		
		Quaternion rotationForMaxVelocity;
		// Recomputes the launch rotation from the arrow's own position at its current flight
		// speed. The success result is ignored, so the rotation is used as returned.
		MathEx.CalculateRotationToHit(transform.position, m_target, m_flight_speed, false, out rotationForMaxVelocity);
		transform.rotation = rotationForMaxVelocity;
		
		// The pitch is passed negated because a positive Euler x tilts the nose downward. The yaw
		// is passed as is.
		m_velocity = MathEx.CalculateVelocityFromRotation(-transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, m_flight_speed);

		state = PROJECTILE_STATE.FLYING;
		//Add start firing sound
		SoundManager.StopSound(audio);
		SoundManager.PlaySound(audio, m_audio_flying);
		if(m_trailObject != null)
		{
			m_trailObject.renderer.enabled = true;
			m_trailObject.time = TRAIL_RENDERER_TIME;
		}
	}
	
	private void UpdateStateIdle()
	{
		
	}
	
	private void UpdateStateFlying()
	{
		// The position advances with the current velocity before gravity is added, which is simple
		// Euler integration. Facing the next point keeps the arrow pointing along its arc.
		Vector3 nextPosition = transform.position + m_velocity * Time.deltaTime;

		m_velocity += Vector3.up * (MathEx.fGravity * Time.deltaTime);

		transform.LookAt(nextPosition);

		transform.position = nextPosition;

		// The hit is reported at the stored target, not at the point where the arrow crossed the
		// ground, and the splash is placed there too.
		if(transform.position.y < NavigationGrid.m_plane_ground_y)
		{
			if(m_trailObject != null)
			{
				m_trailObject.renderer.enabled = false;
				m_trailObject.time = 0f;
			}
			
			if(m_critical)
			{
				EventManager.RaiseOnPlayerProjectileHit(m_target, m_splash_radius, m_damage, DamageType.ARROW_CRITICAL);
			}
			else
			{
				EventManager.RaiseOnPlayerProjectileHit(m_target, m_splash_radius, m_damage, DamageType.ARROW);
			}
			
			VFXEntity splash = ResourcePool.GetResource(m_model_splash_effect) as VFXEntity;
			splash.Initialize();
			splash.m_animation.Play();
			splash.transform.position = m_target;
			
			SoundManager.StopSound(audio);
			SoundManager.PlaySound(audio,m_audio_hit);
			
			state = PROJECTILE_STATE.EXPLOSION;
		}
	}
	
	#region Events
	//--- Event handlers ---//
	private void OnUIMenuShown(MenuScreen screen)
	{
		// Showing either of these two named screens hides the trail and returns the arrow.
		if(screen.name == "ScreenFengmian" || screen.name == "ScreenGameOver")
		{
			m_trailObject.renderer.enabled = false;
			SetInactive();
		}
	}
	
	//--- Indirect interface ---//
	public override void SetInactive()
	{
		// Detached arrows only add a debug log line; deactivation itself is always done by the
		// base class.
		if(m_attachToParent)
		{
		}
		else
		{
			if(GameManager.DEBUG_ENABLED)
			{
				Debug.Log("Arrow :: Not attached to parent :: " + this.ToString());
			}
		}
		base.SetInactive();
	}
	#endregion
}
