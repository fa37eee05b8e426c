/*
 * Decides which enemy waves enter the battle and tracks the live enemies they produce. FromXML
 * builds per-difficulty buckets of random and mandatory waves, plus per-type enemy limits.
 * SetDifficulty and RaiseDifficulty enqueue the mandatory waves, and Update runs the queued
 * WaveManagers and tops the field up with weighted-random waves while spawning is enabled. An
 * exclusive wave that finishes freezes the queue until every live enemy is gone.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class SpawnManager
{
	public int m_difficulty = 0;

	public float m_wave_spawnrate;
	public float m_wave_spawnrate_factor;
	public float m_wave_spawnrate_minimum;

	/// <summary>
	/// WaveManager.SpawnEnemy adds live enemies here and the die, exit and reach-wall handlers
	/// remove them; the list's Count drives the caps and the automatic top-up.
	/// </summary>
	public List<EnemyEntity> m_enemies;
	public RangeFloat m_enemies_count_range;
	public float m_enemies_count_factor;

	public float m_enemiesSpeed = 0.0f;

	private float m_wave_last_spawn_timestamp = 0.0f;

	/// <summary>
	/// These hold per-type live counts and limits, keyed by enemy name and filled by FromXML; a
	/// name with no limit entry is still counted but never capped.
	/// </summary>
	public Dictionary<string, int> m_current_enemies_count;
	public Dictionary<string, int> m_max_enemies_count;

	public List<WaveManager> m_enqueued_waves;
	private bool m_spawn_enabled;
	/// <summary>
	/// This is set when an exclusive wave finishes. While it is set, Update neither advances queued
	/// waves nor starts new ones, and it clears only when m_enemies is empty.
	/// </summary>
	public bool m_exclusive_lock;

	public Dictionary<int, List<string>> m_bucket_waves = new Dictionary<int, List<string>> ();
	public Dictionary<int, float> m_bucket_wave_probability = new Dictionary<int, float>();
	public Dictionary<int, List<string>> m_bucket_waves_mandatory = new Dictionary<int, List<string>>();

	public bool m_spawn_pickups = true;

	public SpawnManager()
	{
		m_enemies				= new List<EnemyEntity>();

		m_enqueued_waves		= new List<WaveManager>();
		m_spawn_enabled 		= false;
		m_exclusive_lock		= false;

		m_wave_last_spawn_timestamp = Time.time;

		EventManager.OnEnemyDie += HandleEnemyDie;
		EventManager.OnEnemyExit += HandleEnemyExit;
		EventManager.OnEnemyReachWall += HandleEnemyReachWall;
		EventManager.OnLevelManagerTogglePickups += HandleSpawnPickups;
		EventManager.OnBattleOver += OnBattleOver;

		// WaveManager looks this object up by name in its field initializer, so it must exist
		// before the first wave is constructed.
		new GameObject("Enemies");
		EventManager.OnDebugToggleSpawn += HandleDebugToggleSpawn;
		EventManager.OnDebugSpawnWave += HandleDebugSpawnWave;
	}

	void HandleEventManagerOnEnemyExit (EnemyEntity e)
	{
	}

	public void EnableSpawning()
	{
		m_wave_last_spawn_timestamp = Time.time;
		m_spawn_enabled = true;
	}

	public void DisableSpawning()
	{
		m_spawn_enabled = false;

		foreach (WaveManager wave in m_enqueued_waves)
		{
			// StopWave only deactivates a wave's UFO; its unspawned enemies are discarded along
			// with the queue.
			wave.StopWave();
		}

		m_enqueued_waves.Clear();
	}

	public void SpawnWave(int difficulty)
	{
		// A null id, returned when no bucket exists at or below the difficulty, enqueues nothing.
		string wave_id = SelectWaveForDifficulty (difficulty);

		if (GameManager.DEBUG_ENABLED)
		{
			EventManager.RaiseOnDebugSpawnerLog ("(" + difficulty + "): " + wave_id);
		}

		if (wave_id != null)
		{
			WaveProperties wave_properties = PropertiesManager.GetWaveProperties (wave_id);
			WaveManager wave_manager = new WaveManager (
				wave_properties,
				wave_id,
				this
			);
					
			m_enqueued_waves.Add (wave_manager);
			m_wave_last_spawn_timestamp = Time.time;
		}
	}

	public void SpawnMandatory(int difficulty)
	{
		List<string> mandatory;
		if (m_bucket_waves_mandatory.TryGetValue (difficulty, out mandatory))
		{
			foreach (string wave_id in mandatory)
			{
				if (GameManager.DEBUG_ENABLED)
				{
					EventManager.RaiseOnDebugSpawnerLog ("M(" + difficulty + "): " + wave_id);
				}

				WaveManager wave_manager = new WaveManager (
					                           PropertiesManager.GetWaveProperties (wave_id),
					                           wave_id,
					                           this
				                           );

				// Once-only waves already recorded in PlayerData are left out (WaveManager records
				// them when they finish); every other mandatory wave is enqueued.
				bool should_enqueue = !(PropertiesManager.GetWaveProperties (wave_id).m_isOnce && PlayerData.AlreadySpawned (PropertiesManager.GetWaveProperties (wave_id).m_waveId));

				if (should_enqueue)
				{
					m_enqueued_waves.Add (wave_manager);
					m_wave_last_spawn_timestamp = Time.time;
				}
			}
		}
	}

	public void DelayBeforeFinalWave()
	{
		m_spawn_enabled = false;
	}

	public void SpawnFinalWave(string id)
	{
		// The queue is dropped without calling StopWave. The battle cap is raised to 100 and
		// automatic top-up stays off, so only this wave proceeds.
		m_enqueued_waves.Clear();

		WaveManager wave_manager = new WaveManager
		(
			PropertiesManager.GetWaveProperties(id),
			id,
			this
		);

		m_enemies_count_range.max = 100;
		m_enqueued_waves.Add (wave_manager);
		m_wave_last_spawn_timestamp = Time.time;
		m_spawn_enabled = false;
	}

	public void Update()
	{
		if (GameManager.DEBUG_ENABLED)
		{
			EventManager.RaiseOnDebugSpawnerStateLogClear();
		}

		// The walk goes from the newest wave back, advancing each one, and stops after the first
		// non-persistent wave. For example, with [A, B, C] all non-persistent only C advances;
		// with B and C persistent, C, B and A all advance.
		for (int waveIndex = m_enqueued_waves.Count-1; waveIndex>=0; waveIndex--)
		{
			if (GameManager.DEBUG_ENABLED)
			{
				EventManager.RaiseOnDebugSpawnerStateLog(m_enqueued_waves[waveIndex].m_wave_id + " ( " + m_enqueued_waves[waveIndex].m_enemy_queue.Count + " ) :: " + m_enqueued_waves[waveIndex].m_state);
				
				string construction = string.Empty;
				
				if (m_enqueued_waves[waveIndex].m_isExclusive)
				{
					construction += "EXCLUSIVE, ";
				}
				
				if (m_enqueued_waves[waveIndex].m_isPersistent)
				{
					construction += "PERSISTENT, ";
				}
				
				construction += "CAP:" + m_enqueued_waves[waveIndex].m_enemy_cap + ", ONCAP:" + m_enqueued_waves[waveIndex].m_on_cap + ", ";
				construction += "ROWS-CLEAR:" + m_enqueued_waves[waveIndex].m_required_clear_rows;
				
				EventManager.RaiseOnDebugSpawnerStateLog(construction);
			}
			
			if(!m_exclusive_lock)
			{
				// This flag is read before Update because a finished wave is removed at this
				// index.
				bool persistent = m_enqueued_waves[waveIndex].m_isPersistent;

				m_enqueued_waves[waveIndex].Update();

				if (m_enqueued_waves[waveIndex].m_state == WAVE_STATE.FINISHED_SPAWNING)
				{
					if (m_enqueued_waves[waveIndex].m_isExclusive)
					{
						m_exclusive_lock = true;
					}

					m_enqueued_waves.RemoveAt(waveIndex);
				}

				if (!persistent)
				{
					break;
				}
				
			}
		}

		if (m_spawn_enabled && !m_exclusive_lock)
		{
			// Top-up only happens when nothing is queued or the newest wave is persistent, so a
			// pending ordinary wave never gets buried under a new one.
			if (m_enqueued_waves.Count == 0 || m_enqueued_waves[m_enqueued_waves.Count - 1].m_isPersistent)
			{
				// While the field is below the minimum, a new wave follows the previous one after
				// m_wave_spawnrate seconds; with a rate of 4 and the last spawn at 10 s, the next
				// comes after 14 s.
				if (m_enemies.Count < m_enemies_count_range.min && Time.time > m_wave_last_spawn_timestamp + m_wave_spawnrate)
				{
					SpawnWave (m_difficulty);
					m_wave_last_spawn_timestamp = Time.time;
				}

				// With an empty queue the timer is ignored, so a thin field with nothing pending
				// is refilled at once.
				if (m_enemies.Count < (int)m_enemies_count_range.min && m_enqueued_waves.Count == 0)
				{
					SpawnWave (m_difficulty);
					m_wave_last_spawn_timestamp = Time.time;
				}
			}
			
		}

		if (m_enemies.Count == 0)
		{
			m_exclusive_lock = false;
		}
	}

	/// <summary>
	/// All three removal events undo what SpawnEnemy registered: the list entry and the per-name
	/// count.
	/// </summary>
	private void HandleEnemyDie(EnemyEntity e)
	{
		m_enemies.Remove (e);
		RemoveEnemyCount (e.m_name);
	}
	
	private void HandleEnemyExit(EnemyEntity e)
	{
		m_enemies.Remove (e);
		RemoveEnemyCount (e.m_name);
	}

	private void HandleEnemyReachWall(EnemyEntity e)
	{
		m_enemies.Remove (e);
		RemoveEnemyCount (e.m_name);
	}

	private void OnBattleOver(BattleManager b)
	{
		m_spawn_pickups = true;
	}

	/// <summary>
	/// WaveManager raises false after spawning a pickup carrier, so no further pickup carriers
	/// spawn until this is toggled back or the battle ends.
	/// </summary>
	private void HandleSpawnPickups(bool spawn)
	{
		m_spawn_pickups = spawn;
	}

	/// <summary>
	/// Tries the requested difficulty and then each lower one down to 0 until a bucket total
	/// exists. A luck roll under the luck modifier returns the first luck-affected wave in the
	/// bucket. Otherwise a roll in [0, total) is reduced by each wave's probability in list order
	/// until it reaches 0 or below: weights 2, 3, 5 and a roll of 4.2 give 2.2 and then -0.8,
	/// picking the second wave.
	/// </summary>
	private string SelectWaveForDifficulty (int difficulty)
	{
		bool difficultyFound = false;
		float totalProbability = 0;
		
		while (!difficultyFound && difficulty >= 0)
		{
			try
			{
				totalProbability = m_bucket_wave_probability[difficulty];
				difficultyFound = true;
			}
			catch (KeyNotFoundException)
			{
				if (GameManager.DEBUG_ENABLED)
				{
					EventManager.RaiseOnDebugLog("WARNING: No waves foud for difficulty " + difficulty + ", falling back");
				}
				difficulty--;
			}
		}

		if (difficultyFound)
		{
			float randomValue = UnityEngine.Random.Range(0, totalProbability);
			float luckResult = UnityEngine.Random.Range(0f, 100f);

			if(luckResult < PropertiesManager.m_permanent.GetProperty("luck").GetModifier(PlayerData.m_luckLevel))
			{

				foreach (string wave_id in m_bucket_waves[difficulty])
				{
					if(PropertiesManager.GetWaveProperties(wave_id).m_affectedByLuck)
					{
						return wave_id;
					}
				}
			}

			foreach (string wave_id in m_bucket_waves[difficulty])
			{
				randomValue -= PropertiesManager.GetWaveProperties (wave_id).m_probability;

				if (randomValue <= 0)
				{
					if (GameManager.DEBUG_ENABLED)
					{
						EventManager.RaiseOnDebugLog("Selected `" + wave_id + "` out of total probability: " + totalProbability + ", for difficulty: " + difficulty);
					}

					return wave_id;
				}
			}
		}

		if (GameManager.DEBUG_ENABLED)
		{
			EventManager.RaiseOnDebugLog ("ASSERTION: No waves found down to difficulty 0!");
		}

		return null;
	}

	/// <summary>
	/// This must run before spawning: it creates the limit dictionaries that AddEnemyCount and
	/// IsEnemySpawnable read, and it fills the difficulty buckets. It always returns true.
	/// </summary>
	public bool FromXML (XElement xml)
	{	//limits/enemies/enemy
		m_current_enemies_count = new Dictionary<string, int>();
		m_max_enemies_count = new Dictionary<string, int>();

		var data = XMLHelper.GetElements ("limits/enemies/enemy", xml);

		if( data != null )
		{
			foreach (XElement tmp in data)
			{
				int result;
				
				// Entries lacking a name, a limit or an integer limit are ignored; a repeated name
				// throws from Dictionary.Add.
				if(tmp != null && tmp.Attribute("name") != null &&  tmp.Attribute("limit") != null &&  Int32.TryParse(tmp.Attribute("limit").Value, out result))
				{
					m_max_enemies_count.Add(tmp.Attribute("name").Value, result);
					m_current_enemies_count.Add(tmp.Attribute("name").Value, 0);
				}
			}
		}


		XDocument doc = XMLHelper.LoadResource ("GroupA/Battles/Waves");
		
		XElement tree = XMLHelper.GetElement ("waves", doc);
		var waveList  = XMLHelper.GetElements ("wave", tree);

		foreach (XElement waveElement in waveList)
		{
			string waveID = XMLHelper.GetAttributeString (waveElement, "name", string.Empty);
			
			PropertiesManager.LoadWaveProperties (waveID);

			WaveProperties props = PropertiesManager.GetWaveProperties (waveID);
			
			// Each difficulty range is inclusive, so a wave listed for 2 to 4 goes into buckets 2,
			// 3 and 4.
			foreach (RangeInt rangeDifficulty in props.m_difficulty)
			{
				for (int difficultyIndex = rangeDifficulty.min; difficultyIndex <= rangeDifficulty.max; difficultyIndex++)
				{
					List<string> bucket;
					
					if(props.m_is_mandatory)
					{
						if (!m_bucket_waves_mandatory.TryGetValue (difficultyIndex, out bucket))
						{
							m_bucket_waves_mandatory[difficultyIndex] = new List<string>();
						}

						m_bucket_waves_mandatory[difficultyIndex].Add(waveID);
					}
					else
					{
						if (!m_bucket_waves.TryGetValue (difficultyIndex, out bucket))
						{
							m_bucket_waves [difficultyIndex] = new List<string> ();
							m_bucket_wave_probability [difficultyIndex] = 0;
						}
						
						m_bucket_waves [difficultyIndex].Add (waveID);
					}
				}
			}
		}

		foreach (KeyValuePair<int, List<string>> bucket in m_bucket_waves)
		{
			float totalProbability = 0;

			foreach (string wave_id in bucket.Value)
			{
				totalProbability += PropertiesManager.GetWaveProperties (wave_id).m_probability;
			}

			m_bucket_wave_probability [bucket.Key] = totalProbability;
		}
		
		return true;
	}

	public void AddEnemyCount(string name)
	{
		if (m_current_enemies_count.ContainsKey (name))
		{
			m_current_enemies_count [name] ++;
		} 
		else
		{
			m_current_enemies_count[name] = 1;
		}
	}

	public void RemoveEnemyCount(string name)
	{
		if (m_current_enemies_count.ContainsKey (name))
		{
			if(m_current_enemies_count[name] > 0)
			{
				m_current_enemies_count [name] --;
			}
			else if(GameManager.DEBUG_ENABLED)
			{
				EventManager.RaiseOnDebugLog ("Trying to remove enemy of type " + name + " when its count is already <= 0");
			}
		} 
		else if(GameManager.DEBUG_ENABLED)
		{
			EventManager.RaiseOnDebugLog ("Trying to remove enemy of type " + name + " but it doesn't exists in enemies count dictionary");
		}
	}

	public bool IsEnemySpawnable(string name, int count)
	{
		// Spawning is blocked only when both a count and a limit exist and adding count would
		// exceed the limit: with a limit of 3 and 2 alive, it refuses 2 more but allows 1.
		if (m_current_enemies_count.ContainsKey (name) && m_max_enemies_count.ContainsKey (name) && (m_current_enemies_count [name] + count) > m_max_enemies_count [name])
		{
			return false;
		}
		return true;
	}

	public bool IsEnemySpawnable(Dictionary<string, int> enemies)
	{
		foreach (KeyValuePair<string,int> kvp in enemies)
		{
			if(!IsEnemySpawnable(kvp.Key,kvp.Value))
			{
				return false;
			}
		}
		return true;
	}

	private void HandleDebugToggleSpawn(bool state)
	{
		m_spawn_enabled = state;
	}

	private void HandleDebugSpawnWave(string wave)
	{
		SpawnWaveByID (wave);
	}

	public void SpawnWaveByID(string id)
	{
		Debug.Log ("id is :    " + id);
		WaveManager wave_manager = new WaveManager
		(
			PropertiesManager.GetWaveProperties(id),
			id,
			this
		);

		// The queue is replaced outright, without calling StopWave on the dropped waves and
		// without touching the spawn timestamp.
		m_enqueued_waves.Clear ();
		m_enqueued_waves.Add (wave_manager);
	}

	public void DebugSetDifficulty(int difficulty)
	{
		// The change is relative to the old difficulty: going from 2 to 4 with a factor of 0.5
		// cuts a rate of 10 to 9, and the result is floored at m_wave_spawnrate_minimum.
		int deltaDifficulty = difficulty - m_difficulty;
		m_difficulty = difficulty;

		m_wave_spawnrate -= m_wave_spawnrate_factor * deltaDifficulty;

		if (m_wave_spawnrate < m_wave_spawnrate_minimum)
		{
			m_wave_spawnrate = m_wave_spawnrate_minimum;
		}
		
		m_enemies_count_range.min += m_enemies_count_factor * deltaDifficulty;

		// The minimum is kept below the maximum, so with a max of 8 a computed minimum of 9
		// becomes 7.
		if (m_enemies_count_range.min >= m_enemies_count_range.max)
		{
			m_enemies_count_range.min = m_enemies_count_range.max - 1;
		}
	}

	public void SetDifficulty(int difficulty, float spawnRate, int minCapacity, int maxCapacity, float speed)
	{
		m_difficulty = 		difficulty;
		
		m_wave_spawnrate		= 	spawnRate;
		m_enemies_count_range.min	= 	minCapacity;
		m_enemies_count_range.max 	= 	maxCapacity;
		m_enemiesSpeed	= 	speed;
		
		SpawnMandatory (m_difficulty);
	}

	public void RaiseDifficulty(int difficulty)
	{
		m_difficulty = difficulty;
		// Unlike SetDifficulty, this leaves the spawn rate, capacities and speed unchanged.
		SpawnMandatory (m_difficulty);
	}
}
