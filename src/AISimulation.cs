/*
 * Runs battles automatically and writes per-battle statistics to a CSV file. While the simulation
 * is active, each day start looks up the player, battle, spawn and input objects, speeds up time,
 * makes the player invincible and counts one iteration for the current battle number. Update then
 * picks a living grounded enemy and sends a synthetic tap at a lead point near it whenever the
 * selected ballista can shoot. Spawn events tally enemy names, and battle-won events add gold,
 * score, kills and killstreak and rewrite the CSV with averages per iteration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AISimulation : MonoBehaviour
{    
    /// <summary>
    /// Multiplied by the target's forward vector, this puts the aim point three units opposite to
    /// the direction the enemy faces.
    /// </summary>
    private const float AIMING_LEAD_DISTANCE = -3.0f;

    // State
    private enum State
    {
        INITIAL,
        ACTIVE,
        DONE
    }
    /// <summary>
    /// Only SetState writes this; every event handler and the auto-fire in Update check for ACTIVE
    /// and do nothing otherwise.
    /// </summary>
    private State m_state;

    public bool m_automaticUpgrades = false;

    // Reference to manager classes
    private PlayerManager m_playerManager;
    private BattleManager m_levelManager;
    private WeaponBallista m_ballista;
    private SpawnManager m_spawnManager;
    private InputManager m_inputManager;

    // Parameters
    public int m_duration = 40;
    /// <summary>
    /// Copied into Time.timeScale at each active day start, so 20 runs game time twenty times
    /// faster than real time.
    /// </summary>
    public float m_timeScale = 20.0f;

    // Statistics
    public class DayStats
    {
        /// <summary>
        /// Counts day starts for this battle number; SaveStats divides every accumulated total by
        /// it to produce averages.
        /// </summary>
        public int iterations;
        public Dictionary<string, int> enemies;
        /// <summary>
        /// Keyed by group size; the sorted order makes the group columns in the CSV come out in
        /// ascending size.
        /// </summary>
        public SortedDictionary<int, int> enemiesGroups;
        public int gold;
        public int score;
        public int kills;
        public int killstreakMax;
    }
    private Vector2 m_targetScreenPosition;
    /// <summary>
    /// Keyed by PlayerData.m_currentBattle as read at day start.
    /// </summary>
    private Dictionary<int, DayStats> m_dayStats;

    // Initialization
    public void Awake()
    {
        m_dayStats = new Dictionary<int, DayStats>();

        // Only the DONE branch of SetState has side effects, so entering INITIAL here touches no
        // other object.
        SetState(State.INITIAL);
    }

    public void Start()
    {
    }

    // Registrate events
    public void OnEnable()
    {
        // Handlers stay subscribed whenever the component is enabled; each one filters on m_state
        // itself.
        EventManager.OnLevelDayStart += OnLevelDayStart;
        EventManager.OnBattleWon += OnBattleWon;
        EventManager.OnEnemySpawn += OnEnemySpawn;
    }

    // Unregistrate events
    public void OnDisable()
    {
        EventManager.OnLevelDayStart -= OnLevelDayStart;
        EventManager.OnBattleWon -= OnBattleWon;
        EventManager.OnEnemySpawn -= OnEnemySpawn;
    }

    // Mainloop
    public void Update()
    {
        switch (m_state)
        {
            case State.INITIAL:
                break;
            case State.ACTIVE:
                // FindTarget must succeed before the finger calls because it writes
                // m_targetScreenPosition; m_ballista stays null until an active day start, which
                // keeps this branch idle until then.
                if (m_ballista && m_ballista.canShoot && FindTarget() && m_inputManager)
                {
                    m_inputManager.HandleFingerDown(0, m_targetScreenPosition);
                    // A down and an up for finger 0 at the same point with zero duration emulate a
                    // single tap.
                    m_inputManager.HandleFingerUp(0, m_targetScreenPosition, 0.0f);
                }
                break;
            case State.DONE:
                break;
        }
    }

    // Simulation status
    public bool simulating
    {
        get { return m_state == State.ACTIVE; }
        // Setting true only changes state; references are found at the next day start. Setting
        // false enters DONE, which dereferences m_playerManager, so it relies on an earlier active
        // day start.
        set { SetState(value ? State.ACTIVE : State.DONE); }
    }

    // Executed when the application is about to quit
    public void OnApplicationQuit()
    {
        // SaveStats reads entries from m_dayStats, so it runs only when at least one battle was
        // recorded.
        if (m_state == State.ACTIVE && m_dayStats.Count > 0)
        {
            SaveStats();
        }
    }

    // Start the simulation
    private void OnLevelDayStart(BattleManager level)
    {
        if (m_state == State.ACTIVE)
        {
            // Find references to singletons
            m_playerManager = FindObjectOfType(typeof(PlayerManager)) as PlayerManager;
            m_levelManager = FindObjectOfType(typeof(BattleManager)) as BattleManager;
            // Only the ballista at the selected index is fired by Update.
            m_ballista = m_playerManager.m_weapon_ballista[m_playerManager.m_SelectWuJiangNum];
            BattleManager battleManager = FindObjectOfType(typeof(BattleManager)) as BattleManager;
            m_spawnManager = battleManager.m_spawner;
            m_inputManager = FindObjectOfType(typeof(InputManager)) as InputManager;

            // Simulation settings
            Time.timeScale = m_timeScale;
            Console.instance.m_god_state = true;
            m_playerManager.m_is_invincible = true;

            // Collect basic statistics
            if (!m_dayStats.ContainsKey(PlayerData.m_currentBattle))
            {
                DayStats dayStats = new DayStats();
                dayStats.enemies = new Dictionary<string, int>();
                dayStats.enemiesGroups = new SortedDictionary<int, int>();
                m_dayStats.Add(PlayerData.m_currentBattle, dayStats);
            }
            // Replaying the same battle number adds to one entry, e.g. battle 3 started twice
            // gives iterations 2.
            m_dayStats[PlayerData.m_currentBattle].iterations++;

            // Prototype: Disable tutorials
            EventManager.RaiseOnDisableTutorials();
        }
    }

    // Save basic statistics
    private void OnBattleWon(BattleManager level)
    {
        // Results are credited to the entry for m_currentBattle - 1; when no such entry exists the
        // win is not recorded or saved.
        if (m_state == State.ACTIVE && m_dayStats.ContainsKey(PlayerData.m_currentBattle - 1))
        {           
            m_dayStats[PlayerData.m_currentBattle - 1].gold += level.m_dayGoldGain;
            m_dayStats[PlayerData.m_currentBattle - 1].score += level.m_battleScore;
            m_dayStats[PlayerData.m_currentBattle - 1].kills += level.m_battleKillCount;
            m_dayStats[PlayerData.m_currentBattle - 1].killstreakMax += level.m_battleKillStreakMax;

            // Save current statistics
            SaveStats();
        }
    }

    // Collect enemy spawn data
    private void OnEnemySpawn(EnemyEntity enemy)
    {
        if (m_state == State.ACTIVE)
        {
            // Enemies
            string enemyName = enemy.name.Replace("(Clone)", string.Empty);
            // The entry is created in OnLevelDayStart; without it this indexer throws
            // KeyNotFoundException.
            DayStats dayStats = m_dayStats[PlayerData.m_currentBattle];
            if (!dayStats.enemies.ContainsKey(enemyName))
            {
                dayStats.enemies.Add(enemyName, 0);
            }
            dayStats.enemies[enemyName]++;

            // Enemy groups
            int enemyGroupSize = 1;
            if (!dayStats.enemiesGroups.ContainsKey(enemyGroupSize))
            {
                dayStats.enemiesGroups.Add(enemyGroupSize, 0);
            }
            dayStats.enemiesGroups[enemyGroupSize]++;
        }
    }

    // Choose enemy with lowest Z-Position
    private bool FindTarget()
    {
        // Reference not set yet?
        if (m_spawnManager == null || m_spawnManager.m_enemies.Count <= 0)
        {
            return false;
        }

        // Loop through enemies
        float minZ = float.PositiveInfinity;
        EnemyEntity target = null;
        foreach (EnemyEntity enemy in m_spawnManager.m_enemies)
        {
            // With "<=", the later of two enemies at equal Z wins; dead, invincible and airborne
            // enemies are skipped.
            if (enemy.transform.position.z <= minZ && enemy.m_hitpoints > 0.0f && !enemy.m_is_invincible && !enemy.m_is_airborne)
            {
                minZ = enemy.transform.position.z;
                target = enemy;
            }
        }

        // Target found?
        if (target == null)
        {
            return false;
        }

        // Target's screen position with lead distance
        Vector3 leadPosition = target.transform.position + (target.transform.forward * AIMING_LEAD_DISTANCE);
        // The result is in pixels; only x and y are kept for the input manager.
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(leadPosition);
        m_targetScreenPosition.x = screenPosition.x;
        m_targetScreenPosition.y = screenPosition.y;        

        return true;
    }

    // Save current statistics
    private void SaveStats()
    {
        // Initialize writer
        StreamWriter file = new StreamWriter(Application.persistentDataPath + "/Simulation.csv", false);

        // Determine iteration with max number of enemy groups
        int enemyIteration = 0;
        // Picks the battle with the most distinct group sizes so the header has enough columns;
        // starting at -1 selects the first entry even when it has no groups, and ties keep the
        // earlier one.
        int maxEnemyGroups = -1;
        foreach (int iteration in m_dayStats.Keys)
        {
            DayStats stat = m_dayStats[iteration];
            if (stat.enemiesGroups.Count > maxEnemyGroups)
            {
                enemyIteration = iteration;
                maxEnemyGroups = stat.enemiesGroups.Count;
            }
        }

        // Generate header (append each enemy group)        
        string headerEnemyGroups = "Gold:";
        int[] keys = new int[m_dayStats[enemyIteration].enemiesGroups.Count];
        m_dayStats[enemyIteration].enemiesGroups.Keys.CopyTo(keys, 0);
        for (int i = 0; i < m_dayStats[enemyIteration].enemiesGroups.Count; i++)
        {
            // Keys {1, 2} produce "Gold:1,Gold: 2".
            headerEnemyGroups += (headerEnemyGroups != "Gold:") ? ",Gold: " : string.Empty;
            headerEnemyGroups += keys[i];
        }
        file.WriteLine("Day #,Iterations,Gold (avg),Score (avg),Kills (avg),Max. Killstreak (avg),Enemies," + headerEnemyGroups);

        // Generate statistic lines
        foreach (int iteration in m_dayStats.Keys)
        {
            DayStats stat = m_dayStats[iteration];            
            if (stat.iterations > 0)
            {
                // Enemies
                string enemies = string.Empty;
                foreach (string enemy in stat.enemies.Keys)
                {
                    // Average spawns per iteration, e.g. 7 spawns over 2 iterations prints
                    // "(3.5)".
                    enemies += string.Format("{0} ({1:0.0}) | ", enemy, (float)stat.enemies[enemy] / stat.iterations);
                }

                // Dynamically format enemy groups
                string[] enemyGroups = new string[stat.enemiesGroups.Count];
                string formatString = "{0},{1},{2},{3},{4},{5},{6}";
                int index = 0;
                foreach (KeyValuePair<int, int> pair in stat.enemiesGroups)
                {
                    enemyGroups[index] = Mathf.RoundToInt((float)pair.Value / stat.iterations).ToString();
                    // Group placeholders start at {7} after the seven fixed columns; two group
                    // sizes append ",{7},{8}".
                    formatString += ",{" + (index + 7).ToString() + "}";
                    index++;
                }

                // Format and write string
                string[] output = new string[7 + enemyGroups.Length];
                output[0] = iteration.ToString();
                output[1] = stat.iterations.ToString();
                // Both operands are int, so the division truncates before RoundToInt, e.g. 7 gold
                // over 2 iterations gives 3.
                output[2] = Mathf.RoundToInt(stat.gold / stat.iterations).ToString();
                output[3] = Mathf.RoundToInt(stat.score / stat.iterations).ToString();
                output[4] = Mathf.RoundToInt(stat.kills / stat.iterations).ToString();
                output[5] = Mathf.RoundToInt(stat.killstreakMax / stat.iterations).ToString();
                output[6] = enemies.ToString();
                for (int i = 7; i < output.Length; i++)
                {
                    output[i] = enemyGroups[i - 7];
                }
                file.WriteLine(formatString, output);
            }
            else
            {
                // Simulation didn't start yet
                file.WriteLine("{0},{1},{2},{3},{4},{5},{6},{7}", iteration, stat.iterations, 0, 0, 0, 0, string.Empty, string.Empty);
            }           
        }

        // Close file
        file.Close();
    }

    // Change's state of simulation
    private void SetState(State state)
    {
        // Store new state
        m_state = state;

        switch (m_state)
        {
            case State.INITIAL:
                break;
            case State.ACTIVE:
                break;
            case State.DONE:

                // Restore normal time scale and invincibility
                Time.timeScale = 1.0f;
                m_playerManager.m_is_invincible = false;

                // Set health of all units to zero
                for (int i = 0; i < m_playerManager.m_weapon_ballista.Length; i++)
                {
                    m_playerManager.m_weapon_ballista[i].m_WuJiang.m_Hp = 0;
                }
                break;
        }
    }

    // Getters
    public int duration { get { return m_duration; } }
}
