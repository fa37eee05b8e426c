/*
 * Runs one enemy wave through ENQUEUED, SPAWNING, WAITING_FINISHED and FINISHED_SPAWNING,
 * advancing one step each time SpawnManager calls Update. While enqueued it waits for clear rows
 * and for room under the battle, per-type and wave caps. While spawning it releases each queued
 * enemy once its delay has passed, places it on a free grid cell and registers it with
 * SpawnManager. m_on_cap and m_on_spawn_occupied decide whether a blocked wave or enemy waits, is
 * skipped or, for occupied cells, moves to the nearest free one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaveManager
{
	public bool m_isExclusive 			= false;
	public bool m_isPersistent 		= false;
	public bool m_isMandatory			= false;
	public bool m_ignoreBattleCap	= false;
	public float m_wave_start_time;
	public WAVE_STATE m_state;
	public List<EnemyInstanceProperties> m_enemy_queue;
	public int m_enemy_cap;
	public int m_required_clear_rows = 0;
	public ON_WAVE_ENEMY_CAP m_on_cap;
	public string m_wave_id;
	public Dictionary<string, int> m_enemies_count;
	
	public SpawnManager m_spawn_manager;

	/// <summary>
	/// The organizer is found by name when the wave is constructed; SpawnManager's constructor
	/// creates that object.
	/// </summary>
	private Transform m_enemies_organizer = GameObject.Find("Enemies").transform;
	
	public bool 					m_ufo_enabled;
	public bool 					m_ufo_started;
	public string 				m_ufo_model;
	public List<UFOBehaviourNode> m_ufo_behaviour;
	public UFOEntity 			m_ufo;
	public bool m_isOnce = false;
	public int m_waveId = -1;

	public WaveManager(WaveProperties props, string wave_id, SpawnManager manager)
	{
		m_wave_id = wave_id;
		m_wave_start_time = Time.time;
		m_state = WAVE_STATE.ENQUEUED;

		m_isOnce = props.m_isOnce;
		m_waveId = props.m_waveId;

		FromProperties (props);
		m_spawn_manager = manager;
		
		if (props.m_ufo_enabled)
		{
			m_ufo_enabled 	= true;
			m_ufo_started 	= false;
			m_ufo_model 	= props.m_ufo_model;
			m_ufo_behaviour = props.m_ufo_behaviour;
		}
	}
	
	public void Update()
	{
		switch (m_state)
		{
		case WAVE_STATE.ENQUEUED: 
			UpdateStateEnqueued();
			break;
		case WAVE_STATE.SPAWNING:
			UpdateStateSpawning();
			break;
		case WAVE_STATE.WAITING_FINISHED: 
			UpdateStateWaitingFinish();
			break;

		default: break;
		}
	}

	public void UpdateStateEnqueued()
	{
		if (m_required_clear_rows > 0 && !NavigationGrid.AreRowsClear (m_required_clear_rows))
		{
			return;
		}

		// For example, 8 live enemies plus 5 queued against a maximum of 12 is over the cap.
		// Mandatory waves and waves that ignore the battle cap go on regardless, and other on-cap
		// values also fall through to the wave's own cap below.
		if( m_spawn_manager.m_enemies.Count + m_enemy_queue.Count > m_spawn_manager.m_enemies_count_range.max || !m_spawn_manager.IsEnemySpawnable(m_enemies_count))
		{
			if(!m_isMandatory && !m_ignoreBattleCap)
			{
				switch (m_on_cap)
				{
				case ON_WAVE_ENEMY_CAP.SKIP: 
					m_state = WAVE_STATE.WAITING_FINISHED;
					return;

				case ON_WAVE_ENEMY_CAP.WAIT: 
					return;
				}
			}
		}
		
		// Wait for arena to be less populated than the wave's max
		if (m_spawn_manager.m_enemies.Count > m_enemy_cap)
		{
			switch (m_on_cap)
			{	
			case ON_WAVE_ENEMY_CAP.SKIP: 
				m_state = WAVE_STATE.WAITING_FINISHED;
				return;
				
			case ON_WAVE_ENEMY_CAP.WAIT: 
				return;
			}
		}

		if(m_ufo_enabled)
		{
			SpawnUFO();
		}

		EventManager.RaiseOnWaveStarted(m_wave_id);
		m_wave_start_time = Time.time;
		m_state = WAVE_STATE.SPAWNING;
		
	}

	public void UpdateStateSpawning()
	{
		// The queue is walked from its end so entries can be removed in place. Several enemies can
		// spawn in one frame, but the first entry whose delay has not passed ends the frame and
		// holds back the entries before it.
		for(int i = m_enemy_queue.Count - 1; i >= 0 ; i--)
		{
			// Check if cur enemy can be spawned:
			EnemyInstanceProperties cur = m_enemy_queue[i];
			EnemyProperties enemyProperties = PropertiesManager.GetEnemyProperties(cur.m_enemyID);
			
			// Spawn position:
			Grid2 position = new Grid2(
			  UnityEngine.Random.Range(cur.m_spawn_positing_x.min, cur.m_spawn_positing_x.max),
			  UnityEngine.Random.Range(cur.m_spawn_position_y.min, cur.m_spawn_position_y.max)
			);
			
			NavigationGrid.RelativeToCenter(ref position.x, ref position.y, enemyProperties.m_size);
			
			// Check if this enemy has a spawn time:
			if (Time.time < (m_wave_start_time + cur.m_spawn_delay))
			{
				// Wait for next update to check again
				return;
			}
			else
			{
				// Check if there is room to spawn enemies in the arena without reaching maximum capacity
				if (m_spawn_manager.m_enemies.Count >= m_spawn_manager.m_enemies_count_range.max && !m_isMandatory && !m_ignoreBattleCap || !m_spawn_manager.IsEnemySpawnable(enemyProperties.m_enemy_name,1))
				{
					// Because of operator precedence, the per-type limit applies even to mandatory
					// waves and only the battle cap is waived. PARTIAL and WAIT push the start
					// time forward by the frame time, which delays every remaining entry equally.
					switch (m_on_cap)
					{	
					case ON_WAVE_ENEMY_CAP.SKIP: 
						m_state = WAVE_STATE.WAITING_FINISHED;
						return;
						
					case ON_WAVE_ENEMY_CAP.PARTIAL: 
						m_wave_start_time += UnityEngine.Time.deltaTime;
						return;
						
					case ON_WAVE_ENEMY_CAP.WAIT: 
						m_wave_start_time += UnityEngine.Time.deltaTime;
						return;
					}
				}

				// Retrieve spawn position and make sure grid spot is empty
				if (!NavigationGrid.IsGridEmpty(position, enemyProperties.m_size))
				{
					switch(cur.m_on_spawn_occupied)
					{
					case ON_INSTANCE_SPAWN_OCCUPIED.NEAREST:
						// Move spawn to nearest
						if (!NavigationGrid.GetNearestFree(ref position, enemyProperties.m_size))
						{
							// Couldn't find any free position, skip to next enemy
							m_enemy_queue.Remove(cur);
							return;
						}
						break;
						
					case ON_INSTANCE_SPAWN_OCCUPIED.SKIP:
						// Go to next enemy
						m_enemy_queue.Remove(cur);
						return;
						
					case ON_INSTANCE_SPAWN_OCCUPIED.WAIT:
						// Wait for enemy to leave spawn
						m_wave_start_time += UnityEngine.Time.deltaTime;
						return;
					}
				}
				
				// Spawn enemies
				m_enemy_queue.Remove(cur);
				// The entry has already been removed, so a pickup carrier refused here, or one
				// failing the spawn-probability roll below, is dropped for good.
				if( enemyProperties.m_has_pickup && !m_spawn_manager.m_spawn_pickups)
				{
					return;
				}
				if(UnityEngine.Random.Range (0, 1.0f) > cur.m_spawn_probability)
				{
					return;
				}
				SpawnEnemy(cur, enemyProperties.m_model, position);

				if(enemyProperties.m_has_pickup)
				{
					// This turns off pickup carriers in SpawnManager, so later ones are dropped
					// until pickups are re-enabled.
					EventManager.RaiseOnLevelManagerTogglePickups(false);
				}
			}
		}
		
		if (m_enemy_queue.Count == 0)
		{
			m_state = WAVE_STATE.WAITING_FINISHED;
		}
	}

	public void UpdateStateWaitingFinish()
	{
		// SpawnManager removes the wave once it sees this state. Once-only waves are recorded here
		// so SpawnMandatory skips them next time.
		m_state = WAVE_STATE.FINISHED_SPAWNING;
		EventManager.RaiseOnWaveEnded(m_wave_id);

		if(m_isOnce)
		{
			PlayerData.AddOnceShownWave(m_waveId);
		}
	}
	
	public void SpawnUFO()
	{
		GameEntity resource_ufo = ResourcePool.GetResource(m_ufo_model, null);
		
		m_ufo = (UFOEntity)resource_ufo;
		m_ufo.m_behaviour = m_ufo_behaviour;
		m_ufo.Initialize();

		m_ufo_started 	= true;
	}
	
	private void SpawnEnemy(EnemyInstanceProperties props, string model, Grid2 position)
	{
		GameEntity enemy_aux = ResourcePool.GetResource(model, null);
		
		EnemyEntity enemy = (EnemyEntity)enemy_aux;
		
		enemy.FromProperties(props, position);

		// The battle-wide speed bonus set by SetDifficulty is added on top of the enemy's own
		// speed.
		enemy.m_speed += m_spawn_manager.m_enemiesSpeed;
		
		m_spawn_manager.m_enemies.Add (enemy);
		
		m_spawn_manager.AddEnemyCount (enemy.m_name);

		if (GameManager.DEBUG_ENABLED)
		{
			// Enemies are parented under the organizer only when debugging is enabled.
			enemy.transform.parent = m_enemies_organizer;
		}
	}

	public void FromProperties(WaveProperties props)
	{		
		// The enemy list is copied so removing spawned entries leaves the shared properties
		// intact; m_enemies_count, by contrast, is shared by reference.
		m_enemy_queue 		= new List<EnemyInstanceProperties>(props.m_enemies);
		m_enemy_cap 		= props.m_enemy_cap;
		m_on_cap 			= props.m_on_enemy_cap;
		m_isExclusive 		= props.m_exclusive;
		m_ignoreBattleCap	= props.m_ignoreBattleCap;
		m_required_clear_rows = props.m_required_clear_rows;
		m_isPersistent 		= props.m_is_persistent;
		m_enemies_count = props.m_enemies_count;
		m_isMandatory = props.m_is_mandatory;
	}

	public void StopWave()
	{
		// Only the UFO is stopped; unspawned enemies are discarded when SpawnManager clears its
		// queue.
		if(m_ufo != null)
		{
			m_ufo.SetInactive ();
		}
	}
}
