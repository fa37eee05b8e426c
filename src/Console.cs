/*
 * Provides a debug overlay that is active only while GameManager.DEBUG_ENABLED is true, kept as
 * one persistent instance across scene loads. Awake enforces the single instance, Start prepares
 * the frame timer and the 1024x768-relative GUI scale, and OnEnable/OnDisable attach and detach
 * the EventManager handlers that feed the log, spawner history and spawner status lists. Update
 * measures frame rate and reads hotkeys, while OnGUI draws the console, the camera-tuning buttons
 * or the toolbox on each GUI pass. Typed text flows from the text field through EnterCommand,
 * which raises EventManager events or edits PlayerData directly, and the toolbox reads live
 * figures from a BattleManager found on the object named Level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using UnityEngine;
using UnityEngine.Assertions;

using Assets.Scripts.AddScripts;

public class Console : MonoBehaviour 
{
    /// <summary>
    /// Set by the first Console to wake; any later copy is destroyed, so Console.instance always
    /// refers to the surviving object.
    /// </summary>
    public static Console instance;
	/// <summary>
	/// Toggled by the Logs button and the backquote key; while true, OnGUI draws the console in
	/// place of the Tools button, the toolbox and the FPS box.
	/// </summary>
	public bool m_display_console;
	/// <summary>
	/// Opened by the Tools button only once a BattleManager is held; while true the camera-tuning
	/// buttons are hidden, because the toolbox's left column reuses the same rows from 110 to 290.
	/// </summary>
	public bool m_display_toolbox;
    public bool m_display_spawners;
    /// <summary>
    /// Holds only the current GUI pass's Enter button result; it is reassigned on each pass that
    /// draws the console.
    /// </summary>
    private bool m_button_enter;

    private List<string> m_log = new List<string>();
    /// <summary>
    /// Log drops the oldest line only when the count already exceeds this value, then appends, so
    /// the list settles at 201 entries.
    /// </summary>
    private int m_log_size = 200;
    /// <summary>
    /// Number of lines ToString returns; a scrollbar appears once the log grows beyond it.
    /// </summary>
    private int m_log_onscreen_limit = 16;
    /// <summary>
    /// Index of the first visible log line, kept as a float for the scrollbar and truncated to an
    /// int in ToString.
    /// </summary>
    private float m_scroll_value;
    private List<string> m_spawner_log = new List<string>();
    private List<string> m_spawner_status = new List<string>();
    /// <summary>
    /// LogSpawnerHistory trims only when the count exceeds 4, so the history settles at 5 lines.
    /// </summary>
    private int m_spawner_log_history = 4;
    /// <summary>
    /// Text of the command field; EnterCommand empties it after each command it runs.
    /// </summary>
    private string m_input_command = string.Empty;

    private bool m_grid_state;
    private bool m_splash_state;
    /// <summary>
    /// Changes only with the toolbox god button; the skdqd command raises the same event without
    /// touching this flag.
    /// </summary>
    public bool m_god_state;
    private bool m_unlimitedMana;

    private BattleManager m_level_manager;

    private Stopwatch m_timer;
    private long m_t_last_frame;
    /// <summary>
    /// A frame-rate sample is taken once every m_t_frame_skip frames, counted by
    /// m_t_frame_skip_current.
    /// </summary>
    private int m_t_frame_skip;
    private int m_t_frame_skip_current;
    /// <summary>
    /// Holds the last sample from Update's integer division, so it only ever shows whole numbers.
    /// </summary>
    private float m_t_frames_per_second;

    private GUIStyle m_gui_align_left;

    /// <summary>
    /// Multipliers from the 1024x768 layout to the real screen, set in Start; they stay 1.0 when
    /// debug is off at start.
    /// </summary>
    private float m_guiXScale = 1.0f;
    private float m_guiYScale = 1.0f;

    private bool m_zooLevel;
    /// <summary>
    /// Label of the ground-weapon button; it changes only when OnDebugChangeGroundWeaponSuccess
    /// reports the weapon that took effect.
    /// </summary>
    private GROUND_POWER_TYPE m_groundWeapon = GROUND_POWER_TYPE.WATER;

    //Awake is always called before any Start functions
    void Awake()
    {
        //Check if instance already exists
        if (instance)
        {
            // The whole duplicate GameObject is removed, so only the first Console keeps handling
            // events and drawing GUI.
            DestroyImmediate(gameObject);
        }
        else
        {
            //If not, set instance to this
            DontDestroyOnLoad(gameObject);
            // Together with DontDestroyOnLoad, this keeps the log, toggles and timer alive across
            // scene loads.
            instance = this;
        }
    }

    public void Start()
	{
		if (GameManager.DEBUG_ENABLED)
		{
            // The timer and the left-aligned style exist only if debug was on at Start; Update and
            // OnGUI use them under the same flag.
            m_timer = new Stopwatch();
            m_timer.Start();
            m_t_last_frame = m_timer.ElapsedMilliseconds;
            m_t_frame_skip = 10;
            m_t_frame_skip_current = 0;

            m_gui_align_left = new GUIStyle();
            m_gui_align_left.alignment = TextAnchor.UpperLeft;
            m_gui_align_left.normal.textColor = Color.white;

            // Example: a 2048x1536 screen gives 2.0 on both axes, doubling every scaled rect.
            m_guiXScale = Screen.width / 1024f;
            m_guiYScale = Screen.height / 768f;
		}
	}
	
	void OnEnable() 
	{
		// Each subscription here has a matching removal in OnDisable; dropping one would leave
		// EventManager calling into a disabled or destroyed component.
		EventManager.OnDebugLog += Log;
		EventManager.OnDebugSpawnerLog += LogSpawnerHistory;
		EventManager.OnDebugSpawnerStateLog += LogSpawnerState;
        EventManager.OnDebugSpawnerStateLogClear += ClearSpawnerState;
        EventManager.OnPlayerProjectileHit += HandlePlayerProjectileHit;
        EventManager.OnDebugChangeGroundWeaponSuccess += OnDebugChangeGroundWeaponSuccess;
    }
	
	void OnDisable()
   	{
		EventManager.OnDebugLog -= Log;
		EventManager.OnDebugSpawnerLog -= LogSpawnerHistory;
		EventManager.OnDebugSpawnerStateLog -= LogSpawnerState;
        EventManager.OnDebugSpawnerStateLogClear -= ClearSpawnerState;
        EventManager.OnPlayerProjectileHit -= HandlePlayerProjectileHit;
        EventManager.OnDebugChangeGroundWeaponSuccess -= OnDebugChangeGroundWeaponSuccess;
    }

    private void OnGUI()
	{
		if (GameManager.DEBUG_ENABLED)
        {
            // The camera-tuning buttons occupy left-column rows that the toolbox also uses, so
            // they are drawn only while the toolbox is closed.
            if (!m_display_toolbox)
            {
                if (GUI.Button(new Rect(0 * m_guiXScale, 110 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "Logs"))
                {
                    m_display_console = !m_display_console;
                }
            }

            if (!m_display_toolbox)
            {
                // The label appends the current value; each click nudges
                // MenuCameraController.MAX_X by 0.01, and the Y buttons below work the same way.
                if (GUI.Button(new Rect(0 * m_guiXScale, 140 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "+AccX" + MenuCameraController.MAX_X))
                {
                    MenuCameraController.MAX_X = MenuCameraController.MAX_X + 0.01f;
                }
            }

            if (!m_display_toolbox)
            {
                if (GUI.Button(new Rect(0 * m_guiXScale, 170 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "-AccX" + MenuCameraController.MAX_X))
                {
                    MenuCameraController.MAX_X = MenuCameraController.MAX_X - 0.01f;
                }
            }

            if (!m_display_toolbox)
            {
                if (GUI.Button(new Rect(0 * m_guiXScale, 200 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "+AccY" + MenuCameraController.MAX_Y))
                {
                    MenuCameraController.MAX_Y = MenuCameraController.MAX_Y + 0.01f;
                }
            }

            if (!m_display_toolbox)
            {
                if (GUI.Button(new Rect(0 * m_guiXScale, 230 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "-AccY" + MenuCameraController.MAX_Y))
                {
                    MenuCameraController.MAX_Y = MenuCameraController.MAX_Y - 0.01f;
                }
            }

            if (!m_display_toolbox)
            {
                // ACCELEROMETER_SPEED steps by whole units in either direction on each click.
                if (GUI.Button(new Rect(0 * m_guiXScale, 260 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "+AccS" + MenuCameraController.ACCELEROMETER_SPEED))
                {
                    MenuCameraController.ACCELEROMETER_SPEED = MenuCameraController.ACCELEROMETER_SPEED + 1;
                }
            }

            if (!m_display_toolbox)
            {
                if (GUI.Button(new Rect(0 * m_guiXScale, 290 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "-AccS" + MenuCameraController.ACCELEROMETER_SPEED))
                {
                    MenuCameraController.ACCELEROMETER_SPEED = MenuCameraController.ACCELEROMETER_SPEED - 1;
                }
            }

            // Console and toolbox are exclusive: while the console is shown, the else branch
            // holding Tools, the toolbox and the FPS box is skipped.
            if (m_display_console)
			{
				GUI.Box(new Rect(0 * m_guiXScale, 100 * m_guiYScale, Screen.width * m_guiXScale, 300 * m_guiYScale), "Romans " + Constants.VersionString());
				// The label text comes from ToString, which returns the visible window of the log.
				GUI.Label(new Rect(24 * m_guiXScale, 18 * m_guiYScale, (Screen.width - 12) * m_guiXScale, 260 * m_guiYScale), ToString());
				m_input_command = GUI.TextField(new Rect(24, 270, Screen.width * 0.8f - 36, 24), m_input_command);
				m_button_enter = GUI.Button(new Rect(Screen.width - 6 - (Screen.width * 0.2f), 270, (Screen.width * 0.2f), 24), "Enter");
				if (m_log.Count > m_log_onscreen_limit)
				{
                    // While the mouse button is held, the user's value is kept; otherwise a view
                    // within 5 lines of the bottom snaps to the bottom, so new lines stay in view.
                    // Example: 30 lines and a limit of 16 give a bottom of 15, and a value of 11
                    // (15 − 11 = 4) snaps to 15. The +1 on the bottom matches the thumb size of 1.
                    m_scroll_value = GUI.VerticalScrollbar(new Rect(6, 6, 6, 288), Input.GetMouseButton(0) ? m_scroll_value : (m_log.Count - m_log_onscreen_limit + 1 - m_scroll_value < 5) ? m_log.Count - m_log_onscreen_limit + 1 : m_scroll_value, 1.0f, 0.0f, m_log.Count - m_log_onscreen_limit + 1);
				}
				// Runs the typed command; the Return key in Update reaches the same method.
				if (m_button_enter)
				{
					EnterCommand();
				}
			}
			else
			{
                if (GUI.Button(new Rect(0 * m_guiXScale, 80 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "Tools"))
                {
                    // The BattleManager is looked up afresh on each click; if Level is missing,
                    // the earlier reference is kept and the toolbox still toggles whenever some
                    // manager is held.
                    GameObject level = GameObject.Find("Level");
                    if (level != null)
                    {
                        m_level_manager = level.GetComponent<BattleManager>();
                    }
                    if (m_level_manager != null)
                    {
                        m_display_toolbox = !m_display_toolbox;
                    }
                }
				
				if (m_display_toolbox)
                {
                    // Each toolbox button acts once per click, either by raising an EventManager
                    // event or by writing PlayerData directly.
                    if (GUI.Button(new Rect(0 * m_guiXScale, 410 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "Full Mana"))
					{
						EventManager.RaiseOnDebugRefillMana();
					}
                    if (GUI.Button(new Rect(0 * m_guiXScale, 440 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "End B"))
                    {
                        EventManager.RaiseOnDebugForceEndDay();
                    }
                    if (GUI.Button(new Rect(0 * m_guiXScale, 470 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "Damage player"))
                    {
                        EventManager.RaiseOnPlayerTakeDamage(100);
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 260 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "LongJuanFeng"))
                    {
                        GlobalMethod.Instance.LongJuanFeng();
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 290 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "PU Mana"))
                    {
                        EventManager.RaiseOnEnemyPickup("mana");
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 320 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "PU Gold"))
                    {
                        EventManager.RaiseOnEnemyPickup("gold");
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 350 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "PU Shield"))
                    {
                        EventManager.RaiseOnEnemyPickup("shield");
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 380 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "Spawn PU"))
                    {
                        EventManager.RaiseOnDebugSpawnWave("Waves/battle2/pickup_single_l_slow");
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 410 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "ADD JIANGBEI"))
                    {
                        // Adds 100 and pushes the new total to UiCtrl so the on-screen count
                        // matches PlayerData.
                        PlayerData.m_JiangBeiShu += 100;
                        UiCtrl.Instance.SetJiangbeis(PlayerData.m_JiangBeiShu);
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 440 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "ADD GOLD"))
                    {
                        // Adds 500000 and pushes the new total to UiCtrl in the same way.
                        PlayerData.m_currencyGold += 500000;
                        UiCtrl.Instance.SetCoins(PlayerData.m_currencyGold);
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 470 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "END SESSION"))
                    {
                        GameManager.instance.EndSession();
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 500 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "SAVE"))
                    {
                        // SAVE and LOAD call PlayerData's XML routines directly, with no
                        // confirmation.
                        PlayerData.SaveToXML();
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 530 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "LOAD"))
                    {
                        PlayerData.LoadFromXML();
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 560 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "UNL 1B"))
                    {
                        // UNL 1B moves m_currentBattle up by one per click, while UNL ALLB sets it
                        // to 100.
                        PlayerData.m_currentBattle++;
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 590 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "UNL ALLB"))
                    {
                        PlayerData.m_currentBattle = 100;
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 620 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "RESET"))
                    {
                        PlayerData.CreateDefault();
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 650 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "HIDE"))
                    {
                        // Every entry point checks DEBUG_ENABLED, so turning it off hides the
                        // whole overlay and stops the hotkeys; nothing in this class turns it back
                        // on.
                        GameManager.DEBUG_ENABLED = false;
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 680 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "ENTRY"))
                    {
                        // ENTRY and ENTRY2 set m_Timer on the named singletons to 0.
                        TeShuGuan1DaoJiShi.Instance.m_Timer = 0;
                    }

                    if (GUI.Button(new Rect(Screen.width - 150 * m_guiXScale, 710 * m_guiYScale, 150 * m_guiXScale, 30 * m_guiYScale), "ENTRY2"))
                    {
                        TeShuGuan2DaoJiShi.Instance.m_Timer = 0;
                    }

                    // The local flag only drives the label; the event carries no value, so
                    // listeners keep their own god-mode state.
                    if (GUI.Button(new Rect(0 * m_guiXScale, 110 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), m_god_state ? "** God ON **" : "God is OFF"))
                    {
						m_god_state = !m_god_state;
						EventManager.RaiseOnDebugGodMode();
                    }

                    // Pause sets timeScale to 0, and Resume always sets 1.0, so any tScale+ or
                    // tScale- change is lost across a pause.
                    if (GUI.Button(new Rect(0 * m_guiXScale, 140 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), Time.timeScale == 0 ? "|> Resume" : "|| Pause"))
					{
						if (Time.timeScale == 0)
						{
							Time.timeScale = 1.0f;
						}
						else
						{
							Time.timeScale = 0.0f;
						}
					}
                    // Steps are 0.25: four tScale- clicks from 1.0 reach 0, which the Pause button
                    // then reads as paused.
                    if (GUI.Button(new Rect(0 * m_guiXScale, 170 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "tScale+"))
					{
						Time.timeScale = Time.timeScale + 0.25f;
					}
                    if (GUI.Button(new Rect(0 * m_guiXScale, 200 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), "tScale-"))
					{
						Time.timeScale = Time.timeScale - 0.25f;
					}
                    // The label names the action a click will take, and the new state is passed on
                    // so listeners need not track it.
                    if (GUI.Button(new Rect(0 * m_guiXScale, 230 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), m_grid_state ? "Grid OFF" : "Grid ON"))
					{
						m_grid_state = !m_grid_state;
						EventManager.RaiseOnDebugToggleGrid(m_grid_state);
					}

                    // The splash flag stays inside this class; HandlePlayerProjectileHit reads it
                    // to decide whether to show splash markers.
                    if (GUI.Button(new Rect(0 * m_guiXScale, 260 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), m_splash_state ? "Splash OFF" : "Splash ON"))
					{
						m_splash_state = !m_splash_state;
					}

                    // Raises a toggle event without a value, so the label follows only clicks made
                    // here.
                    if (GUI.Button(new Rect(0 * m_guiXScale, 290 * m_guiYScale, 80 * m_guiXScale, 30 * m_guiYScale), m_unlimitedMana ? "Mana ON" : "Mana OFF"))
					{
						m_unlimitedMana = !m_unlimitedMana;
						EventManager.RaiseOnDebugUnlimitedMana();
					}

                    if (GUI.Button(new Rect(0 * m_guiXScale, 320 * m_guiYScale, 80 * m_guiXScale, 20 * m_guiYScale), m_display_spawners ? "Spawners OFF" : "Spawners ON"))
					{
						m_display_spawners = !m_display_spawners;
					}

                    // Requests the weapon shown on the label; the label changes only after the
                    // success event reports back.
                    if (GUI.Button(new Rect(0 * m_guiXScale, 350 * m_guiYScale, 80 * m_guiXScale, 20 * m_guiYScale), m_groundWeapon.ToString()))
                    {
                        EventManager.RaiseOnDebugChangeGroundWeapon(m_groundWeapon);
                    }

                    GUI.Box(new Rect(90 * m_guiXScale, 80 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Time:" + Time.time.ToString("0.000"));
					GUI.Box(new Rect(90 * m_guiXScale, 100 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "TimeScale:" + Time.timeScale.ToString("0.000"));
					// These boxes read m_level_manager on every pass and depend on it having been
					// set before the toolbox could open.
					GUI.Box(new Rect(90 * m_guiXScale, 120 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Enemies:" + m_level_manager.m_spawner.m_enemies.Count);

					GUI.Box(new Rect(90 * m_guiXScale, 140 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Speed factor:" + m_level_manager.m_enemiesCurrentSpeed.ToString());
					GUI.Box(new Rect(90 * m_guiXScale, 160 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Cap:" + m_level_manager.m_spawner.m_enemies_count_range.min + " -> " + m_level_manager.m_spawner.m_enemies_count_range.max);
					GUI.Box(new Rect(90 * m_guiXScale, 180 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Factor:" + m_level_manager.m_spawner.m_enemies_count_factor);
					GUI.Box(new Rect(90 * m_guiXScale, 200 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Difficulty:" + m_level_manager.m_difficulty);
					GUI.Box(new Rect(90 * m_guiXScale, 220 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "RiseTime:" + m_level_manager.m_difficultyRiseTime);
					GUI.Box(new Rect(90 * m_guiXScale, 240 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "SpawnRate:" + m_level_manager.m_spawner.m_wave_spawnrate);
					GUI.Box(new Rect(90 * m_guiXScale, 260 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Factor:" + m_level_manager.m_spawner.m_wave_spawnrate_factor);
					GUI.Box(new Rect(90 * m_guiXScale, 280 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Minimum:" + m_level_manager.m_spawner.m_wave_spawnrate_minimum);
					GUI.Box(new Rect(90 * m_guiXScale, 300 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Spawners:" + m_level_manager.m_spawner.m_enqueued_waves.Count);
					GUI.Box(new Rect(90 * m_guiXScale, 320 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "Exclusive:" + m_level_manager.m_spawner.m_exclusive_lock);

					if (m_display_spawners)
					{
						// Status lines are joined anew on each pass from a list that
						// LogSpawnerState fills and ClearSpawnerState empties.
						String log_status_message = String.Empty;
						foreach (string s in m_spawner_status)
						{
							log_status_message += s + "\n";
						}
						GUI.Box(new Rect(0 * m_guiXScale, 330 * m_guiYScale, 350 * m_guiXScale, 200 * m_guiYScale), log_status_message, m_gui_align_left);
						
						String log_message = String.Empty;
						foreach (string s in m_spawner_log)
						{
							log_message += s + "\n";
						}
						GUI.Box(new Rect(0 * m_guiXScale, 535 * m_guiYScale, 350 * m_guiXScale, 100 * m_guiYScale), log_message, m_gui_align_left);
                    }
				}
                else
                {
                    // FPS is shown only when neither the console nor the toolbox is open.
                    GUI.Box(new Rect(90 * m_guiXScale, 0 * m_guiYScale, 120 * m_guiXScale, 20 * m_guiYScale), "FPS: " + m_t_frames_per_second);
                }
			}

            // These three boxes are drawn whenever debug is on, whichever panel is open.
            GUI.Box(new Rect(510 * m_guiXScale, 0 * m_guiYScale, 100 * m_guiXScale, 20 * m_guiYScale), "Battle: " + PlayerData.m_currentBattle.ToString());
            GUI.Box(new Rect(610 * m_guiXScale, 0 * m_guiYScale, 100 * m_guiXScale, 20 * m_guiYScale), "Data ver: " + PlayerData.m_dataVersion);
            GUI.Box(new Rect(710 * m_guiXScale, 0 * m_guiYScale, 100 * m_guiXScale, 20 * m_guiYScale), "Group: a");
        }
	}
	
	void Update() 
	{
		if (GameManager.DEBUG_ENABLED)
		{
            // Framerate calculation
            var new_time = m_timer.ElapsedMilliseconds;
            // The interval covers only the single frame just ended; the sample is not averaged
            // over the skipped frames.
            var interval = new_time - m_t_last_frame;
            if (m_t_frame_skip_current == m_t_frame_skip)
            {
                // Integer millisecond division truncates: a 16 ms frame gives 62 and a 30 ms frame
                // gives 33; a frame under 1 ms counts as 1 ms.
                m_t_frames_per_second = 1000 / Math.Max(interval, 1);
                // The counter resets here and is then incremented below, so a new sample is taken
                // every 10 frames.
                m_t_frame_skip_current = 0;
            }
            m_t_last_frame = m_timer.ElapsedMilliseconds;
            m_t_frame_skip_current++;

            // Opening the console with backquote sets timeScale to 0, and closing it sets 1,
            // whatever the scale was before.
            if (Input.GetKeyDown(KeyCode.BackQuote))
			{
				if (m_display_console)
				{
					Time.timeScale = 1; // quick fix
				}
				else
				{
					Time.timeScale = 0;
				}
				m_display_console = !m_display_console;
			}
			
			// Return runs whatever is in the field even when the console is hidden; an empty field
			// splits into one empty word and logs an unknown-command line.
			if (Input.GetKeyDown(KeyCode.Return))
			{
				EnterCommand();
			}

			/// DEBUG enemy drops!
			if (Input.GetKeyDown(KeyCode.Q))
			{
				// Q, W, E and R raise health, mana, gold and shield pickups directly, whether or
				// not the console is open.
				EventManager.RaiseOnEnemyPickup("health");
			}
			if (Input.GetKeyDown(KeyCode.W))
			{
				EventManager.RaiseOnEnemyPickup("mana");
			}
			if (Input.GetKeyDown(KeyCode.E))
			{
				EventManager.RaiseOnEnemyPickup("gold");
			}
			if (Input.GetKeyDown(KeyCode.R))
			{
				EventManager.RaiseOnEnemyPickup("shield");
			}
		}
    }

	void EnterCommand()
	{
		if (GameManager.DEBUG_ENABLED)
		{
			// Splits on single spaces, so two spaces in a row yield an empty word; only the first
			// word is lowercased, and the spawn and grid arguments are matched case-sensitively.
			string[] substr = m_input_command.Split(' ');
			switch (substr[0].ToLower())
			{
				case "difficulty":
					break;
				case "spawn":
					switch (substr[1])
					{
						case "off":
						EventManager.RaiseOnDebugToggleSpawn(false);
						break;
						
						case "on":
						EventManager.RaiseOnDebugToggleSpawn(true);
						break;
						
						default:
						// Any other word is taken as a wave path, for example spawn
						// Waves/battle2/pickup_single_l_slow, the same path the Spawn PU button
						// uses.
						EventManager.RaiseOnDebugSpawnWave(substr[1]);
						break;
					}
					break;
				case "grid":
					// Words other than on and off fall through with no effect.
					switch (substr[1])
					{
						case "on":
						EventManager.RaiseOnDebugToggleGrid(true);
						break;
						
						case "off":
						EventManager.RaiseOnDebugToggleGrid(false);
						break;
					}
					break;
				case "skdqd":
					// Raises the god-mode event without flipping m_god_state, so the toolbox label
					// can disagree with the game afterwards.
					EventManager.RaiseOnDebugGodMode();
					EventManager.RaiseOnDebugLog("Feel the power!");
					break;
				case "clear":
					// Clearing also resets the scroll start to 0, so the GetRange call in ToString
					// starts inside the emptied list.
					m_log.RemoveRange(0, m_log.Count);
					m_scroll_value = 0;
					break;
				case "set":
					// The argument is x,y with no spaces: set 3,4 occupies a 1x1 area at
					// Grid2(3,4), and free releases an area of the same size.
					string[] coords = substr[1].ToString().Split(',');
					Grid2 sg = new Grid2(int.Parse(coords[0]), int.Parse(coords[1]));
					NavigationGrid.OccupyGrid(sg, new Grid2(1, 1));
					break;
				case "free":
					string[] coords1 = substr[1].ToString().Split(',');
					Grid2 sg1 = new Grid2(int.Parse(coords1[0]), int.Parse(coords1[1]));
					NavigationGrid.FreeGrid(sg1, new Grid2(1, 1));
					break;
				// is_empty and nearest check a 2x2 area rather than the 1x1 area used by set and
				// free.
				case "is_empty":
					string[] coords2 = substr[1].ToString().Split(',');
					Grid2 sg2 = new Grid2(int.Parse(coords2[0]), int.Parse(coords2[1]));
					Log(NavigationGrid.IsGridEmpty(sg2, new Grid2(2, 2)).ToString());
					break;
				case "nearest":
					string[] cords3 = substr[1].ToString().Split(',');
					Grid2 sg3 = new Grid2(int.Parse(cords3[0]), int.Parse(cords3[1]));
					// sg3 is passed by ref, so the logged coordinates are the ones GetNearestFree
					// wrote back.
					NavigationGrid.GetNearestFree(ref sg3, new Grid2(2, 2));
					Log("Nearest: " + sg3.x + "," + sg3.y);
					break;
				case "timescale":
					Time.timeScale = float.Parse(substr[1]);
					break;
                case "add":
                    // The syntax is add <amount> <gold|g>, for example add 250 g; any other
                    // currency word parses the amount but changes nothing.
                    var p = Convert.ToInt32(substr[1]);
                    if (substr[2].ToString().ToLower() == "gold" || substr[2].ToString().ToLower() == "g")
                        PlayerData.m_currencyGold += p;
                    break;
                case "remove":
                    // p was declared in the add section, but switch sections share one scope, so
                    // it is reassigned here without a new declaration.
                    p = Convert.ToInt32(substr[1]);
                    if (substr[2].ToString().ToLower() == "gold" || substr[2].ToString().ToLower() == "g")
                        PlayerData.m_currencyGold -= p;
                    break;
                case "language":
                    // Keeps everything after the first space, inner spaces included, so language
                    // en us stores en us; the setting is saved before Application.Quit, which has
                    // no effect inside the Unity editor.
                    PlayerData.m_language = m_input_command.Substring(m_input_command.IndexOf(" ") + 1);
                    PlayerData.Save();
                    Application.Quit();
                    break;
                default:
					Log("Unknown command - `" + substr[0] + "`");
					break;
			}
			// Clears the field after each command, known or not, so the next Return does not
			// repeat it.
			m_input_command = string.Empty;
		}
	}
	
	/// <summary>
	/// Builds the console label from at most 16 lines starting at the truncated scroll value; with
	/// 10 lines and a scroll of 0 it returns all 10 from index 0.
	/// </summary>
	public override string ToString()
	{
		string ret = String.Empty;
		int returnCount = m_log.Count > m_log_onscreen_limit ? m_log_onscreen_limit : m_log.Count;
		foreach (string s in m_log.GetRange((int) m_scroll_value, returnCount))
		{
			ret += s + "\n";
		}
		return ret;
	}
	
	/// <summary>
	/// Prefixes the game time in the 00000.00 format, so 12.5 seconds becomes [00012.50].
	/// </summary>
	public void Log(string s)
	{
		if (m_log.Count > m_log_size)
		{
			m_log.RemoveAt(0);
		}
		m_log.Add("[" + Time.time.ToString("00000.00") + "] " + s);
	}

	/// <summary>
	/// Uses the same trimming and time prefix as Log, applied to the short spawner history.
	/// </summary>
	public void LogSpawnerHistory(string s)
	{
		if (m_spawner_log.Count > m_spawner_log_history)
		{
			m_spawner_log.RemoveAt(0);
		}
		m_spawner_log.Add("[" + Time.time.ToString("00000.00") + "] " + s);
	}

	public void ClearSpawnerState()
	{
		m_spawner_status.Clear();
	}
	
	/// <summary>
	/// Status lines accumulate with no cap; only ClearSpawnerState empties the list.
	/// </summary>
	public void LogSpawnerState(string s)
	{
		m_spawner_status.Add(s);
	}

    /// <summary>
    /// Draws a pooled splash marker only while the toolbox splash toggle is on. The scale is the
    /// diameter on X, a flat 0.001 on Y, and the diameter times Constants.zDepthCompensation on Z,
    /// so a radius of 1.5 gives an X of 3. Position and scale are set before Initialize is called.
    /// </summary>
    private void HandlePlayerProjectileHit(Vector3 point, float radius, float damage, DamageType type)
	{
		if (m_splash_state)
		{
			DebugSplashEntity splash = ResourcePool.GetResource("Debug/SplashArea", null) as DebugSplashEntity;
			splash.transform.position = point;
			splash.transform.localScale = new Vector3(radius * 2, 0.001f, radius * Constants.zDepthCompensation * 2);
			splash.Initialize();
		}
	}

    /// <summary>
    /// Records the weapon the game confirmed, which becomes the label of the toolbox ground-weapon
    /// button.
    /// </summary>
    private void OnDebugChangeGroundWeaponSuccess(GROUND_POWER_TYPE current)
    {
        m_groundWeapon = current;
    }

    public bool ZooLevel
    {
        get { return m_zooLevel; }
        set { m_zooLevel = value; }
    }
}
