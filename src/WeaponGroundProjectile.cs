/*
 * Base for ground projectiles that roll a textured strip across the play area and scatter pooled
 * props along it. ReleaseProjectile finds start and end points with CheckIntersection, places,
 * turns and stretches the object between them, and enters ROLLING. Update then moves the texture
 * offset, child mesh and box collider center from start to final values over m_rollingDuration. It
 * then enters LINGER and deactivates after m_lingerDuration. ReleaseIcicle spawns props in both
 * states, and SetInactive deactivates them. The shown subclasses call FromProperties, which ends
 * in Initialize, before release.
 */
using UnityEngine;

public partial class WeaponGroundProjectile : GameEntity 
{
	/// <summary>
	/// The state.
	/// </summary>
	protected enum PROJECTILE_STATE
	{
		IDLE,
		ROLLING,
		LINGER
	}

	/// <summary>
	/// Texture V offset at the start of rolling; Update lerps it to 0.
	/// </summary>
	protected const float UV_START_POINT = -0.994f;

	protected PROJECTILE_STATE m_state;
	protected float m_rollingCurrentValue;
	/// <summary>
	/// Time spent in the current state; SetState zeroes it.
	/// </summary>
	protected float m_timer;
	/// <summary>
	/// Used until FromProperties replaces it with props.speed.
	/// </summary>
	protected float m_rollingDuration = 5.0f;
	
	// actual start/end in world
	protected Vector3 m_releaseStartPoint = Vector3.zero;
	protected Vector3 m_releaseEndPoint = Vector3.zero;
	
	protected Renderer m_renderer;

	protected float m_lingerDuration;

	protected string SOUND_ID_PROJECTILE_RELEASE;
	protected string SOUND_ID_PROJECTILE_HIT;
	
	/// <summary>
	/// Half-extents of the child mesh renderer bounds, read in Initialize; the full mesh length is
	/// twice the z value.
	/// </summary>
	protected Vector3 m_bounds;
	protected Vector3 m_pivotOffset;
	protected Vector3 m_colliderOriginCenter;

	protected float m_icicleSpawnTime = 0.25f;

	protected float m_timeSinceLastIcicle = 0.0f;

	protected int m_currentIcicle = 0;
	/// <summary>
	/// Stays 0 unless a subclass sets it, as the earth projectile does.
	/// </summary>
	protected int m_baseIciclesDensity;
	protected int m_iciclesDensity = 10;
	protected float m_iciclesOffset = 0.5f;
	protected string[] m_icicleIds;
	/// <summary>
	/// ReleaseIcicle never writes past its Length, so at most that many props spawn per release.
	/// </summary>
	protected GameEntity[] m_icicles;
	protected Vector3 m_icicleSpawnPath;
	protected int m_totalIciclesCount;

	private void OnEnable()
	{
		EventManager.OnBattleWon += OnDayEnd;
		EventManager.OnLevelGameOver += OnDayEnd;
		EventManager.OnBattleOver += OnBattleOver;
	}

	private void OnDisable()
	{
		EventManager.OnBattleWon -= OnDayEnd;
		EventManager.OnLevelGameOver -= OnDayEnd;
		EventManager.OnBattleOver -= OnBattleOver;
	}

	private void Start()
	{
		m_renderer = GetComponentInChildren<MeshRenderer>();
	}

    public override void Initialize()
	{
		// you must bake/recalculate your mesh bounds manually/via script
		transform.GetComponentInChildren<MeshFilter>().mesh.RecalculateBounds();

		// Renderer.bounds is in world space, so these extents include the transform's current
		// scale and rotation.
		m_bounds = transform.GetComponentInChildren<MeshRenderer>().bounds.extents;

		if (GameManager.DEBUG_ENABLED)
		{
			UnityEngine.Debug.Log(m_bounds.ToString());
		}

		// Places the child a full mesh length behind the pivot, so it slides forward into place
		// while rolling.
		m_pivotOffset = new Vector3(0f, 0f, -m_bounds.z * 2f);

		
		if (collider != null)
		{
			// Assumes the collider is a BoxCollider; Update relies on the same cast.
			m_colliderOriginCenter = (collider as BoxCollider).center;
		}

	    base.Initialize();
		
		SetState(PROJECTILE_STATE.IDLE);
    }

	private void Update()
	{
		// Runs in every state, so each state measures its time from the SetState call that entered
		// it.
		m_timer += Time.deltaTime;
		
		if(m_is_alive)
		{
			switch(m_state)
			{
			case PROJECTILE_STATE.ROLLING:
				// The value reaches 1 in one frame and LINGER starts on the next, so that frame
				// still spawns a prop.
				if(m_rollingCurrentValue >= 1.0f)
				{
					SetState(PROJECTILE_STATE.LINGER);
				}
				else
				{
					// rolling
					m_rollingCurrentValue = Mathf.Clamp01(m_timer / m_rollingDuration);	
					
					m_renderer.material.mainTextureOffset = Vector2.Lerp(new Vector2(0f, UV_START_POINT), new Vector2(0f, 0f), m_rollingCurrentValue);

					transform.GetChild(0).transform.localPosition = Vector3.Lerp(m_pivotOffset, new Vector3(0f,0f,0f), m_rollingCurrentValue);
					if (collider != null)
					{
						(collider as BoxCollider).center = Vector3.Lerp(new Vector3(m_colliderOriginCenter.x, m_colliderOriginCenter.y, -m_colliderOriginCenter.z), m_colliderOriginCenter, m_rollingCurrentValue);
					}
				}

				ReleaseIcicle();
				break;
			case PROJECTILE_STATE.IDLE:
				break;
			case PROJECTILE_STATE.LINGER:
				ReleaseIcicle();
				// m_timer restarted when LINGER was entered, so this measures linger time only.
				if(m_timer >= m_lingerDuration)
				{
					SetInactive();
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Resets the timer on every change; ROLLING also allocates a fresh m_icicles array sized
	/// density plus base density.
	/// </summary>
	protected void SetState(PROJECTILE_STATE state)
	{
		m_timer = 0f;
		m_state = state;
		switch(m_state)
		{
		case PROJECTILE_STATE.ROLLING:
			m_rollingCurrentValue = 0f;

			m_icicles = new GameEntity[m_iciclesDensity + m_baseIciclesDensity];
			break;
		case PROJECTILE_STATE.IDLE:
			break;
		case PROJECTILE_STATE.LINGER:
			break;
		}
	}
	
	public virtual bool ReleaseProjectile(Vector3 inputStart, Vector3 inputEnd)
	{
		Vector3 direction = (inputEnd - inputStart).normalized;

		bool success0 = false;
		bool success1 = false;
		
		m_releaseStartPoint = Vector3.zero;
		m_releaseEndPoint = Vector3.zero;
		
		// The start point is sought backward from inputEnd, trying bound index pairs (0,2), (1,3),
		// then (2,3) until one succeeds.
		success0 = CheckIntersection(-direction.x, -direction.z, inputEnd, 0, 2, ref m_releaseStartPoint);
		if (!success0)
		{
			success0 = CheckIntersection(-direction.x, -direction.z, inputEnd, 1, 3, ref m_releaseStartPoint);
		}
		if (!success0)
		{
			success0 = CheckIntersection(-direction.x, -direction.z, inputEnd, 2, 3, ref m_releaseStartPoint);
		}
		
		
		// The end point is sought forward, trying four pairs in the order shown.
		success1 = CheckIntersection(direction.x, direction.z, inputEnd, 1, 3, ref m_releaseEndPoint);
		if(!success1)
		{
			success1 = CheckIntersection(direction.x, direction.z, inputEnd, 0, 2, ref m_releaseEndPoint);
		}
		if(!success1)
		{
			success1 = CheckIntersection(direction.x, direction.z, inputEnd, 2, 3, ref m_releaseEndPoint);
		}
		if(!success1)
		{
			success1 = CheckIntersection(direction.x, direction.z, inputEnd, 0, 1, ref m_releaseEndPoint);
		}
		
		// Both points are required; on failure the projectile deactivates and reports false to its
		// caller.
		if(!success1 || !success0)
		{
			if (GameManager.DEBUG_ENABLED)
			{
				Debug.Log(string.Format("Couldn't find points on area bounds P1:{0}, P2:{1}", m_releaseStartPoint.ToString(), m_releaseEndPoint.ToString()));
			}
			
			SetInactive();
			return false;
		}

		// reset uv
		GetComponentInChildren<MeshRenderer>().material.mainTextureOffset = Vector2.Lerp(new Vector2(0f, -1f), new Vector2(0f, 0f), 0f);
		
		//calculate length of current target
		transform.position = m_releaseStartPoint;
		Vector3 end = m_releaseEndPoint - m_releaseStartPoint;

		transform.rotation = Quaternion.LookRotation(end); //face the target;
		// X widens by half the squared x direction, and z stretches the mesh length to the span:
		// direction x 0.6 gives 1.18, and span 20 with bounds.z 2.5 gives 4.
		transform.localScale = new Vector3(1.0f + Mathf.Abs(direction.x)*Mathf.Abs(direction.x) * 0.5f, 1f, end.magnitude / ( m_bounds.z * 2f));	// consider mesh bounds

		if (GameManager.DEBUG_ENABLED)
		{
			UnityEngine.Debug.Log("Normalized X: " + direction.x + " ,Z: " + direction.z);
		}

		SoundManager.PlaySound(audio, SOUND_ID_PROJECTILE_RELEASE);

		// Props scale with span over mesh length: span 20, density 10 and mesh length 5 give 40,
		// plus base density.
		m_totalIciclesCount = Mathf.RoundToInt(end.magnitude * (m_iciclesDensity / ( m_bounds.z * 2f) )) + m_baseIciclesDensity;
		m_icicleSpawnPath = (m_releaseEndPoint - m_releaseStartPoint) / m_totalIciclesCount;
		// Spreads the spawns over the roll: 5 seconds over 43 props is about 0.116 seconds each.
		m_icicleSpawnTime = (m_rollingDuration / m_totalIciclesCount);
		m_currentIcicle = 0;
		// Starting at the full interval makes the first prop spawn on the first update.
		m_timeSinceLastIcicle = m_icicleSpawnTime; // for fast spawn in the beginning

		SetState(PROJECTILE_STATE.ROLLING);
		
		return true;
	}

	private void ReleaseIcicle()
	{
		m_timeSinceLastIcicle += Time.deltaTime;

		// Stops at m_icicles.Length even when m_totalIciclesCount is larger.
		if(m_currentIcicle < m_totalIciclesCount && m_currentIcicle < m_icicles.Length && m_timeSinceLastIcicle >= m_icicleSpawnTime)
		{
			// Needs m_icicleIds set by a subclass's Initialize.
			m_icicles[m_currentIcicle] = ResourcePool.GetResource(m_icicleIds[Random.Range(0, m_icicleIds.Length)]);
			// Props step from the current position along the path and are jittered by up to
			// m_iciclesOffset in x and z.
			Vector3 newTarget = transform.position + (m_icicleSpawnPath * m_currentIcicle);
			newTarget.x += Random.Range(-m_iciclesOffset, m_iciclesOffset);
			newTarget.z += Random.Range(-m_iciclesOffset, m_iciclesOffset);
	
			m_icicles[m_currentIcicle].transform.position = newTarget;
			m_icicles[m_currentIcicle].transform.rotation = Quaternion.Euler(0f,Random.Range(0f, 360f), 0f);
			// Each prop needs an animation named "up"; it plays at triple speed.
			m_icicles[m_currentIcicle].m_animation["up"].speed = 3.0f;
			m_icicles[m_currentIcicle].m_animation.Play("up");

			m_currentIcicle++;

			// Reset to zero rather than reduced by the interval, so at most one prop spawns per
			// frame.
			m_timeSinceLastIcicle = 0.0f;
		}
	}

	public override void SetActive()
	{
		base.SetActive();
		
		if(collider != null)
		{
			collider.enabled = true;
		}
	}
	
	public override void SetInactive()
	{
		base.SetInactive();
		
		// Undoes the scale and rotation set by ReleaseProjectile, so the next release starts from
		// the default transform.
		transform.localScale = Vector3.one;
		transform.rotation = Quaternion.identity;

		if(m_icicles != null)
		{
			foreach(GameEntity g in m_icicles)
			{
				if(g != null)
					g.SetInactive();
			}
		}

		if(collider != null)
		{
			collider.enabled = false;
		}
	}

	public virtual void FromProperties(GroundProjectileProperties props, Vector3 position)
	{
		// props.speed is used as the rolling duration in seconds, not as a rate.
		m_rollingDuration = props.speed;
		m_iciclesDensity = props.iciclesDensity;
		m_iciclesOffset = props.iciclesOffset;

		// Subclasses that set a base density reallocate this after setting it.
		m_icicles = new GameEntity[m_iciclesDensity + m_baseIciclesDensity];
	}

	private void OnDayEnd(BattleManager level)
	{
		SetInactive();
	}

	private void OnBattleOver(BattleManager level)
	{
		SetInactive();
	}
}
