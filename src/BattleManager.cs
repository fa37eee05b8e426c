/*
 * Runs one battle as a time-driven state machine on a Unity component: StartGame picks a game mode
 * and enters IDLE_BEFORE_START, Update advances the current state every frame, and SetState
 * performs each state's entry work. During the ACTIVE phase, difficulty, enemy count range, spawn
 * rate and enemy speed each step toward per-battle limits read from XML on their own timers and
 * are written into the SpawnManager. When the final-wave time has passed and the field is clear,
 * the final wave spawns. Clearing it leads through a short pause to WonBattle, which records
 * progress in PlayerData and tears the battle down. Kill streaks, gold and the lowest health
 * percentage are tracked from EventManager callbacks subscribed in OnEnable, and m_battles is
 * filled only by LoadBattles from Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using System;

public class BattleManager : MonoBehaviour
{
    public const float GOLD_KILLSTREAK = 0.8f;
    /// <summary>
    /// Seconds spent in FINAL_WAVE_DELAY, measured from m_stateTimer, before Update switches to
    /// FINAL_WAVE.
    /// </summary>
    private const float FINAL_WAVE_DELAY_DURATION = 2f;
    public const string SOUND_ID_DAY_START = "DAY_START";
    public const string SOUND_ID_DAY_END = "DAY_END";
    public const string SOUND_ID_GAME_OVER = "GAME_OVER";
    public const string SOUND_ID_FINAL_WAVE = "FINAL_WAVE";

    public ScreenGame m_screen;
    public SpawnManager m_spawner;
    public PlayerManager m_player;
    public BattleState m_state = BattleState.IDLE;
    /// <summary>
    /// Holds the state that was running when OnPlayerDied switched to REVIVE.
    /// </summary>
    public BattleState m_LastState = BattleState.IDLE;
    public bool m_tutorial;

    /// <summary>
    /// Used directly as the index into m_battles and, minus one, into PlayerData.m_battlesHistory;
    /// StartGame treats 101 and 102 as the two gold modes.
    /// </summary>
    public int m_currentBattle = 1;

    public int m_difficulty;
    /// <summary>
    /// Seconds between single difficulty steps, set on entering ACTIVE so the climb from
    /// MinDifficulty to MaxDifficulty spans GameSettings.m_finalWaveTime.
    /// </summary>
    public float m_difficultyRiseTime;
    public float m_difficultyLastRiseTimeStamp;

    public float m_enemiesCurrentSpeed;
    public float m_enemiesCurrentSpeedRiseTime;
    public float m_enemiesCurrentSpeedLastRiseTimeStamp;

    /// <summary>
    /// The three base values below are copied from GameSettings by ApplyGameSettings and used to
    /// restart and grow each streak.
    /// </summary>
    public float m_killstreakBaseTime;
    public float m_killstreakBaseGain;
    public float m_killstreakDimnish;

    public int m_killstreakMax = 0;
    /// <summary>
    /// Kills in the current streak; once Time.time passes m_killstreakTimeStamp + m_killstreakTime,
    /// Update cashes the streak in through AccumulateKillStreak.
    /// </summary>
    public int m_killstreak = 0;
    public float m_killstreakGain = 1;
    public float m_killstreakTime;
    public float m_killstreakTimeStamp;

    /// <summary>
    /// Streaks at or above this length earn gold in AccumulateKillStreak.
    /// </summary>
    public int m_showKillStreakMin = 5;

    public int m_battleKillStreakMax = 0;

    public int m_score;
    public int m_killCount;

    public int m_battleScore;
    public int m_battleKillCount;


    public int m_dayGoldGain;

    public int m_totalGoldGain;

    public int m_dayDamageTaken;

    public int m_ManaReleaseTime;

    /// <summary>
    /// Lowest health percentage (0 to 100) of the selected unit seen this battle; reset to 100
    /// before each start and lowered by OnPlayerTakeDamage.
    /// </summary>
    public int m_ZuiDiXueLiang;
    public GameMode m_GameMode;

    /// <summary>
    /// Time.time at which the current state was entered; SetState sets it, and the idle and delay
    /// states time themselves from it.
    /// </summary>
    private float m_stateTimer;
    /// <summary>
    /// Accumulates frame time in the running battle states; reset on entering ACTIVE and compared
    /// with GameSettings.m_finalWaveTime to end the day phase.
    /// </summary>
    public float m_totalBattleTimer;

    public GameObject[] m_arenaModels;
    private int m_currentArena = 0;
    private bool m_draw_grid = false;

    //Settings
    private InputManager m_input;
    /// <summary>
    /// Pause lengths, in seconds, of the end-of-battle and pre-start idle states.
    /// </summary>
    private readonly float m_endIdleTime = 2.0f;
    private readonly float m_startIdleTime = 2.0f;

    /// <summary>
    /// One entry per battle element in the loaded XML, in file order.
    /// </summary>
    private List<BattleProperties> m_battles;

    //wave properties
    private int m_minCapacity;
    public float m_minCapacityRiseTime;
    public float m_minCapacityLastRiseTimeStamp;
    private int m_maxCapacity;
    public float m_maxCapacityRiseTime;
    public float m_maxCapacityLastRiseTimeStamp;
    private float m_spawnRate;
    public float m_spawnRateRiseTime;
    public float m_spawnRateLastRiseTimeStamp;

    //Battle end
    public bool m_isLost;
    public int m_battleXp;


    /// <summary>
    /// Set when a win advanced PlayerData.m_currentBattle; cleared by StartGame.
    /// </summary>
    public bool m_battleIncremented;

    /// <summary>
    /// Found lazily, and only when debugging is enabled, to decide whether an AI simulation run has
    /// gone past its duration.
    /// </summary>
    private AISimulation m_sim;

    /// <summary>
    /// Order matters here: killstreak settings are copied before any streak is reset, and battles
    /// are loaded before ChangeArena picks a model for m_currentBattle.
    /// </summary>
    void Start()
    {
        if ( m_screen == null )
        {
            m_screen = (ScreenGame)MenuManager.instance.GetScreen( "ScreenGame" );
        }
        ApplyGameSettings();

        if ( Console.instance.ZooLevel )
        {
        }
        else
        {
            // Loads GroupA/Battles/Battles1, which also builds the spawner, navigation grid,
            // player and input.
            LoadBattles("Battles1");
        }

        m_player.m_input_active = false;
        ChangeArena();
    }

    void Update()
    {
        // IDLE returns at once, so neither the killstreak timer nor the spawner is ticked while no
        // battle runs.
        switch ( m_state )
        {
            case BattleState.IDLE:
                return;
            case BattleState.ACTIVE:
                m_totalBattleTimer += Time.deltaTime;
                UpdateStateDay();
                break;
            case BattleState.WAITING_FINAL_WAVE:
                m_totalBattleTimer += Time.deltaTime;
                UpdateStateWaitingFinalWave();
                break;
            case BattleState.FINAL_WAVE_DELAY:
                m_totalBattleTimer += Time.deltaTime;
                // Example: entering FINAL_WAVE_DELAY at Time.time 50 switches to FINAL_WAVE on the
                // first frame at or after 52.
                if ( Time.time >= m_stateTimer + FINAL_WAVE_DELAY_DURATION )
                {
                    SetState( BattleState.FINAL_WAVE );
                }
                break;
            case BattleState.FINAL_WAVE:
                m_totalBattleTimer += Time.deltaTime;
                UpdateStateFinalWave();
                break;
            case BattleState.IDLE_BEFORE_START:
                // After m_startIdleTime, NORMAL goes to ACTIVE and either gold mode to
                // GOLDMODE_ACTIVE; GOLDMODE_ACTIVE has no case in this switch, so only the
                // killstreak and spawner updates below run in it.
                if ( Time.time >= m_stateTimer + m_startIdleTime )
                {
                    if ( m_GameMode == GameMode.NORMAL )
                    {
                        SetState( BattleState.ACTIVE );
                    }
                    else if ( m_GameMode == GameMode.GOLDMODE_A || m_GameMode == GameMode.GOLDMODE_B )
                    {
                        SetState( BattleState.GOLDMODE_ACTIVE );
                    }
                }
                break;
            // No state progress here, but the killstreak check and spawner update below still run.
            case BattleState.REVIVE:
                break;
            // WonBattle ends in SetState(IDLE), so this block runs once per win. IncrementBattles
            // must run before m_currentBattle++ because it uses the battle just played; for
            // example, winning battle 3 marks history entry 2 and leaves m_currentBattle at 4.
            case BattleState.IDLE_BEFORE_END_WIN:
                if ( Time.time - m_stateTimer > m_endIdleTime )
                {
                    m_isLost = false;

                    IncrementBattles();
                    WonBattle();
                    EventManager.RaiseOnBattleWon( this );
                    if ( GameManager.DEBUG_ENABLED )
                    {
                        if ( m_sim == null )
                            m_sim = (AISimulation)UnityEngine.Object.FindObjectOfType( typeof( AISimulation ) );
                        // When a debug simulation has passed its battle count, player data is
                        // reset and the battle set to 1, which the increment below turns into 2.
                        if ( m_sim.duration < PlayerData.m_currentBattle && m_sim.simulating)
                        {
                            PlayerData.CreateDefault();
                            m_currentBattle = 1;
                        }
                    }
                    m_currentBattle++;
                }
                break;
            // Unlike the win pause, this returns while waiting, so streaks and spawning are frozen
            // during the game-over pause.
            case BattleState.IDLE_BEFORE_END_LOSE:
                if ( Time.time - m_stateTimer > m_endIdleTime )
                {
                    LostBattle();
                }
                else
                {
                    return;
                }
                break;
        }

        // This also fires every frame after the window lapses with no new kill, so
        // AccumulateKillStreak then raises the killstreak event with a zero streak and zero gold.
        if ( Time.time > m_killstreakTimeStamp + m_killstreakTime )
        {
            AccumulateKillStreak();
        }

        // m_spawner is created with new in LoadBattles and is advanced from here each frame.
        m_spawner.Update();

        if ( m_draw_grid && GameManager.DEBUG_ENABLED )
        {
            NavigationGrid.DebugDrawGridState();
        }
    }

    /// <summary>
    /// Each handler added here is removed in OnDisable; a new subscription needs a matching removal
    /// there, or later events would still reach this component.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OnPlayerDied += OnPlayerDied;
        EventManager.OnEnemyDie += OnEnemyDie;
        EventManager.OnPlayerTookDamage += OnPlayerTakeDamage;
        EventManager.OnEnemyTookDamage += OnEnemyTookDamage;
        EventManager.OnAddGold += OnAddGold;
        EventManager.OnDebugToggleGrid += HandleDebugToggleGrid;
        EventManager.OnDebugForceEndDay += OnDebugForceEndDay;
        EventManager.OnTutorialMessageShown += OnTutorialMessageShown;
        EventManager.OnTutorialMessageHidden += OnTutorialMessageHidden;
        EventManager.OnUIMenuShown += OnUIMenuShown;
        EventManager.OnEnemyPickup += OnEnemyPickup;
        EventManager.OnManaRelease += ManaReleaseCount;


    }

    private void OnDisable()
    {
        EventManager.OnPlayerDied -= OnPlayerDied;
        EventManager.OnEnemyDie -= OnEnemyDie;
        EventManager.OnPlayerTookDamage -= OnPlayerTakeDamage;
        EventManager.OnEnemyTookDamage -= OnEnemyTookDamage;
        EventManager.OnAddGold -= OnAddGold;
        EventManager.OnDebugToggleGrid -= HandleDebugToggleGrid;
        EventManager.OnDebugForceEndDay -= OnDebugForceEndDay;
        EventManager.OnTutorialMessageShown -= OnTutorialMessageShown;
        EventManager.OnTutorialMessageHidden -= OnTutorialMessageHidden;
        EventManager.OnUIMenuShown -= OnUIMenuShown;
        EventManager.OnEnemyPickup -= OnEnemyPickup;
        EventManager.OnManaRelease -= ManaReleaseCount;


    }

    /// <summary>
    /// The game mode must be set before SetState, because entering IDLE_BEFORE_START reads it to
    /// decide whether the selected unit can recover.
    /// </summary>
    public void StartGame( int battle )
    {
        if ( battle == 101 )
        {
            m_GameMode = GameMode.GOLDMODE_A;
        }
        else if ( battle == 102 )
        {
            m_GameMode = GameMode.GOLDMODE_B;
        }
        else
        {
            m_GameMode = GameMode.NORMAL;
        }

        m_currentBattle = battle;
        m_battleIncremented = false;
        SetState( BattleState.IDLE_BEFORE_START );
        EventManager.RaiseOnBattleStarted( this );
    }

    /// <summary>
    /// The setter bypasses SetState, so no entry actions run and m_stateTimer is not updated.
    /// </summary>
    public BattleState State
    {
        get{ return m_state; }
        set{ m_state = value; }
    }

    /// <summary>
    /// Records the entry time and then runs the entry actions for the new state only; staying in a
    /// state never calls this again.
    /// </summary>
    public void SetState( BattleState state )
    {
        m_state = state;
        m_stateTimer = Time.time;

        switch ( m_state )
        {
            case BattleState.IDLE:
                break;
            case BattleState.ACTIVE:
                // Example: with m_finalWaveTime 120, MinDifficulty 1 and MaxDifficulty 5,
                // difficulty rises one step every 30 seconds.
                m_difficultyRiseTime = GameSettings.m_finalWaveTime / ( m_battles[m_currentBattle].MaxDifficulty - m_battles[m_currentBattle].MinDifficulty );
                m_difficulty = m_battles[m_currentBattle].MinDifficulty;

                m_enemiesCurrentSpeed = m_battles[m_currentBattle].MinSpeed;
                // The extra division by 10 matches UpdateSpeed's 0.1 steps: MinSpeed 1, MaxSpeed 2
                // over 120 seconds gives one 0.1 step every 12 seconds.
                m_enemiesCurrentSpeedRiseTime = GameSettings.m_finalWaveTime / ( m_battles[m_currentBattle].MaxSpeed - m_battles[m_currentBattle].MinSpeed ) / 10f;

                m_minCapacity = m_battles[m_currentBattle].StartMinCapacity;
                m_minCapacityRiseTime = GameSettings.m_finalWaveTime / ( m_battles[m_currentBattle].EndMinCapacity - m_battles[m_currentBattle].StartMinCapacity );
                m_maxCapacity = m_battles[m_currentBattle].StartMaxCapacity;
                m_maxCapacityRiseTime = GameSettings.m_finalWaveTime / ( m_battles[m_currentBattle].EndMaxCapacity - m_battles[m_currentBattle].StartMaxCapacity );
                m_spawnRate = m_battles[m_currentBattle].StartSpawnRate;
                // Start minus End, because the spawn rate is stepped downward from StartSpawnRate
                // to EndSpawnRate.
                m_spawnRateRiseTime = GameSettings.m_finalWaveTime / ( m_battles[m_currentBattle].StartSpawnRate - m_battles[m_currentBattle].EndSpawnRate );

                m_totalBattleTimer = 0f;
                m_difficultyLastRiseTimeStamp = Time.time;
                m_enemiesCurrentSpeedLastRiseTimeStamp = Time.time;
                m_minCapacityLastRiseTimeStamp = Time.time;
                m_maxCapacityLastRiseTimeStamp = Time.time;
                m_spawnRateLastRiseTimeStamp = Time.time;

                // The spawner gets the starting values once here; the Update* methods later write
                // each changed value straight into its fields.
                m_spawner.SetDifficulty( m_difficulty, m_spawnRate, m_battles[m_currentBattle].StartMinCapacity, m_battles[m_currentBattle].StartMaxCapacity, m_enemiesCurrentSpeed );
                m_spawner.EnableSpawning();

                GameManager.instance.m_music.Play( MusicManager.Track.GAME );
                EventManager.RaiseOnLevelDayStart( this );
                break;

            case BattleState.IDLE_BEFORE_START:
                SetStateIdleBeforeStart();
                break;

            case BattleState.IDLE_BEFORE_END_WIN:
                m_player.m_input_active = false;
                GameManager.instance.m_music.Stop();
                SoundManager.PlaySound( this.audio, SOUND_ID_DAY_END, false );
                m_screen.ShowIdleBeforeEnd( true );
                break;

            case BattleState.WAITING_FINAL_WAVE:
                m_spawner.DelayBeforeFinalWave();
                break;

            case BattleState.FINAL_WAVE_DELAY:
                m_screen.ShowOsf( "FinalWaveOsf" );
                SoundManager.StopSound( this.audio );
                SoundManager.PlaySound( this.audio, SOUND_ID_FINAL_WAVE, false );
                break;

            case BattleState.FINAL_WAVE:
                m_spawner.SpawnFinalWave( m_battles[m_currentBattle].FinalWave );
                break;

            case BattleState.REVIVE:
                m_screen.ShowIdleBeforeEnd( false );
                break;

            case BattleState.IDLE_BEFORE_END_LOSE:
                m_player.m_input_active = false;
                GameManager.instance.m_music.Stop();
                SoundManager.StopSound( this.audio );
                SoundManager.PlaySound( this.audio, SOUND_ID_GAME_OVER, false );
                break;
        }
    }
    /// <summary>
    /// Counts OnManaRelease events; SetStateIdleBeforeStart does not reset this count.
    /// </summary>
    void ManaReleaseCount()
    {
        m_ManaReleaseTime++;
    }
    /// <summary>
    /// Clears per-battle counters, arms the selected unit and enables input before the idle pause
    /// that precedes ACTIVE or GOLDMODE_ACTIVE.
    /// </summary>
    private void SetStateIdleBeforeStart()
    {
        m_stateTimer = Time.time;

        // Clamps to the last list entry: with 10 loaded battles, a request for battle 12, or 101,
        // becomes 9.
        if ( m_currentBattle >= m_battles.Count )
            m_currentBattle = m_battles.Count - 1;

        m_tutorial = false;
        m_totalGoldGain = 0;
        m_score = 0;
        m_isLost = false;
        m_battleXp = 0;
        m_killCount = 0;
        m_killstreakMax = 0;
        m_ZuiDiXueLiang = 100;
        m_battleScore = 0;
        m_battleKillStreakMax = 0;
        m_battleKillCount = 0;
        m_dayGoldGain = 0;
        m_player.UpdatePlayer();
        // Only NORMAL battles let the selected unit recover; both gold modes disable it.
        if ( m_GameMode == GameMode.NORMAL )
        {
            m_player.m_weapon_ballista[ PlayerManager.Instance.m_SelectWuJiangNum ].m_WuJiang.m_RecoverEnable = true;
        }
        else
        {
            m_player.m_weapon_ballista[ PlayerManager.Instance.m_SelectWuJiangNum ].m_WuJiang.m_RecoverEnable = false;
        }
        m_player.m_weapon_ballista[ PlayerManager.Instance.m_SelectWuJiangNum ].m_WuJiang.m_MpCup = 0;
        m_dayDamageTaken = 0;
        ResetKillStreak();

        m_player.m_input_active = true;
        GameManager.instance.m_music.Stop();
        SoundManager.PlaySound( this.audio, SOUND_ID_DAY_START, false );
        m_player.m_weapon_ballista[ PlayerManager.Instance.m_SelectWuJiangNum ].HookProjectile( true );
        m_input.Reset();
    }

    /// <summary>
    /// Each parameter steps on its own timer; once the total battle time reaches m_finalWaveTime
    /// the day ends and the state waits for the field to empty.
    /// </summary>
    private void UpdateStateDay()
    {

        UpdateDifficulty();
        UpdateMinCapacity();
        UpdateMaxCapacity();
        UpdateSpawnRate();
        UpdateSpeed();

        if ( m_totalBattleTimer >= GameSettings.m_finalWaveTime )
        {
            SetState( BattleState.WAITING_FINAL_WAVE );
        }
    }

    /// <summary>
    /// The change event is raised whenever the interval has elapsed; after MaxDifficulty is reached
    /// the timestamp stops moving, so it is raised again on every later frame.
    /// </summary>
    private void UpdateDifficulty()
    {
        if ( Time.time > m_difficultyLastRiseTimeStamp + m_difficultyRiseTime )
        {
            if ( m_difficulty + 1 <= m_battles[m_currentBattle].MaxDifficulty )
            {
                m_difficulty++;
                m_spawner.RaiseDifficulty( m_difficulty );
                m_difficultyLastRiseTimeStamp = Time.time;
            }
            EventManager.RaiseOnDifficultyChange();
        }
    }

    /// <summary>
    /// Grows the spawner's lower enemy count by one per interval until EndMinCapacity;
    /// UpdateMaxCapacity does the same for the upper bound.
    /// </summary>
    private void UpdateMinCapacity()
    {
        if ( Time.time > m_minCapacityLastRiseTimeStamp + m_minCapacityRiseTime && m_minCapacity + 1 <= m_battles[m_currentBattle].EndMinCapacity )
        {
            m_minCapacity++;
            m_spawner.m_enemies_count_range.min = m_minCapacity;
            m_minCapacityLastRiseTimeStamp = Time.time;
        }
    }

    private void UpdateMaxCapacity()
    {
        if ( Time.time > m_maxCapacityLastRiseTimeStamp + m_maxCapacityRiseTime && m_maxCapacity + 1 <= m_battles[m_currentBattle].EndMaxCapacity )
        {
            m_maxCapacity++;
            m_spawner.m_enemies_count_range.max = m_maxCapacity;
            m_maxCapacityLastRiseTimeStamp = Time.time;
        }
    }

    /// <summary>
    /// Speed rises in 0.1 steps and stops once another step would pass MaxSpeed.
    /// </summary>
    private void UpdateSpeed()
    {
        if ( Time.time > m_enemiesCurrentSpeedLastRiseTimeStamp + m_enemiesCurrentSpeedRiseTime && m_enemiesCurrentSpeed + 0.1f <= m_battles[m_currentBattle].MaxSpeed )
        {
            m_enemiesCurrentSpeed += 0.1f;
            m_spawner.m_enemiesSpeed = m_enemiesCurrentSpeed;
            m_enemiesCurrentSpeedLastRiseTimeStamp = Time.time;
        }
    }

    /// <summary>
    /// Moves opposite to the other parameters: the rate drops by 1 per interval and stops at
    /// EndSpawnRate.
    /// </summary>
    private void UpdateSpawnRate()
    {
        if ( Time.time > m_spawnRateLastRiseTimeStamp + m_spawnRateRiseTime && m_spawnRate - 1 >= m_battles[m_currentBattle].EndSpawnRate )
        {
            m_spawnRate -= 1f;
            m_spawner.m_wave_spawnrate = m_spawnRate;
            m_spawnRateLastRiseTimeStamp = Time.time;
        }
    }

    private void UpdateStateWaitingFinalWave()
    {
        m_totalBattleTimer += Time.deltaTime;
        // Waits until no live enemies and no queued waves remain before the final-wave warning.
        if ( m_spawner.m_enemies.Count == 0 && m_spawner.m_enqueued_waves.Count == 0 )
        {
            SetState( BattleState.FINAL_WAVE_DELAY );
        }
    }

    private void UpdateStateFinalWave()
    {

        // The battle is won only once the final wave and any queued waves are fully cleared.
        if ( m_spawner.m_enemies.Count == 0 && m_spawner.m_enqueued_waves.Count == 0 )
        {
            SetState( BattleState.IDLE_BEFORE_END_WIN );
        }
    }

    /// <summary>
    /// Progress advances only for battles below 100 played at or past the furthest reached one:
    /// with PlayerData.m_currentBattle at 4, replaying battle 2 changes nothing, while winning
    /// battle 4 moves it to 5. History at index m_currentBattle - 1 is updated in every case.
    /// </summary>
    private void IncrementBattles()
    {
        if ( m_currentBattle < 100 )
        {
            if ( m_currentBattle >= PlayerData.m_currentBattle )
            {
                PlayerData.m_currentBattle++;
                m_battleIncremented = true;
            }
        }

        PlayerData.m_battlesHistory[m_currentBattle - 1].unlocked = true;
        if ( m_battleScore > PlayerData.m_battlesHistory[m_currentBattle - 1].bestScore )
            PlayerData.m_battlesHistory[m_currentBattle - 1].bestScore = m_battleScore;
    }

    /// <summary>
    /// Callers follow this with CleanUp; it cashes in any running streak before the battle-over
    /// event is raised.
    /// </summary>
    private void EndBattle()
    {
        SetState( BattleState.IDLE );
        PlayerData.m_totalBattles++;
        AccumulateKillStreak();
        m_player.m_weapon_ballista[ PlayerManager.Instance.m_SelectWuJiangNum ].ImmidiateReload();
        EventManager.RaiseOnBattleOver( this );
    }

    /// <summary>
    /// The first kill only starts the streak; each later kill adds m_killstreakBaseGain and
    /// shortens the window by m_killstreakDimnish, so with a base time of 3 and a diminish of 0.5,
    /// the window after three kills is 2.
    /// </summary>
    private void AddKillStreak()
    {
        m_killstreak++;
        if ( m_killstreak > 1 )
        {
            m_killstreakGain += m_killstreakBaseGain;
            m_killstreakTime -= m_killstreakDimnish;
        }

        m_killstreakTimeStamp = Time.time;
    }

    /// <summary>
    /// Example: with m_showKillStreakMin 5, a streak of 7 adds 1 gold to both the day and total
    /// gain, while a streak of 4 adds none; the maxima are updated before the streak is reset.
    /// </summary>
    private void AccumulateKillStreak()
    {
        int gold = 0;

        if ( m_killstreak >= m_showKillStreakMin )
        {
            gold = 1;
            PlayerData.m_LianShaGold = 0;
            m_dayGoldGain += gold;
            m_totalGoldGain += gold;
        }

        if ( m_killstreak > m_battleKillStreakMax )
        {
            m_battleKillStreakMax = m_killstreak;
        }

        if ( m_killstreak > m_killstreakMax )
        {
            m_killstreakMax = m_killstreak;
        }

        EventManager.RaiseOnLevelManagerKillstreak( m_killstreak, gold );

        ResetKillStreak();
    }

    /// <summary>
    /// Restores the streak to its starting window from m_killstreakBaseTime.
    /// </summary>
    private void ResetKillStreak()
    {
        m_killstreak = 0;
        m_killstreakGain = 1;
        m_killstreakTime = m_killstreakBaseTime;
    }

    /// <summary>
    /// Example: with m_arenaChangingDays 5 and 4 models, battle 12 gives (11 / 5) % 4 = 2; the
    /// integer division keeps the same arena for each block of battles.
    /// </summary>
    private void ChangeArena()
    {
        m_currentArena = ( (m_currentBattle - 1) / GameSettings.m_arenaChangingDays ) % m_arenaModels.Length;

        for ( int i = 0; i < m_arenaModels.Length; ++i )
        {
            m_arenaModels[ i ].SetActiveRecursively( i == m_currentArena );
        }
    }

    /// <summary>
    /// Uses a fixed table in blocks of five battles, with both gold-mode battles on arena 0; any
    /// other number keeps the current m_currentArena.
    /// </summary>
    public void ChangeArena( int battle )
    {
        if ( battle >= 1 && battle <= 5 )
        {
            m_currentArena = 3;
        }
        else if ( battle >= 6 && battle <= 10 )
        {
            m_currentArena = 2;
        }
        else if ( battle >= 11 && battle <= 15 )
        {
            m_currentArena = 4;
        }
        else if ( battle >= 16 && battle <= 20 )
        {
            m_currentArena = 0;
        }
        else if ( battle >= 21 && battle <= 25 )
        {
            m_currentArena = 4;
        }
        else if ( battle >= 26 && battle <= 30 )
        {
            m_currentArena = 3;
        }
        if ( battle == 101 || battle == 102 )
        {
            m_currentArena = 0;
        }

        for ( int i = 0; i < m_arenaModels.Length; ++i )
        {
            m_arenaModels[ i ].SetActiveRecursively( i == m_currentArena );
        }
    }

    /// <summary>
    /// Frees each enemy's grid cells and count before deactivating it, and clears the list only
    /// after the loop that still needs it.
    /// </summary>
    private void CleanUp()
    {
        SetState( BattleState.IDLE );
        m_player.m_input_active = false;
        m_player.ClenUpPlayer();
        foreach ( EnemyEntity e in m_spawner.m_enemies )
        {
            NavigationGrid.FreeGrid( e.m_position, e.m_size );
            m_spawner.RemoveEnemyCount( e.m_name );
            e.SetInactive();
        }

        NavigationGrid.RemoveLocators();

        m_spawner.m_enemies.Clear();
        m_spawner.DisableSpawning();
        ResourcePool.ClearInactive();
    }

    /// <summary>
    /// Builds all battle data from XML and creates the spawner; the player and input components are
    /// created only if missing, so repeat calls do not add duplicates.
    /// </summary>
    private void LoadBattles(string battleId)
    {
        PlayerData.ResetTemporary();

        m_battles = new List<BattleProperties>();

        // The GameSettings start battle applies only while the player is still at battle 1.
        if ( GameSettings.m_startBattle != 1 && PlayerData.m_currentBattle == 1 )
        {
            PlayerData.m_currentBattle = GameSettings.m_startBattle;
            m_currentBattle = PlayerData.m_currentBattle;
        }

        XDocument xml = new XDocument();
        XElement battlesXElement;

        PropertiesManager.LoadPermanentUpgradesProperties("Player/Player");

        xml = XMLHelper.LoadResource("GroupA/Battles/" + battleId);

        foreach ( XElement b in XMLHelper.GetElements( "battles/battle", xml ) )
        {
            // m_battles[0] is the first battle element, and SetState reads
            // m_battles[m_currentBattle], so battle 1 uses the second element.
            BattleProperties bp = new BattleProperties( b );
            m_battles.Add( bp );
        }

        battlesXElement = XMLHelper.GetElement( "battles/arena", xml );
        NavigationGrid.FromXML( battlesXElement );

        battlesXElement = XMLHelper.GetElement( "battles", xml );
        // A new SpawnManager is created on every load, replacing any previous one.
        m_spawner = new SpawnManager();
        m_spawner.FromXML( battlesXElement );

        xml = XMLHelper.LoadResource( "GroupA/Player/Player" );
        battlesXElement = XMLHelper.GetElement( "player", xml );
        // FromXML runs only for a newly added PlayerManager; a preassigned one keeps its own
        // settings.
        if ( m_player == null )
        {
            m_player = gameObject.AddComponent<PlayerManager>();
            m_player.FromXML( battlesXElement );
        }


        if ( m_input == null )
        {
            m_input = gameObject.AddComponent<InputManager>();
            Instantiate( ResourceManager.GetResource( "Gestures/GestureInitializer" ) );
        }

        EventManager.RaiseOnLevelLoaded( this );
    }

    private void ApplyGameSettings()
    {
        m_killstreakBaseTime = GameSettings.m_killstreak_time;
        m_killstreakBaseGain = GameSettings.m_killstreak_gain;
        m_killstreakDimnish = GameSettings.m_killstreak_diminish;
        m_showKillStreakMin = GameSettings.m_showKillStreakMin;
    }

    /// <summary>
    /// On the game-over screen, reselects the arena by formula and restarts its animation; any
    /// exception is caught and logged only when debugging is enabled.
    /// </summary>
    public void OnUIMenuShown( MenuScreen screen )
    {
        if ( screen.name == "ScreenGameOver" )
        {
            ChangeArena();
            try
            {
                m_arenaModels[ m_currentArena ].animation.Stop();
                m_arenaModels[ m_currentArena ].animation.Play();

            }
            catch ( Exception e )
            {
                if ( GameManager.DEBUG_ENABLED )
                    Debug.Log( e );
            }
        }
    }

    /// <summary>
    /// Skips straight to the win pause, so the win path records progress as usual.
    /// </summary>
    public void OnTutorialDayEnd()
    {
        SetState( BattleState.IDLE_BEFORE_END_WIN );
    }

    /// <summary>
    /// Marks the battle lost and tears it down at once, without IncrementBattles.
    /// </summary>
    public void AbortBattle()
    {
        m_isLost = true;
        EndBattle();
        CleanUp();
    }

    public void LostBattle()
    {
        EndBattle();
        CleanUp();
    }

    /// <summary>
    /// The Update win path runs IncrementBattles before this; it shares its body with LostBattle.
    /// </summary>
    public void WonBattle()
    {
        EndBattle();
        CleanUp();
    }

    /// <summary>
    /// GOLDMODE_ACTIVE is entered from IDLE_BEFORE_START for either gold mode and has no entry case
    /// in SetState.
    /// </summary>
    public enum BattleState
    {
        IDLE,
        IDLE_BEFORE_START,
        IDLE_BEFORE_END_WIN,
        IDLE_BEFORE_END_LOSE,
        REVIVE,
        ACTIVE,
        WAITING_FINAL_WAVE,
        FINAL_WAVE_DELAY,
        FINAL_WAVE,
        GOLDMODE_ACTIVE
    }
    /// <summary>
    /// StartGame derives this from the battle number: 101 and 102 map to the gold modes, everything
    /// else to NORMAL.
    /// </summary>
    public enum GameMode
    {
        NORMAL,
        GOLDMODE_A,
        GOLDMODE_B,
    }
    /// <summary>
    /// Example: Hp 37 of MaxHp 50 gives a ratio of 0.74, or 74, which replaces the stored minimum
    /// only if it is lower; the cast truncates fractions.
    /// </summary>
    private void OnPlayerTakeDamage( PlayerWall tempPlayerWall )
    {
        float hpRatio = (float)m_player.m_weapon_ballista[ PlayerManager.Instance.m_SelectWuJiangNum ].m_WuJiang.m_Hp / (float)m_player.m_weapon_ballista[ PlayerManager.Instance.m_SelectWuJiangNum ].m_WuJiang.m_MaxHp;

        if ( m_ZuiDiXueLiang > (int)( hpRatio * 100 ) )
        {
            m_ZuiDiXueLiang = (int)( hpRatio * 100 );
        }
    }

    /// <summary>
    /// Any hit refreshes the streak timer; a kill counts only if its last damage was not from
    /// reaching the wall. Each kill adds to the streak, adds the enemy's gold to
    /// PlayerData.m_TongJiGold, calls ShengChengJinBi on its xuetiao component and bumps both kill
    /// counters.
    /// </summary>
    private void OnEnemyTookDamage( EnemyEntity e )
    {
        m_killstreakTimeStamp = Time.time;

        if ( e.m_hitpoints <= 0f && e.m_last_damage_type != DamageType.REACH_WALL )
        {
            AddKillStreak();

            int riches = e.m_gold;

            PlayerData.m_TongJiGold += riches;

            e.transform.GetComponent<xuetiao>().ShengChengJinBi( e.m_gold );
            m_killCount++;
            m_battleKillCount++;
        }
    }

    private void OnEnemyDie( EnemyEntity e )
    {
    }

    /// <summary>
    /// Stores the running state in m_LastState and disables input before entering REVIVE.
    /// </summary>
    private void OnPlayerDied()
    {
        m_player.m_input_active = false;
        m_LastState = m_state;

        SetState( BattleState.REVIVE );
    }

    /// <summary>
    /// Sets the flag Update reads for debug drawing and switches every debug locator renderer on
    /// the grid to match.
    /// </summary>
    private void HandleDebugToggleGrid( bool state )
    {
        m_draw_grid = state;

        if ( state )
        {
            for ( int y = 0; y < NavigationGrid.m_grid_size.y; y++ )
                for ( int x = 0; x < NavigationGrid.m_grid_size.x; x++ )
                    NavigationGrid.m_debug_locator_renderers[x, y].enabled = true;
        }
        else
        {
            for ( int y = 0; y < NavigationGrid.m_grid_size.y; y++ )
                for ( int x = 0; x < NavigationGrid.m_grid_size.x; x++ )
                    NavigationGrid.m_debug_locator_renderers[x, y].enabled = false;
        }
    }

    /// <summary>
    /// Adds only to the day total; m_totalGoldGain changes only through killstreak gold.
    /// </summary>
    private void OnAddGold( int gold )
    {
        m_dayGoldGain += gold;
    }

    /// <summary>
    /// Pauses by setting the message's time scale; input is blocked only for messages with a
    /// button.
    /// </summary>
    private void OnTutorialMessageShown( TutorialMessage t )
    {
        if ( t.m_pauseGame )
        {
            Time.timeScale = t.m_pauseTimeScale;
        }
        m_tutorial = true;
        if ( t.HasButton() )
        {
            m_player.m_input_active = false;
        }
    }

    /// <summary>
    /// Restores normal speed only when time was slowed, and re-enables input even if the message
    /// did not block it.
    /// </summary>
    private void OnTutorialMessageHidden( TutorialMessage t )
    {
        if ( Time.timeScale < 1f )
            Time.timeScale = 1f;
        m_tutorial = false;
        m_player.m_input_active = true;

    }

    private void OnEnemyPickup( string pickup )
    {
        if ( pickup == "gold" )
        {
        }

    }

    /// <summary>
    /// Stops spawning and enters the win pause; enemies still on the field are removed by CleanUp
    /// through WonBattle.
    /// </summary>
    private void OnDebugForceEndDay()
    {
        m_spawner.DisableSpawning();
        SetState( BattleState.IDLE_BEFORE_END_WIN );
    }
}
