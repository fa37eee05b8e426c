/*
 * Keeps one persistent game object that sets up shared services and tracks play sessions. Awake
 * keeps the first instance across scene loads, loads the string tables and finds the segment and
 * store managers. Start then loads settings and sound and initializes segments. Update counts
 * session time, and a pause saves player data. A resume after SESSION_TIMEOUT minutes ends the
 * session and raises a timeout event.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
	public static GameManager	instance					= null;

	/// <summary>
	/// Compared with TotalMinutes of the pause gap, so it is in minutes: a 6 minute pause ends the
	/// session and a 3 minute one does not.
	/// </summary>
	public const float			SESSION_TIMEOUT				= 5.0f;

	/// <summary>
	/// First part of the screen parameter that EnterGameScene builds; battle 3 gives "Battle,3".
	/// </summary>
	public const string			BATTLE_PARAM				= "Battle";

	public SegmentsManager		m_segmentManager			= null;
	public StoreManagerBase		m_storeManager				= null;
	public MenuManager			m_menu						= null;

	public MusicManager			m_music						= null;
	public AudioSource			m_audio						= null;

	public static bool			DEBUG_ENABLED				= false;

	public DateTime				m_pauseTime					= DateTime.Now;
	/// <summary>
	/// Game-time seconds added each frame from Time.deltaTime since the last EndSession, which
	/// converts them to minutes.
	/// </summary>
	public float				m_sessionTime				= 0.0f;

	private void Awake()
	{
		try
		{
			// Unity's object truth test passes when a live instance already exists, so this
			// duplicate object is destroyed and the first one stays registered.
			if (instance)
				DestroyImmediate(gameObject);
			else
			{
				DontDestroyOnLoad(gameObject);
				instance		= this;
			}

			LoadLanguages();

			m_segmentManager		= FindObjectOfType(typeof(SegmentsManager)) as SegmentsManager;
			m_storeManager			= GetComponentInChildren<StoreManagerBase>();

			ReviewManager.Init();
		}
		catch (Exception e)
		{
			Debug.Log("GameManager: Error loading components " + e);
		}
	}

	void Start()
	{
		Load();
	}

	void Update()
	{
		m_sessionTime			+= Time.deltaTime;
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			m_pauseTime			= DateTime.Now;
			PlayerData.Save();
		}
		else
		{
			if (DateTime.Now.Subtract(m_pauseTime).TotalMinutes >= SESSION_TIMEOUT)
			{
				EndSession();
				EventManager.RaiseOnSessionTimeout();
			}
		}
	}

	void OnApplicationQuit()
	{
		EndSession();

		Process.GetCurrentProcess().Kill();
	}
	
	public void EndSession()
	{
		PlayerData.m_currentSession++;
		// Keeps a running mean in minutes: the old average times the earlier session count, plus
		// this session, divided below by the new count. Example: average 4, count becomes 3, 600
		// seconds played gives (4 * 2 + 10) / 3 = 6.
		PlayerData.m_averageSessionDuration			= PlayerData.m_averageSessionDuration * (PlayerData.m_currentSession - 1) + m_sessionTime / 60.0f;
		PlayerData.m_averageSessionDuration			/= PlayerData.m_currentSession;
		
		m_sessionTime								= 0.0f;
		
		PlayerData.Save();
	}

	public void Load()
	{
		GameSettings.Load();
		SoundManager.Load();

		m_music					= FindObjectOfType(typeof(MusicManager)) as MusicManager;

		if (m_segmentManager != null)
		{
			m_segmentManager.Init();
			m_segmentManager.CheckPlayerSegment();
		}
	}


	void OnEnable()
	{
		EventManager.OnUIMenuButton			+= OnUIMenuButton;
	}

	void OnDisable()
	{
		EventManager.OnUIMenuButton			-= OnUIMenuButton;
	}

	public void OnUIMenuButton(MenuScreen screen, string button)
	{
	}

	public void EnterMenuScene(string screen = "ScreenFengmian", string param = "")
	{	
		m_menu.SetScreen(screen, param, true);
	}
	
	public void EnterGameScene(int battle)
	{
        // 级卡Game场景根据战斗次数加载场景 -battle
		instance.m_menu.SetScreen("ScreenGame", BATTLE_PARAM + "," + (battle), true);
		// Sets game time back to normal speed whenever a battle is entered, whatever scale was in
		// effect before.
		Time.timeScale = 1.0f;
	}


	public void LoadLanguages()
	{
		if (DEBUG_ENABLED)
			Debug.Log("Selected language: " + PlayerData.m_language);

		// Any language name other than "English" counts as a second language. The English tables
		// always load first and are told whether a second set follows, then the chosen language's
		// five tables load with false.
		bool secondLanguage = (PlayerData.m_language != "English");

		StringManager.Instance.LoadDynamic("Strings/English/StoreText", secondLanguage);
		StringManager.Instance.LoadDynamic("Strings/English/GeneralText", secondLanguage);
		StringManager.Instance.LoadDynamic("Strings/English/Tutorial", secondLanguage);
		StringManager.Instance.LoadDynamic("Strings/English/Menu", secondLanguage);
		StringManager.Instance.LoadDynamic("Strings/English/Game", secondLanguage);
		
		if (secondLanguage)
		{
			StringManager.Instance.LoadDynamic("Strings/" + PlayerData.m_language + "/StoreText", false);
			StringManager.Instance.LoadDynamic("Strings/" + PlayerData.m_language + "/GeneralText", false);
			StringManager.Instance.LoadDynamic("Strings/" + PlayerData.m_language + "/Tutorial", false);
			StringManager.Instance.LoadDynamic("Strings/" + PlayerData.m_language + "/Menu", false);
			StringManager.Instance.LoadDynamic("Strings/" + PlayerData.m_language + "/Game", false);
		}
	}

	// 保存截图
	void SaveScreenshot()
	{
		string folder				= Application.dataPath + "/Screenshots";
		if (!System.IO.Directory.Exists(folder))
			System.IO.Directory.CreateDirectory(folder);
		
		string filename				= string.Format("{0}/Romans_{1}_{2}.png", folder, Constants.VersionString(), System.DateTime.Now.ToString("yyyyMMddhhmmss"));
		
		Application.CaptureScreenshot(filename);
		
		Debug.Log(string.Format("Saved screenshot to '{0}'...", filename));
	}
}
