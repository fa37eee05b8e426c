/*
 * Runs the in-battle HUD screen as a state machine over State. Update does per-frame work for the
 * current state, and SetState runs one-time entry actions for a new state. Pause, revive, purchase
 * and unlock callbacks often assign m_state directly, which skips those entry actions.
 * EventManager handlers are added in OnEnable and removed in OnDisable, and they feed battle
 * events into the screen. Show either returns to IDLE for a battle already in progress or starts
 * TRANSITION_IN, which slides the HUD in, calls BattleManager.StartGame, and waits in INITIAL for
 * the battle to go active. A battle ends through TRANSITION_OUT and GameOver, which shows the
 * normal result for indices below 100 and the gold-mode tally otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.AddScripts;
using UnityEngine;

/// <summary>
/// Awake stores the instance in the static Instance, so ScreenGame.Instance points at the last
/// ScreenGame to awake.
/// </summary>
public class ScreenGame : MenuScreen
{
	/// <summary>
	/// The member order matches the slots Awake fills in m_elementalButtons: 0 ice, 1 fire, 2
	/// earth, 3 wind.
	/// </summary>
	private enum ElementalButtonName
	{
		ICE,
		FIRE,
		EARTH,
		WIND
	}

	/// <summary>
	/// UpdateKillStreaks moves between these two values to show or hide the kill streak counter.
	/// </summary>
	public enum KillstreakState
	{
		HIDDEN,
		SHOWN
	}

	/// <summary>
	/// Update does per-frame work only in INITIAL, IDLE, IDLE_GOLDMODE, TRANSITION_IN,
	/// TRANSITION_OUT, REVIVE and TIMEUP_GOLDMODE. The other states wait for a button, event or
	/// callback to move on.
	/// </summary>
	public enum State
	{
		INITIAL,
		IDLE,
		IDLE_GOLDMODE,
		PAUSE,
		TRANSITION_IN,
		TRANSITION_OUT,
		TIMEUP_GOLDMODE,
		IDLE_JIASHIJIAN,
		IDLE_BEFORE_END_WIN,
		REVIVE,
		IDLE_BEFORE_END_LOSE,
		RESULT,
		PURCHASE,
		GAMEOVER
	}

	public const float FLASH_TIME = 0.2f;

	public const int PICKUP_GOLD_VALUE = 500;

	/// <summary>
	/// Length in seconds of the TRANSITION_OUT fade. It is measured in real time, so it still runs
	/// when Time.timeScale is 0.
	/// </summary>
	private const float TRANSITION_OVERLAY_TIME = 0.5f;

	private const string SOUND_ID_REVIVE = "REVIVE";

	private const string SOUND_ID_NO_MONEY = "NO_MONEY";

	private const string SOUND_ID_LIGHTNING_RECHARGE = "LIGHTNING_RECHARGE";

	private const string SOUND_ID_MANA_RECHARGE = "MANA_RECHARGE";

	/// <summary>
	/// Length in seconds of the TRANSITION_IN slide. It uses scaled time.
	/// </summary>
	private const float TRANSITION_IN_DURATION = 0.5f;

	/// <summary>
	/// Gold-mode reward multiplier. It starts at 1 and grows by m_GoldModeLiBaoShu in OnGamePaused.
	/// TeShuMoShiShengLi applies it, and DangQianHuangJinLabelGunDong and Tingzhigundong set it
	/// back to 1.
	/// </summary>
	private int m_Shuangbeijiangli = 1;

	/// <summary>
	/// Seconds left in gold mode. It counts down with scaled time only while in IDLE_GOLDMODE.
	/// </summary>
	public float m_GoldModeTimer = 30f;

	/// <summary>
	/// Countdown target in seconds. Entering IDLE_GOLDMODE copies it into m_GoldModeTimer, and
	/// IDLE_JIASHIJIAN rolls the countdown label from m_fromTime up to it.
	/// </summary>
	private int m_toTime = 30;

	public BattleManager m_session;

	/// <summary>
	/// Return state used only by BuyPause and BuyResume. It is kept apart from m_lastState, so a
	/// purchase opened during a pause does not overwrite the state the pause returns to.
	/// </summary>
	private State m_NowState;

	/// <summary>
	/// Current screen state. SetState assigns it and runs entry actions. Several callbacks assign
	/// it directly, which skips those actions.
	/// </summary>
	public State m_state;

	/// <summary>
	/// State to return to after pause, the store, or the fill and unlock callbacks. It is saved
	/// before leaving and restored without running entry actions.
	/// </summary>
	public State m_lastState;

	/// <summary>
	/// Follow-up state picked by the time-up dialog or by BuyTime and QuxiaoBuyTime.
	/// DeActiveTimeUpPanel applies it.
	/// </summary>
	public State m_NextState;

	public TweenPosition m_Tp_3DCamera;

	public List<TutorialScreen_Main> m_TutorialList = new List<TutorialScreen_Main>();

	public List<JinBiSprite> m_JinBiSpriteList = new List<JinBiSprite>();

	/// <summary>
	/// Rebuilt on every TRANSITION_IN frame from the selected character's nonzero ice, earth, fire
	/// and wind values, in that order. The first three entries take slots A, B and C.
	/// </summary>
	public List<Transform> m_MoFaIconList = new List<Transform>();

	private static readonly Vector3[] HEARTH_LOC = new Vector3[2]
	{
		new Vector3(176.4f, -172f, 0f),
		new Vector3(176.4f, -171.42f, 0f)
	};

	/// <summary>
	/// In these position pairs, index 0 is the rest position and index 1 is the off-screen position
	/// that TRANSITION_IN eases from.
	/// </summary>
	private static readonly Vector3[] TOP_LEFT_LOC = new Vector3[2]
	{
		new Vector3(13.18353f, -24.7782f, 0f),
		new Vector3(-323.4f, -24.7782f, 0f)
	};

	private static readonly Vector3[] TOP_RIGHT_LOC = new Vector3[2]
	{
		new Vector3(0f, 0f, 0f),
		new Vector3(350.72f, 0f, 0f)
	};

	/// <summary>
	/// Slot positions for the first, second and third entries of m_MoFaIconList. Entries after the
	/// third are not moved by the transition.
	/// </summary>
	private static readonly Vector3[] A_LOC = new Vector3[2]
	{
		new Vector3(-80f, -260f, 0f),
		new Vector3(80f, -260f, 0f)
	};

	private static readonly Vector3[] B_LOC = new Vector3[2]
	{
		new Vector3(-80f, -380f, 0f),
		new Vector3(200f, -380f, 0f)
	};

	private static readonly Vector3[] C_LOC = new Vector3[2]
	{
		new Vector3(-80f, -500f, 0f),
		new Vector3(320f, -500f, 0f)
	};

	/// <summary>
	/// The lightning effect most recently spawned by ShiFangDaZhao. It is destroyed 2 seconds after
	/// it spawns.
	/// </summary>
	public static GameObject m_ShanDian;

	/// <summary>
	/// Time since the last EnableOverlays call. UpdateIdle advances it and hides the overlay once
	/// it reaches FLASH_TIME.
	/// </summary>
	private float m_currentFlashTime;

	private bool m_overlayActive;

	private UISprite m_screenOverlay;

	/// <summary>
	/// Real-time timestamp of the previous TRANSITION_OUT frame, used to measure the fade without
	/// Time.timeScale.
	/// </summary>
	private float m_lastUpdate;

	/// <summary>
	/// Timer shared by several states. IDLE adds to it every frame, and TRANSITION_IN and
	/// TRANSITION_OUT reset it to 0 on entry and use it as their easing clock.
	/// </summary>
	private float m_timer;

	public Camera m_GUICamera;

	private UISprite m_dayProgressFront;

	private Transform m_dayProgressStart;

	private Transform m_dayProgressEnd;

	private float m_dayProgressTarget;

	/// <summary>
	/// Horizontal speed of the day progress marker, in world units per second. OnLevelDayStart sets
	/// it.
	/// </summary>
	private float m_dayProgressDelta;

	private KillstreakState m_killstreakState;

	private GameObject m_killstreakLabels;

	private UILabel m_killstreakCountFront;

	private UILabel m_killstreakTitle;

	private UILabel m_fillLightningPriceLabel;

	private ElementalButton[] m_elementalButtons;

	private Transform m_elementalButtonsOffPos;

	private Transform m_elementalButtonsOnPos;

	public UnityEngine.Object[] m_osfPrefabs;

	/// <summary>
	/// Instantiated overlay effects keyed by prefab name. Dictionary.Add in Awake throws if two
	/// prefabs share a name, and lookups by name throw if the key is absent.
	/// </summary>
	private Dictionary<string, Osf> m_osfs;

	private AISimulation m_sim;

	private Transform m_topLeftParent;

	private Transform m_topRightParent;

	/// <summary>
	/// Parsed from the Show parameter. Show and GameOver treat values below 100 as normal battles,
	/// and TRANSITION_IN shows the gold-mode countdown for values above 100.
	/// </summary>
	private int m_nextBattleIndex;

	public GameObject m_RevivePanel;

	public TweenScale m_TS_BigLightningButton;

	public UISprite m_BigLightningButtonSprite;

	/// <summary>
	/// Stays true for 3 seconds after ShiFangDaZhao, until ChongZhiDaZhao clears it. While it is
	/// set, big lightning clicks return early.
	/// </summary>
	public bool m_ZaiFangDaZhao;

	public UILabel m_DaZhaoShuLabel;

	private bool m_IsLightningUnLimited;

	/// <summary>
	/// Both flags are cleared in Show. When the mana flag is set, UpdateLightningAndMana keeps
	/// refilling the ground weapon.
	/// </summary>
	private bool m_IsManaUnLimited;

	public TweenScale m_TS_ChongNeng;

	public TweenAlpha m_TA_ChongNeng;

	public TweenAlpha m_TA_DaZhaoFaGuang;

	/// <summary>
	/// Win bonus chosen by BattleWinEndJiaJinBi from the lowest health reached. GameOver passes it
	/// to the normal result display.
	/// </summary>
	public int m_XueLiangJinBiJiangLi;

	public GameObject m_ProgressBar;

	public UILabel m_Countdown;

	private int m_fromTime;

	/// <summary>
	/// The timer value from the previous frame, used to find the frame on which the countdown
	/// crosses 10 seconds.
	/// </summary>
	public float m_LastFrameGoldModeTimer;

	public bool m_TeShuMoshiKaiShi;

	public GameObject m_TimeUpPanel;

	public TweenScale m_TS_ShuZiDongHua;

	public TweenScale m_TS_ShuZiDongHua2;

	public GameObject m_TeShuMoShiShengLi;

	public UILabel m_HuoDeHuangJinLabel;

	public UILabel m_DangQianHuangJinLabel;

	public UILabel m_ZongjijinbiLabel;

	public GameObject m_ShuangbeiLableGO;

	public int m_ShuangBeiCiShu;

	public GameObject m_GouMaiZhaoYunPanel;

	public GameObject m_YouXiShengLi;

	public GameObject m_YouXiShiBai;

	public GameObject m_BtnJiaXue;

	public GameObject m_BtnJiaLan;

	public DuangTeXiao m_BingTeXiao;

	public DuangTeXiao m_TuTeXiao;

	public DuangTeXiao m_HuoTeXiao;

	public DuangTeXiao m_FengTeXiao;

	public ScreenMap m_map;

	/// <summary>
	/// Number of big lightning releases in this battle. Show sets it to 0, and on a win it is
	/// compared with the trophy threshold.
	/// </summary>
	public int m_BiShaCiShu;

	public Transform m_StatsArea;

	public static ScreenGame Instance;

	public int M_Shuangbeijiangli
	{
		get
		{
			return m_Shuangbeijiangli;
		}
		set
		{
			m_Shuangbeijiangli = value;
		}
	}

	public void Button1OnPress()
	{
		EventManager.RaiseOnWeaponChange(1);
	}

	public void Button2OnPress()
	{
		EventManager.RaiseOnWeaponChange(2);
	}

	public void Button3OnPress()
	{
		EventManager.RaiseOnWeaponChange(3);
	}

	/// <summary>
	/// Finds the child widgets by name and builds one ElementalButton per element. The area,
	/// cooldown ring and button come from matching children. It then instantiates the overlay
	/// effects.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		m_map = (FindObjectOfType(typeof(ScreenMap)) as ScreenMap);
		m_screenOverlay = UnityEx.FindChild(transform, "Overlay").GetComponent<UISprite>();
		m_dayProgressFront = UnityEx.FindChild(transform, "DayProgressFront").GetComponent<UISprite>();
		m_dayProgressStart = UnityEx.FindChild(transform, "DayProgressStart");
		m_dayProgressEnd = UnityEx.FindChild(transform, "DayProgressEnd");
		m_StatsArea = UnityEx.FindChild(transform, "StatsArea");
		m_dayProgressTarget = 0f;
		m_dayProgressDelta = 0f;
		// The counter group that gets toggled is the parent of the KillStreakLabels child, not the
		// child itself.
		m_killstreakLabels = UnityEx.FindChild(transform, "KillStreakLabels").parent.gameObject;
		m_killstreakCountFront = UnityEx.FindChild(transform, "LabelStreakCountFront").GetComponent<UILabel>();
		m_elementalButtons = new ElementalButton[4];
		Transform area = UnityEx.FindChild(transform, "IceElementalArea");
		m_elementalButtons[0] = new ElementalButton(area, UnityEx.FindChild(area, "Frontground").GetComponent<ZhuanQuan>(), UnityEx.FindChild(area, "IceElementalButton").GetComponent<UIImageButton>());
		area = UnityEx.FindChild(transform, "FireElementalArea");
		m_elementalButtons[1] = new ElementalButton(area, UnityEx.FindChild(area, "Frontground").GetComponent<ZhuanQuan>(), UnityEx.FindChild(area, "FireElementalButton").GetComponent<UIImageButton>());
		area = UnityEx.FindChild(transform, "EarthElementalArea");
		m_elementalButtons[2] = new ElementalButton(area, UnityEx.FindChild(area, "Frontground").GetComponent<ZhuanQuan>(), UnityEx.FindChild(area, "EarthElementalButton").GetComponent<UIImageButton>());
		area = UnityEx.FindChild(transform, "WindElementalArea");
		m_elementalButtons[3] = new ElementalButton(area, UnityEx.FindChild(area, "Frontground").GetComponent<ZhuanQuan>(), UnityEx.FindChild(area, "WindElementalButton").GetComponent<UIImageButton>());
		m_elementalButtonsOnPos = UnityEx.FindChild(transform, "ElementalButtonOnLocator");
		m_elementalButtonsOffPos = UnityEx.FindChild(transform, "ElementalButtonOffLocator");
		m_osfs = new Dictionary<string, Osf>();
		// Each effect is parented under this screen before its local position is copied from the
		// prefab, so the prefab offset becomes relative to the screen. Each effect then starts
		// hidden.
		foreach (UnityEngine.Object prefab in m_osfPrefabs)
		{
			m_osfs.Add(prefab.name, (UnityEngine.Object.Instantiate(prefab) as GameObject).GetComponent<Osf>());
			m_osfs[prefab.name].transform.parent = transform;
			m_osfs[prefab.name].transform.localScale = Vector3.one;
			m_osfs[prefab.name].transform.localPosition = (prefab as GameObject).transform.localPosition;
			m_osfs[prefab.name].Hide();
		}
		m_topLeftParent = UnityEx.FindChild(transform, "TopLeftArea");
		m_topRightParent = UnityEx.FindChild(transform, "TopRightArea");
		Instance = this;
	}

	/// <summary>
	/// These subscriptions are paired one to one with the removals in OnDisable. Keep the two lists
	/// matched so that re-enabling does not subscribe a handler twice and a disabled screen gets no
	/// events.
	/// </summary>
	public override void OnEnable()
	{
		base.OnEnable();
		EventManager.OnLevelDayStart += OnLevelDayStart;
		EventManager.OnBattleOver += OnBattleOver;
		EventManager.OnEnemyPickup += OnEnemyPickup;
		EventManager.OnGamePaused += OnGamePaused;
		EventManager.OnEnemyTookCriticalDamage += OnEnemyTookCriticalDamage;
		EventManager.OnPlayerTookDamage += OnPlayerTookDamage;
		EventManager.OnStoreCrystalsTransactionComplete += OnStoreCrystalsTransactionComplete;
		EventManager.OnShowBuySuccessOsf += OnShowBuySuccessOsf;
		EventManager.OnFillLightning += OnFillLightning;
		EventManager.OnRevive += OnRevive;
		EventManager.OnLightningUnlimited += OnLightningUnlimited;
		EventManager.OnManaUnlimited += OnManaUnlimited;
		EventManager.OnFireUnlocked += OnFireUnlocked;
		EventManager.OnEarthUnlocked += OnEarthUnlocked;
		EventManager.OnChongNeng += DaZhaoChongNeng;
		EventManager.OnShowTutorial += ShowTutorial;
		EventManager.OnHideTutorial += HideTutorial;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		// Stops the button pulse and cancels the label rolls that TeShuMoShiShengLi scheduled with
		// Invoke, so none of them fire after the screen is disabled.
		m_TS_BigLightningButton.Reset();
		m_TS_BigLightningButton.enabled = false;
		CancelInvoke("HuoDeHuangJinLabelGunDong");
		CancelInvoke("ZongjHuangjinLabelGunDong");
		CancelInvoke("DangQianHuangJinLabelGunDong");
		EventManager.OnLevelDayStart -= OnLevelDayStart;
		EventManager.OnBattleOver -= OnBattleOver;
		EventManager.OnEnemyPickup -= OnEnemyPickup;
		EventManager.OnGamePaused -= OnGamePaused;
		EventManager.OnEnemyTookCriticalDamage -= OnEnemyTookCriticalDamage;
		EventManager.OnPlayerTookDamage -= OnPlayerTookDamage;
		EventManager.OnStoreCrystalsTransactionComplete -= OnStoreCrystalsTransactionComplete;
		EventManager.OnShowBuySuccessOsf -= OnShowBuySuccessOsf;
		EventManager.OnFillLightning -= OnFillLightning;
		EventManager.OnRevive -= OnRevive;
		EventManager.OnLightningUnlimited -= OnLightningUnlimited;
		EventManager.OnManaUnlimited -= OnManaUnlimited;
		EventManager.OnFireUnlocked -= OnFireUnlocked;
		EventManager.OnEarthUnlocked -= OnEarthUnlocked;
		EventManager.OnChongNeng -= DaZhaoChongNeng;
		EventManager.OnShowTutorial -= ShowTutorial;
		EventManager.OnHideTutorial -= HideTutorial;
	}

	/// <summary>
	/// Backgrounding the app pauses the game, except in PURCHASE, REVIVE and TIMEUP_GOLDMODE. A
	/// dialog holds time at 0 in those states.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if (pause && m_state != State.PURCHASE && m_state != State.REVIVE && m_state != State.TIMEUP_GOLDMODE)
		{
			PauseGame();
		}
	}

	/// <summary>
	/// The param is "pause" when returning from the pause screen, or a comma-separated string
	/// containing "Battle" whose second field is the battle index. For example, "Battle,7" loads
	/// arena 7. Any other string skips both branches.
	/// </summary>
	public override void Show(string param = null)
	{
		EventManager.Goumaishijian();
		// Looks up the BattleManager lazily on the first Show, then keeps reusing it.
		if (m_session == null)
		{
			m_session = (FindObjectOfType(typeof(BattleManager)) as BattleManager);
		}
		base.Show(param);
		Debug.Log("dang qian guan shi" + PlayerData.m_currentBattle);
		// Coming back in REVIVE or TIMEUP_GOLDMODE, for example from the pause screen, reopens
		// that state's dialog instead of hiding its panel.
		if (m_state == State.REVIVE)
		{
			ConnectEclipseCtrl.Instance.ShowShibaitanchu();
		}
		else
		{
			m_RevivePanel.SetActiveRecursively(false);
		}
		if (m_state == State.TIMEUP_GOLDMODE)
		{
			ConnectEclipseCtrl.Instance.ShowTeshujieshu();
		}
		else
		{
			m_TimeUpPanel.SetActive(false);
		}
		m_TeShuMoShiShengLi.SetActive(false);
		ResetScreen();
		// Big lightning becomes available from battle 6 onward, and the unlock is stored in
		// PlayerData.
		if (PlayerData.m_currentBattle > 5 && !PlayerData.m_CanUseDaZhao)
		{
			PlayerData.m_CanUseDaZhao = true;
		}
		m_ZaiFangDaZhao = false;
		m_DaZhaoShuLabel.text = PlayerData.m_DaZhaoGeShu.ToString();
		if (PlayerData.m_DaZhaoGeShu <= 0)
		{
			m_BigLightningButtonSprite.spriteName = "UI_sanguo_sha01";
			m_TA_DaZhaoFaGuang.gameObject.SetActive(true);
		}
		else
		{
			m_BigLightningButtonSprite.spriteName = "UI_sanguo_sha01";
			m_TA_DaZhaoFaGuang.gameObject.SetActive(true);
		}
		m_TS_ChongNeng.enabled = false;
		m_TS_ChongNeng.Reset();
		m_TA_ChongNeng.enabled = false;
		m_TA_ChongNeng.Reset();
		m_TS_ChongNeng.gameObject.SetActiveRecursively(false);
		m_BingTeXiao.Reset();
		m_TuTeXiao.Reset();
		m_HuoTeXiao.Reset();
		m_FengTeXiao.Reset();
		m_GouMaiZhaoYunPanel.SetActive(false);
		m_YouXiShengLi.SetActive(false);
		m_YouXiShiBai.SetActive(false);
		for (int i = 0; i < m_TutorialList.Count; i++)
		{
			m_TutorialList[i].gameObject.SetActive(false);
		}
		EventManager.RaiseOnUpdateLabel(0);
		m_IsLightningUnLimited = false;
		m_IsManaUnLimited = false;
		// WeaponSet runs only on a fresh entry, so resuming from pause keeps the current weapon
		// setup.
		if (param != "pause")
		{
			PlayerManager.Instance.WeaponSet();
		}
		ScreenGameCtrl.Instance.SetHeadPhoto(PlayerManager.Instance.m_SelectWuJiangNum);
		if (param == "pause")
		{
			m_session.m_player.m_input_active = true;
			GameManager.instance.m_music.Play(MusicManager.Track.GAME);
		}
		else if (param.Contains("Battle"))
		{
			m_nextBattleIndex = int.Parse(param.Split(',')[1]);
			m_session.ChangeArena(m_nextBattleIndex);
			ScreenGameCtrl.Instance.HiddenGameOver();
		}
		// The progress marker is moved to its start only when the battle manager is idle, which
		// means a new battle is about to begin.
		if (m_session.State == BattleManager.BattleState.IDLE)
		{
			m_dayProgressFront.transform.position = m_dayProgressStart.transform.position;
		}
		// A battle still running means this is a resume. The screen goes to IDLE and skips the
		// new-battle setup below.
		if (m_session.State != BattleManager.BattleState.IDLE)
		{
			SetState(State.IDLE);
			return;
		}
		Time.timeScale = 1f;
		m_TS_ShuZiDongHua.Reset();
		m_TS_ShuZiDongHua.enabled = false;
		m_TS_ShuZiDongHua2.Reset();
		m_TS_ShuZiDongHua2.enabled = false;
		// The health and mana purchase buttons are shown only for normal battles, with index below
		// 100.
		bool isNormalBattle = m_nextBattleIndex < 100;
		m_BtnJiaXue.SetActive(isNormalBattle);
		m_BtnJiaLan.SetActive(isNormalBattle);
		EventManager.RaiseOnHideJinBiSprite();
		ScreenGameCtrl.Instance.m_TongJiGold = 0;
		EventManager.RaiseOnUpdateLabel(0);
		m_BiShaCiShu = 0;
		// Entering a stage past the highest stage won (saved as shengliguanqia) shows the enemy
		// intro through GameStart after 1 second. TRANSITION_IN then starts from the
		// BtnJixuchuangguan click instead of here.
		if (UiCtrl.Instance.GetNowGuanqia() > PlayerPrefs.GetInt("shengliguanqia") && m_nextBattleIndex < 100)
		{
			Invoke("GameStart", 1f);
		}
		else
		{
			SetState(State.TRANSITION_IN);
		}
	}

	/// <summary>
	/// Disables every BoxCollider under this screen and then shows the tutorial panels whose number
	/// matches. GetComponentsInChildren skips inactive objects, so panels activated afterward keep
	/// their colliders.
	/// </summary>
	private void ShowTutorial(float tutorialNum)
	{
		GlobalMethod.Instance.m_JiaoChengZhong = true;
		foreach (Collider collider in gameObject.GetComponentsInChildren<BoxCollider>())
		{
			collider.enabled = false;
		}
		for (int j = 0; j < m_TutorialList.Count; j++)
		{
			if (m_TutorialList[j].m_TutorialStateNum == tutorialNum)
			{
				m_TutorialList[j].Show();
			}
		}
	}

	/// <summary>
	/// Reverses ShowTutorial: it clears the tutorial flag, re-enables the BoxColliders on active
	/// children, and hides the matching panels.
	/// </summary>
	private void HideTutorial(float tutorialNum)
	{
		GlobalMethod.Instance.m_JiaoChengZhong = false;
		foreach (Collider collider in gameObject.GetComponentsInChildren<BoxCollider>())
		{
			collider.enabled = true;
		}
		for (int j = 0; j < m_TutorialList.Count; j++)
		{
			if (m_TutorialList[j].m_TutorialStateNum == tutorialNum)
			{
				m_TutorialList[j].Hide();
			}
		}
	}

	private void GameStart()
	{
		if (DibingshuomingCtrl.Instance != null)
		{
			DibingshuomingCtrl.Instance.ShowDibingshuoming();
		}
	}

	/// <summary>
	/// Ignored during the tutorial or when already paused or over. It saves m_lastState for
	/// OnGamePaused. Clearing m_GoldModeLiBaoShu means only purchases made during this pause extend
	/// gold mode.
	/// </summary>
	private void PauseGame()
	{
		if (!m_session.m_tutorial && m_state != State.PAUSE && m_state != State.GAMEOVER)
		{
			m_lastState = m_state;
			GlobalMethod.Instance.m_GoldModeLiBaoShu = 0;
			SetState(State.PAUSE);
		}
	}

	/// <summary>
	/// Hides every overlay effect along with the screen, so none stays visible when the screen
	/// comes back.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		foreach (KeyValuePair<string, Osf> osf in m_osfs)
		{
			osf.Value.Hide();
		}
	}

	public override void Update()
	{
		base.Update();
		// Escape is handled by priority. Outside the tutorial and dialogs it pauses. In the
		// tutorial it acts as the OK button. In PURCHASE it goes straight to IDLE.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!m_session.m_tutorial && m_state != State.PURCHASE && m_state != State.REVIVE && m_state != State.TIMEUP_GOLDMODE)
			{
				PauseGame();
			}
			else if (m_session.m_tutorial)
			{
				EventManager.RaiseOnTutorialOkPressed();
			}
			else if (m_state == State.PURCHASE)
			{
				SetState(State.IDLE);
			}
		}
		switch (m_state)
		{
		case State.INITIAL:
			// Waits for the battle manager to report an active normal or gold-mode battle.
			// m_lastState is set after SetState, so a later restore returns to INITIAL.
			if (m_session.State == BattleManager.BattleState.ACTIVE)
			{
				SetState(State.IDLE);
				m_lastState = State.INITIAL;
			}
			if (m_session.State == BattleManager.BattleState.GOLDMODE_ACTIVE)
			{
				SetState(State.IDLE_GOLDMODE);
			}
			break;
		case State.IDLE:
			m_timer += Time.deltaTime;
			UpdateIdle();
			break;
		case State.IDLE_GOLDMODE:
			// The label shows the timer rounded up, so 9.2 seconds displays as "10".
			m_Countdown.text = Mathf.CeilToInt(m_GoldModeTimer).ToString();
			if (m_GoldModeTimer > 0f)
			{
				m_GoldModeTimer -= Time.deltaTime;
			}
			else
			{
				m_TS_ShuZiDongHua.Reset();
				m_TS_ShuZiDongHua.enabled = false;
				SetState(State.TIMEUP_GOLDMODE);
			}
			// Starts the number pulse once, on the frame the timer drops from above 10 to 10 or
			// less. If a time extension lifts it back above 10, the pulse stops.
			if (m_GoldModeTimer <= 10f && m_LastFrameGoldModeTimer > 10f)
			{
				ShuZiDongHua();
			}
			else if (m_GoldModeTimer > 10f && m_TS_ShuZiDongHua.enabled)
			{
				m_TS_ShuZiDongHua.Reset();
				m_TS_ShuZiDongHua.enabled = false;
			}
			m_LastFrameGoldModeTimer = m_GoldModeTimer;
			break;
		case State.IDLE_JIASHIJIAN:
			break;
		case State.PAUSE:
			break;
		case State.TRANSITION_OUT:
		{
			// Real time is used because time may be frozen. The overlay alpha rises linearly from
			// 0 to 1 over 0.5 seconds, so it reads 0.5 at 0.25 seconds.
			float elapsed = Time.realtimeSinceStartup - m_lastUpdate;
			m_lastUpdate = Time.realtimeSinceStartup;
			m_timer += elapsed;
			m_screenOverlay.alpha = Easing.Apply(0f, 1f, m_timer, TRANSITION_OVERLAY_TIME, EasingType.LINEAR);
			// When the fade completes, the overlay is hidden and GameOver runs.
			if (m_timer >= TRANSITION_OVERLAY_TIME)
			{
				m_screenOverlay.gameObject.SetActive(false);
				GameOver();
			}
			break;
		}
		case State.TRANSITION_IN:
		{
			m_timer += Time.deltaTime;
			// The top bar slides down from y 100 to 0, and the corner groups slide from index 1 to
			// index 0, all with quadratic easing over TRANSITION_IN_DURATION.
			ScreenGameCtrl.Instance.TopTran.localPosition = Easing.Apply(new Vector3(0f, 100f, 0f), new Vector3(0f, 0f, 0f), m_timer, TRANSITION_IN_DURATION, EasingType.IN_QUADRATIC);
			m_topLeftParent.localPosition = Easing.Apply(TOP_LEFT_LOC[1], TOP_LEFT_LOC[0], m_timer, TRANSITION_IN_DURATION, EasingType.IN_QUADRATIC);
			m_topRightParent.localPosition = Easing.Apply(TOP_RIGHT_LOC[1], TOP_RIGHT_LOC[0], m_timer, TRANSITION_IN_DURATION, EasingType.IN_QUADRATIC);
			// The list is rebuilt every frame in case the selected character changes. For example,
			// a character with zero ice and nonzero earth, fire and wind places earth in A, fire
			// in B and wind in C.
			m_MoFaIconList.Clear();
			if (PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_IceTime != 0)
			{
				m_MoFaIconList.Add(m_elementalButtons[0].parent);
			}
			if (PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_EarthTime != 0)
			{
				m_MoFaIconList.Add(m_elementalButtons[2].parent);
			}
			if (PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_FireDamage != 0)
			{
				m_MoFaIconList.Add(m_elementalButtons[1].parent);
			}
			if (PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_WindDamage != 0)
			{
				m_MoFaIconList.Add(m_elementalButtons[3].parent);
			}
			for (int j = 0; j < m_MoFaIconList.Count; j++)
			{
				if (j == 0)
				{
					m_MoFaIconList[j].localPosition = Easing.Apply(A_LOC[1], A_LOC[0], m_timer, TRANSITION_IN_DURATION, EasingType.IN_QUADRATIC);
				}
				else if (j == 1)
				{
					m_MoFaIconList[j].localPosition = Easing.Apply(B_LOC[1], B_LOC[0], m_timer, TRANSITION_IN_DURATION, EasingType.IN_QUADRATIC);
				}
				else if (j == 2)
				{
					m_MoFaIconList[j].localPosition = Easing.Apply(C_LOC[1], C_LOC[0], m_timer, TRANSITION_IN_DURATION, EasingType.IN_QUADRATIC);
				}
			}
			// Gold-mode battles swap the progress bar for a countdown label that starts at "30".
			bool isGoldModeBattle = m_nextBattleIndex > 100;
			m_ProgressBar.SetActive(!isGoldModeBattle);
			m_Countdown.gameObject.SetActive(isGoldModeBattle);
			m_Countdown.text = "30";
			// Once the slide finishes, the battle is started with the parsed index and the screen
			// waits in INITIAL for it to become active.
			if (m_timer >= TRANSITION_IN_DURATION)
			{
				m_session.StartGame(m_nextBattleIndex);
				SetState(State.INITIAL);
			}
			break;
		}
		case State.PURCHASE:
			break;
		case State.IDLE_BEFORE_END_WIN:
			break;
		case State.REVIVE:
			// Time is held at 0 on every frame while the revive or time-up dialog is open. Leaving
			// the state is the only way to resume.
			Time.timeScale = 0f;
			break;
		case State.TIMEUP_GOLDMODE:
			Time.timeScale = 0f;
			break;
		case State.IDLE_BEFORE_END_LOSE:
			break;
		}
	}

	/// <summary>
	/// Sets m_state before the entry actions run, so anything called from them already sees the new
	/// state.
	/// </summary>
	public void SetState(State state)
	{
		m_state = state;
		switch (m_state)
		{
		case State.INITIAL:
		{
			ResetScreen();
			// The battle start effect is the one overlay effect shown with the session passed in.
			m_osfs["BattleStartOsf"].Show(m_session);
			m_topLeftParent.localPosition = TOP_LEFT_LOC[0];
			m_topRightParent.localPosition = TOP_RIGHT_LOC[0];
			UpdateElementalButtons(false, true);
			break;
		}
		case State.GAMEOVER:
			NGUITools.SetActive(m_killstreakLabels.gameObject, false);
			m_topLeftParent.localPosition = TOP_LEFT_LOC[0];
			m_topRightParent.localPosition = TOP_RIGHT_LOC[0];
			UpdateElementalButtons(false, true);
			break;
		case State.IDLE:
			break;
		case State.IDLE_GOLDMODE:
			// Starts the gold board and restarts the countdown from m_toTime, which is 30 unless
			// an extension raised it.
			DaJinBi.Instance.GameStart();
			m_GoldModeTimer = m_toTime;
			Time.timeScale = 1f;
			break;
		case State.IDLE_JIASHIJIAN:
			// Rolls the countdown label from m_fromTime to m_toTime over 1 second. Update does
			// nothing in this state, and SetStateToGoldMode later restarts the countdown from
			// m_toTime.
			Time.timeScale = 1f;
			m_TS_ShuZiDongHua2.Reset();
			m_TS_ShuZiDongHua2.enabled = true;
			GlobalMethod.Instance.ClearAllGunDong();
			GlobalMethod.Instance.GunDong(m_fromTime, m_toTime, 1f, m_Countdown);
			break;
		case State.TIMEUP_GOLDMODE:
		{
			// Deactivates every active gold sprite in the stats area before the time-up dialog
			// opens.
			JinBiSprite[] jinBiSprites = m_StatsArea.GetComponentsInChildren<JinBiSprite>();
			for (int i = 0; i < jinBiSprites.Length; i++)
			{
				jinBiSprites[i].SetInactive();
			}
			ConnectEclipseCtrl.Instance.ShowTeshujieshu();
			break;
		}
		case State.PAUSE:
			// Turns off input and music before switching to the pause screen. The pause screen
			// later returns here through Show("pause").
			m_session.m_player.m_input_active = false;
			GameManager.instance.m_music.Pause();
			m_menuManager.SetScreen("ScreenPause", "pause", false);
			break;
		case State.TRANSITION_OUT:
			m_screenOverlay.gameObject.SetActive(true);
			// Takes the real-time stamp now, so the first fade frame measures only one frame of
			// elapsed time.
			m_timer = 0f;
			DaJinBi.Instance.GameOver();
			m_Countdown.gameObject.SetActive(false);
			m_lastUpdate = Time.realtimeSinceStartup;
			break;
		case State.TRANSITION_IN:
		{
			// The index is zero-padded to three digits, so battle 7 is reported as "begin,007".
			GlobalMethod.Instance.CallAndroid("DCLevelCount", "begin," + m_nextBattleIndex.ToString().PadLeft(3, '0'));
			UiCtrl.Instance.SetLuoyeLizi(true);
			m_topLeftParent.localPosition = TOP_LEFT_LOC[1];
			m_topRightParent.localPosition = TOP_RIGHT_LOC[1];
			// All four skill areas are parked at x 2000, off screen, until the TRANSITION_IN
			// frames ease the used ones into their slots.
			m_elementalButtons[0].parent.localPosition = new Vector3(2000f, 0f, 0f);
			m_elementalButtons[2].parent.localPosition = new Vector3(2000f, 0f, 0f);
			m_elementalButtons[1].parent.localPosition = new Vector3(2000f, 0f, 0f);
			m_elementalButtons[3].parent.localPosition = new Vector3(2000f, 0f, 0f);
			m_timer = 0f;
			// One UpdateIdle pass fills the HUD with current values before the slide starts.
			UpdateIdle();
			UpdateElementalButtons(true, false);
			break;
		}
		case State.PURCHASE:
			break;
		case State.IDLE_BEFORE_END_WIN:
		{
			// Loads the victory animation, restarts its sprite animations, sets the win bonus, and
			// awards trophies. Trophy keys are the battle number plus a suffix, such as
			// "12_Combo". All four keys must exist for every battle, or the lookup throws.
			GameObject endOsf = Instantiate(Resources.Load("Menus/OSFS/BattleEndVictoryOsf(new)")) as GameObject;
			UISpriteAnimation[] animations = endOsf.transform.GetComponentsInChildren<UISpriteAnimation>();
			for (int j = 0; j < animations.Length; j++)
			{
				animations[j].Reset();
			}
			BattleWinEndJiaJinBi();
			// Each trophy is granted at most once because its flag is set. Combo needs the best
			// kill streak at or above the threshold. BiSha needs enough big lightning releases.
			// Compelete is granted on any win whose threshold is nonzero. WuShang needs the lowest
			// health at or above its threshold.
			if (m_session.m_killstreakMax >= GlobalMethod.Instance.GetJiangBei(m_session.m_currentBattle).m_ComboTiaoJian && !PlayerData.m_JiangBeiHuoDeDic[m_session.m_currentBattle.ToString() + "_Combo"])
			{
				PlayerData.m_JiangBeiHuoDeDic[m_session.m_currentBattle.ToString() + "_Combo"] = true;
				PlayerData.m_JiangBeiShu += GlobalMethod.Instance.GetJiangBei(m_session.m_currentBattle).m_ComboJiangLi;
			}
			if (m_BiShaCiShu >= GlobalMethod.Instance.GetJiangBei(m_session.m_currentBattle).m_BiShaTiaoJian && !PlayerData.m_JiangBeiHuoDeDic[m_session.m_currentBattle.ToString() + "_BiSha"])
			{
				PlayerData.m_JiangBeiHuoDeDic[m_session.m_currentBattle.ToString() + "_BiSha"] = true;
				PlayerData.m_JiangBeiShu += GlobalMethod.Instance.GetJiangBei(m_session.m_currentBattle).m_BiShaJiangLi;
			}
			if (!PlayerData.m_JiangBeiHuoDeDic[m_session.m_currentBattle.ToString() + "_Compelete"] && GlobalMethod.Instance.GetJiangBei(m_session.m_currentBattle).m_CompeleteTiaoJian != 0)
			{
				PlayerData.m_JiangBeiHuoDeDic[m_session.m_currentBattle.ToString() + "_Compelete"] = true;
				PlayerData.m_JiangBeiShu += GlobalMethod.Instance.GetJiangBei(m_session.m_currentBattle).m_CompeleteJiangLi;
			}
			if (!PlayerData.m_JiangBeiHuoDeDic[m_session.m_currentBattle.ToString() + "_WuShang"] && GlobalMethod.Instance.GetJiangBei(m_session.m_currentBattle).m_WuShangTiaoJian <= m_session.m_ZuiDiXueLiang)
			{
				PlayerData.m_JiangBeiHuoDeDic[m_session.m_currentBattle.ToString() + "_WuShang"] = true;
				PlayerData.m_JiangBeiShu += GlobalMethod.Instance.GetJiangBei(m_session.m_currentBattle).m_WuShangJiangLi;
			}
			UISprite[] sprites = endOsf.transform.GetComponentsInChildren<UISprite>();
			for (int k = 0; k < sprites.Length; k++)
			{
				sprites[k].MakePixelPerfect();
			}
			endOsf.transform.parent = transform;
			endOsf.transform.localPosition = Vector3.zero;
			endOsf.transform.localScale = Vector3.one;
			// The end animation removes itself after 2 seconds, and nothing else holds a reference
			// to it.
			UnityEngine.Object.Destroy(endOsf, 2f);
			break;
		}
		case State.REVIVE:
			ConnectEclipseCtrl.Instance.ShowShibaitanchu();
			break;
		case State.IDLE_BEFORE_END_LOSE:
		{
			// Same setup as the victory animation, but placed 200 units higher at double scale,
			// with no rewards.
			GameObject endOsf = Instantiate(Resources.Load("Menus/OSFS/BattleEndDefeatOsf(new)")) as GameObject;
			UISpriteAnimation[] animations = endOsf.transform.GetComponentsInChildren<UISpriteAnimation>();
			for (int j = 0; j < animations.Length; j++)
			{
				animations[j].Reset();
			}
			UISprite[] sprites = endOsf.transform.GetComponentsInChildren<UISprite>();
			for (int k = 0; k < sprites.Length; k++)
			{
				sprites[k].MakePixelPerfect();
			}
			endOsf.transform.parent = transform;
			endOsf.transform.localPosition = new Vector3(0f, 200f, 0f);
			endOsf.transform.localScale = new Vector3(2f, 2f, 1f);
			UnityEngine.Object.Destroy(endOsf, 2f);
			break;
		}
		}
	}

	public void SetStateToGoldMode()
	{
		SetState(State.IDLE_GOLDMODE);
	}

	/// <summary>
	/// Restarts the countdown pulse tween from its beginning.
	/// </summary>
	private void ShuZiDongHua()
	{
		m_TS_ShuZiDongHua.Reset();
		m_TS_ShuZiDongHua.enabled = true;
	}

	/// <summary>
	/// Bonus tiers by lowest health: 100 gives 50, 80 to 99 gives 20, 60 to 79 gives 10, and
	/// anything lower gives 5. For example, 72 gives 10.
	/// </summary>
	private void BattleWinEndJiaJinBi()
	{
		if (m_session.m_ZuiDiXueLiang == 100)
		{
			m_XueLiangJinBiJiangLi = 50;
		}
		else if (m_session.m_ZuiDiXueLiang >= 80 && m_session.m_ZuiDiXueLiang < 100)
		{
			m_XueLiangJinBiJiangLi = 20;
		}
		else if (m_session.m_ZuiDiXueLiang >= 60 && m_session.m_ZuiDiXueLiang < 80)
		{
			m_XueLiangJinBiJiangLi = 10;
		}
		else
		{
			m_XueLiangJinBiJiangLi = 5;
		}
	}

	/// <summary>
	/// Returns to the saved state without running entry actions and resumes time. The argument is
	/// not read.
	/// </summary>
	private void OnFireUnlocked(bool IsUnlocked)
	{
		m_state = m_lastState;
		Time.timeScale = 1f;
	}

	private void OnEarthUnlocked(bool IsUnlocked)
	{
		m_state = m_lastState;
		Time.timeScale = 1f;
	}

	private void ResetScreen()
	{
		NGUITools.SetActive(m_killstreakLabels.gameObject, false);
		DisableOverlays();
	}

	/// <summary>
	/// Each IDLE frame advances the progress bar, mana refill and kill streak. After FLASH_TIME
	/// (0.2 seconds) has passed since EnableOverlays, the flash overlay is hidden.
	/// </summary>
	private void UpdateIdle()
	{
		UpdateLevelProgress();
		UpdateLightningAndMana();
		UpdateKillStreaks();
		if (m_overlayActive)
		{
			if (m_currentFlashTime < FLASH_TIME)
			{
				m_currentFlashTime += Time.deltaTime;
			}
			else
			{
				DisableOverlays();
			}
		}
	}

	/// <summary>
	/// When unlimited mana is on, the ground weapon is refilled on any frame its ammo falls below
	/// 100.
	/// </summary>
	private void UpdateLightningAndMana()
	{
		if (m_IsManaUnLimited && m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].ammo < 100f)
		{
			m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].Fill();
		}
	}

	private void OnLightningUnlimited()
	{
		m_IsLightningUnLimited = true;
	}

	private void OnManaUnlimited()
	{
		m_IsManaUnLimited = true;
	}

	/// <summary>
	/// Moves the marker right by speed times frame time until it reaches the end marker's x, then
	/// stops moving it.
	/// </summary>
	public void UpdateLevelProgress()
	{
		if (m_dayProgressFront.transform.position.x < m_dayProgressEnd.transform.position.x)
		{
			m_dayProgressFront.transform.Translate(Time.deltaTime * m_dayProgressDelta, 0f, 0f);
		}
	}

	public void UpdateElementalButtons(bool reset = false, bool resetPosition = true)
	{
	}

	public void ShowOsf(string osfName)
	{
		m_osfs[osfName].Show();
	}

	/// <summary>
	/// Converts a world point to a screen point with the main camera, then to GUI world space with
	/// the GUI camera. Dividing by the GUI root scale gives local units. For example, with root
	/// scale 0.0025, world x 0.5 becomes local x 200.
	/// </summary>
	public void ShowOsfAtPosition(string osfName, Vector3 position)
	{
		Vector3 v = Camera.main.WorldToScreenPoint(position);
		v = m_GUICamera.ScreenToWorldPoint(v);
		v.x /= m_GUICamera.transform.parent.localScale.x;
		v.y /= m_GUICamera.transform.parent.localScale.y;
		m_osfs[osfName].transform.localPosition = v;
		m_osfs[osfName].Show();
	}

	/// <summary>
	/// With a minimum of 3, the counter appears one frame after the streak reaches 3. When the
	/// streak drops to 0, the next frame's HIDDEN branch hides the labels. A minimum of 0 or less
	/// never shows them.
	/// </summary>
	public void UpdateKillStreaks()
	{
		switch (m_killstreakState)
		{
		case KillstreakState.HIDDEN:
			if (m_session.m_killstreak >= m_session.m_showKillStreakMin && m_session.m_showKillStreakMin > 0)
			{
				m_killstreakState = KillstreakState.SHOWN;
			}
			else if (m_killstreakLabels.active)
			{
				NGUITools.SetActive(m_killstreakLabels.gameObject, false);
			}
			break;
		case KillstreakState.SHOWN:
			if (m_session.m_killstreak <= 0)
			{
				m_killstreakState = KillstreakState.HIDDEN;
				break;
			}
			m_killstreakCountFront.text = m_session.m_killstreak.ToString();
			m_killstreakLabels.SetActive(true);
			break;
		}
	}

	private void DisableOverlays()
	{
		NGUITools.SetActive(m_screenOverlay.gameObject, false);
	}

	public void OnShowBuySuccessOsf()
	{
		Purchase.Instance.CreatBuySuccessOsf(transform);
	}

	public void FireLockEvent()
	{
	}

	public void EarthLockEvent()
	{
	}

	/// <summary>
	/// Returns to the saved state and resumes time. Only a successful fill plays the success effect
	/// and recharge sound and raises the lightning-filled event.
	/// </summary>
	public void OnFillLightning(bool isFillLightning)
	{
		m_state = m_lastState;
		Time.timeScale = 1f;
		if (isFillLightning)
		{
			OnShowBuySuccessOsf();
			SoundManager.PlaySound(GameManager.instance.audio, "LIGHTNING_RECHARGE", false, false, 0f);
			EventManager.RaiseOnLightningFilled();
		}
	}

	/// <summary>
	/// On success it resumes time, sets m_state to IDLE directly, puts the battle manager back to
	/// its previous state, and restores full health and weapon ammo. It then fires a free big
	/// lightning, which uses IDLE to hit the enemies.
	/// </summary>
	public void OnRevive(bool isRevive)
	{
		if (isRevive)
		{
			Time.timeScale = 1f;
			OnShowBuySuccessOsf();
			m_state = State.IDLE;
			m_session.m_player.m_input_active = true;
			m_session.State = m_session.m_LastState;
			m_RevivePanel.SetActiveRecursively(false);
			m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Hp = m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_MaxHp;
			m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].Fill();
			ShiFangDaZhao();
		}
	}

	/// <summary>
	/// Adds 3 charges and caps the total at 3, so 1 becomes 4 and is clamped to 3. A false argument
	/// fires big lightning without spending a charge.
	/// </summary>
	public void DaZhaoChongNeng(bool IsChongNeng = true)
	{
		if (IsChongNeng)
		{
			PlayerData.m_DaZhaoGeShu += 3;
			PlayerData.m_DaZhaoGeShu = ((PlayerData.m_DaZhaoGeShu <= 3) ? PlayerData.m_DaZhaoGeShu : 3);
			m_TS_ChongNeng.gameObject.SetActiveRecursively(true);
			m_TS_ChongNeng.enabled = true;
			m_TA_ChongNeng.enabled = true;
			m_TA_DaZhaoFaGuang.gameObject.SetActive(true);
			m_BigLightningButtonSprite.spriteName = "UI_sanguo_sha01";
			m_DaZhaoShuLabel.text = PlayerData.m_DaZhaoGeShu.ToString();
		}
		else
		{
			ShiFangDaZhao();
		}
	}

	/// <summary>
	/// Stops and hides the recharge effect that DaZhaoChongNeng turns on.
	/// </summary>
	private void ChongNengTeXiaoHuiFu()
	{
		m_TS_ChongNeng.enabled = false;
		m_TS_ChongNeng.Reset();
		m_TA_ChongNeng.enabled = false;
		m_TA_ChongNeng.Reset();
		m_TS_ChongNeng.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Rolls the earned-gold label up to the single-multiplier amount. m_TongJiGold was already
	/// multiplied in TeShuMoShiShengLi, so 900 at x3 rolls to 300. The label text must parse as an
	/// integer.
	/// </summary>
	private void HuoDeHuangJinLabelGunDong()
	{
		int from = int.Parse(m_HuoDeHuangJinLabel.text);
		int to = ((M_Shuangbeijiangli <= 1) ? PlayerData.m_TongJiGold : (PlayerData.m_TongJiGold / M_Shuangbeijiangli));
		GlobalMethod.Instance.GunDong(from, to, 1.5f, m_HuoDeHuangJinLabel);
	}

	/// <summary>
	/// Rolls the total label up to the full multiplied gold.
	/// </summary>
	private void ZongjHuangjinLabelGunDong()
	{
		int from = int.Parse(m_ZongjijinbiLabel.text);
		int to = PlayerData.m_TongJiGold;
		GlobalMethod.Instance.GunDong(from, to, 1.5f, m_ZongjijinbiLabel);
	}

	/// <summary>
	/// Runs 3 seconds into the tally. It rolls earned gold to 0 and the balance to the new total.
	/// With a multiplier above 1, it also rolls the total to 0 and resets the multiplier and the
	/// 30-second target.
	/// </summary>
	private void DangQianHuangJinLabelGunDong()
	{
		int huoDeFrom = int.Parse(m_HuoDeHuangJinLabel.text);
		int zongjiFrom = int.Parse(m_ZongjijinbiLabel.text);
		int dangQianFrom = int.Parse(m_DangQianHuangJinLabel.text);
		GlobalMethod.Instance.GunDong(huoDeFrom, 0L, 1.5f, m_HuoDeHuangJinLabel);
		GlobalMethod.Instance.GunDong(dangQianFrom, PlayerData.m_currencyGold, 1.5f, m_DangQianHuangJinLabel);
		if (M_Shuangbeijiangli > 1)
		{
			GlobalMethod.Instance.GunDong(zongjiFrom, 0L, 1.5f, m_ZongjijinbiLabel);
			M_Shuangbeijiangli = 1;
			m_toTime = 30;
		}
	}

	/// <summary>
	/// Counts the release and locks the button for 3 seconds. It spawns the lightning at the
	/// origin, plays the shake tween on the parent of the object named "Main Camera", and starts a
	/// 1.5-second damage budget on enemies in IDLE or on gold in IDLE_GOLDMODE. Other states get
	/// only the effects.
	/// </summary>
	public void ShiFangDaZhao()
	{
		m_BiShaCiShu++;
		m_ZaiFangDaZhao = true;
		Invoke("ChongZhiDaZhao", 3f);
		m_ShanDian = (UnityEngine.Object.Instantiate(Resources.Load("FX/JN-qp01/Prefab/JN-shandian")) as GameObject);
		m_ShanDian.transform.localPosition = Vector3.zero;
		UnityEngine.Object.Destroy(m_ShanDian, 2f);
		m_Tp_3DCamera = GameObject.Find("Main Camera").transform.parent.GetComponent<TweenPosition>();
		m_Tp_3DCamera.Reset();
		m_Tp_3DCamera.enabled = true;
		if (m_state == State.IDLE)
		{
			StartCoroutine("KillAllEnemy", 1.5f);
		}
		if (m_state == State.IDLE_GOLDMODE)
		{
			StartCoroutine("KillJinBi", 1.5f);
		}
	}

	private void ChongZhiDaZhao()
	{
		m_ZaiFangDaZhao = false;
	}

	/// <summary>
	/// At tutorial step 4 with the tutorial running, big lightning fires without spending a charge.
	/// Otherwise it spends one charge, and with no charges nothing happens. The BigLightningButton
	/// click in OnClick instead offers a purchase at 0 charges.
	/// </summary>
	public void BigLightningButtonOnClick()
	{
		if (m_ZaiFangDaZhao)
		{
			return;
		}
		Debug.Log("PlayerData.m_TutorialState is : " + PlayerData.m_TutorialState);
		Debug.Log("jiaochengzhong:  " + GlobalMethod.Instance.m_JiaoChengZhong);
		if (PlayerData.m_TutorialState == 4f && GlobalMethod.Instance.m_JiaoChengZhong)
		{
			m_TS_BigLightningButton.Reset();
			m_TS_BigLightningButton.enabled = true;
			ShiFangDaZhao();
		}
		else if (PlayerData.m_DaZhaoGeShu > 0)
		{
			PlayerData.m_DaZhaoGeShu--;
			m_DaZhaoShuLabel.text = PlayerData.m_DaZhaoGeShu.ToString();
			m_TS_BigLightningButton.Reset();
			m_TS_BigLightningButton.enabled = true;
			ShiFangDaZhao();
		}
	}

	public void SetBigLightningSpriteActive()
	{
		m_BigLightningButtonSprite.spriteName = "UI_sanguo_sha01";
	}

	public void SetBigLightningSpriteInActive()
	{
		m_BigLightningButtonSprite.spriteName = "UI_sanguo_sha01";
	}

	/// <summary>
	/// Dispatches on the button's name. Outside the tutorial and outside PURCHASE, every button in
	/// the list works. During the tutorial, only the tutorial OK button and element switching
	/// respond, with no mana cost or cast. The base handler runs for every click.
	/// </summary>
	public override void OnClick(GameObject button)
	{
		if (!m_session.m_tutorial)
		{
			if (m_state != State.PURCHASE)
			{
				if (button.name == "PauseButton")
				{
					PauseGame();
				}
				else if (button.name == "BtnChongxintiaozhan")
				{
					// Before tutorial state 3, the retry, map and next-stage buttons open the
					// BuyZhaoyun dialog instead of leaving.
					if (PlayerData.m_TutorialState < 3f)
					{
						ConnectEclipseCtrl.Instance.BuyZhaoyun();
					}
					else
					{
						ScreenGameCtrl.Instance.HiddenGameOver();
						UiCtrl.Instance.EnterGameByGuanqia(false);
					}
				}
				else if (button.name == "Btntingzhigundong")
				{
					Tingzhigundong();
				}
				else if (button.name == "Btnfanhuiditu")
				{
					if (PlayerData.m_TutorialState < 3f)
					{
						ConnectEclipseCtrl.Instance.BuyZhaoyun();
					}
					else
					{
						ScreenGameCtrl.Instance.HiddenGameOver();
						m_menuManager.SetScreen("ScreenMap", null, false);
					}
				}
				else if (button.name == "Btnxiayiguan")
				{
					if (PlayerData.m_TutorialState < 3f)
					{
						ConnectEclipseCtrl.Instance.BuyZhaoyun();
					}
					else
					{
						ScreenGameCtrl.Instance.HiddenGameOver();
						UiCtrl.Instance.EnterGameByGuanqia(true);
					}
				}
				else if (button.name == "ButtonNo")
				{
					m_GouMaiZhaoYunPanel.SetActive(false);
					MenuManager.instance.SetScreen("ScreenFengmian", string.Empty, true);
				}
				else if (button.name == "ButtonYes")
				{
					m_GouMaiZhaoYunPanel.SetActive(false);
					// Unlocks the character under the dictionary key used here and selects index 3
					// before returning to ScreenFengmian.
					PlayerData.m_WuJiangJieSuoDic["赵云"] = true;
					PlayerData.m_SelectWuJiangNum = 3;
					MenuManager.instance.SetScreen("ScreenFengmian", string.Empty, true);
				}
				else if (button.name == "BtnJixuchuangguan")
				{
					// Continues after the enemy intro that GameStart opened. The HUD is
					// repositioned and the entry slide starts.
					DibingshuomingCtrl.Instance.GameResume();
					ScreenGameCtrl.Instance.SetScreenGameUIPos(new Vector3(-1000f, 0f, 0f), Vector3.zero, new Vector3(0f, 500f, 0f), true);
					SetState(State.TRANSITION_IN);
				}
				else if (button.name == "BtnAddLife")
				{
					ScreenGameCtrl.Instance.IsFullLife();
				}
				else if (button.name == "BtnAddMana")
				{
					ScreenGameCtrl.Instance.IsFullMana();
				}
				else if (button.name == "ButtonEndGame")
				{
					SetState(State.TRANSITION_OUT);
				}
				else if (button.name == "IceElementalButton")
				{
					int manaCost;
					// Before tutorial state 3, the cost comes from skill level 5. After that it
					// comes from the player's learned level.
					if (PlayerData.m_TutorialState < 3f)
					{
						manaCost = GlobalMethod.Instance.GetWuJiangSkill("地冰", 5).m_ManaCost;
					}
					else
					{
						manaCost = GlobalMethod.Instance.GetWuJiangSkill("地冰", PlayerData.m_JiNengLvDic["地冰"]).m_ManaCost;
					}
					// Needs enough mana and the IDLE state. Failing either check opens the mana
					// offer. A skill on cooldown does nothing and costs no mana.
					if (m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp >= manaCost && m_state == State.IDLE)
					{
						if (!m_elementalButtons[0].cdQuan.m_CD_On)
						{
							m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].currentType = GROUND_POWER_TYPE.WATER;
							// Ice sends five strokes across the lane from x -7 to 7, at depths 40,
							// 20, 30, 50 and 60.
							EventManager.RaiseOnInputTwoVector(new Vector3(-7f, 0f, 40f), new Vector3(7f, 0f, 40f));
							EventManager.RaiseOnInputTwoVector(new Vector3(-7f, 0f, 20f), new Vector3(7f, 0f, 20f));
							EventManager.RaiseOnInputTwoVector(new Vector3(-7f, 0f, 30f), new Vector3(7f, 0f, 30f));
							EventManager.RaiseOnInputTwoVector(new Vector3(-7f, 0f, 50f), new Vector3(7f, 0f, 50f));
							EventManager.RaiseOnInputTwoVector(new Vector3(-7f, 0f, 60f), new Vector3(7f, 0f, 60f));
							m_elementalButtons[0].cdQuan.CDShiJian();
							m_BingTeXiao.Play();
							m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp -= manaCost;
						}
					}
					else
					{
						ScreenGameCtrl.Instance.IsFullMana();
					}
					UpdateElementalButtons(false, true);
				}
				else if (button.name == "FireElementalButton")
				{
					int manaCost;
					if (PlayerData.m_TutorialState < 3f)
					{
						manaCost = GlobalMethod.Instance.GetWuJiangSkill("圣剑火焰", 5).m_ManaCost;
					}
					else
					{
						manaCost = GlobalMethod.Instance.GetWuJiangSkill("圣剑火焰", PlayerData.m_JiNengLvDic["圣剑火焰"]).m_ManaCost;
					}
					if (m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp >= manaCost && m_state == State.IDLE)
					{
						if (!m_elementalButtons[1].cdQuan.m_CD_On)
						{
							m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].currentType = GROUND_POWER_TYPE.FIRE;
							// Fire sends three strokes along the lane from depth 20 to 60, at x
							// -8, 0 and 8.
							EventManager.RaiseOnInputTwoVector(new Vector3(-8f, 0f, 20f), new Vector3(-8f, 0f, 60f));
							EventManager.RaiseOnInputTwoVector(new Vector3(0f, 0f, 20f), new Vector3(0f, 0f, 60f));
							EventManager.RaiseOnInputTwoVector(new Vector3(8f, 0f, 20f), new Vector3(8f, 0f, 60f));
							m_elementalButtons[1].cdQuan.CDShiJian();
							m_HuoTeXiao.Play();
							m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp -= manaCost;
						}
					}
					else
					{
						ScreenGameCtrl.Instance.IsFullMana();
					}
					UpdateElementalButtons(false, true);
				}
				else if (button.name == "EarthElementalButton")
				{
					int manaCost;
					if (PlayerData.m_TutorialState < 3f)
					{
						manaCost = GlobalMethod.Instance.GetWuJiangSkill("地刺", 5).m_ManaCost;
					}
					else
					{
						manaCost = GlobalMethod.Instance.GetWuJiangSkill("地刺", PlayerData.m_JiNengLvDic["地刺"]).m_ManaCost;
					}
					if (m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp >= manaCost && m_state == State.IDLE)
					{
						if (!m_elementalButtons[2].cdQuan.m_CD_On)
						{
							m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].currentType = GROUND_POWER_TYPE.EARTH;
							// Earth sends six cross strokes at depths 15 to 35, 4 apart, and each
							// stroke runs the opposite way from the one before.
							EventManager.RaiseOnInputTwoVector(new Vector3(7f, 0f, 15f), new Vector3(-7f, 0f, 15f));
							EventManager.RaiseOnInputTwoVector(new Vector3(-7f, 0f, 19f), new Vector3(7f, 0f, 19f));
							EventManager.RaiseOnInputTwoVector(new Vector3(7f, 0f, 23f), new Vector3(-7f, 0f, 23f));
							EventManager.RaiseOnInputTwoVector(new Vector3(-7f, 0f, 27f), new Vector3(7f, 0f, 27f));
							EventManager.RaiseOnInputTwoVector(new Vector3(7f, 0f, 31f), new Vector3(-7f, 0f, 31f));
							EventManager.RaiseOnInputTwoVector(new Vector3(-7f, 0f, 35f), new Vector3(7f, 0f, 35f));
							m_elementalButtons[2].cdQuan.CDShiJian();
							m_TuTeXiao.Play();
							m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp -= manaCost;
						}
					}
					else
					{
						ScreenGameCtrl.Instance.IsFullMana();
					}
					UpdateElementalButtons(false, true);
				}
				else if (button.name == "WindElementalButton")
				{
					int manaCost;
					if (PlayerData.m_TutorialState < 3f)
					{
						manaCost = GlobalMethod.Instance.GetWuJiangSkill("卧龙吟", 5).m_ManaCost;
					}
					else
					{
						manaCost = GlobalMethod.Instance.GetWuJiangSkill("卧龙吟", PlayerData.m_JiNengLvDic["卧龙吟"]).m_ManaCost;
					}
					Debug.Log("manaCost:    " + manaCost);
					if (m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp >= manaCost && m_state == State.IDLE)
					{
						if (!m_elementalButtons[3].cdQuan.m_CD_On)
						{
							m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].currentType = GROUND_POWER_TYPE.WIND;
							// Wind casts through GlobalMethod.LongJuanFeng instead of input
							// strokes. Like the others, it starts the cooldown, plays its effect
							// and then deducts mana.
							GlobalMethod.Instance.LongJuanFeng();
							m_elementalButtons[3].cdQuan.CDShiJian();
							m_FengTeXiao.Play();
							m_session.m_player.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp -= manaCost;
						}
					}
					else
					{
						ScreenGameCtrl.Instance.IsFullMana();
					}
					UpdateElementalButtons(false, true);
				}
				else if (button.name == "ButtonClose")
				{
					Time.timeScale = 1f;
					m_RevivePanel.SetActiveRecursively(false);
					// Declining the revive marks the battle lost, plays the defeat animation, and
					// reports the failure with the zero-padded index.
					m_session.m_isLost = true;
					SetState(State.IDLE_BEFORE_END_LOSE);
					m_session.SetState(BattleManager.BattleState.IDLE_BEFORE_END_LOSE);
					Debug.Log("m_nextBattleIndex:  " + m_nextBattleIndex);
					GlobalMethod.Instance.CallAndroid("DCLevelCount", "fail," + m_nextBattleIndex.ToString().PadLeft(3, '0'));
				}
				else if (button.name == "ButtonRevive")
				{
					ConnectEclipseCtrl.Instance.BuyThings(7, 1, 4, true);
				}
				else if (button.name == "ButtonQueRen")
				{
					// Confirming the time-up extension sets a 30-second countdown and picks
					// IDLE_JIASHIJIAN. The switch happens when DeActiveTimeUpPanel applies
					// m_NextState.
					m_fromTime = 0;
					m_toTime = 30;
					m_GoldModeTimer = m_toTime;
					m_TimeUpPanel.GetComponentInChildren<TanChuKuang>().HideDialog();
					m_NextState = State.IDLE_JIASHIJIAN;
				}
				else if (button.name == "ButtonQuXiao")
				{
					m_TimeUpPanel.GetComponentInChildren<TanChuKuang>().HideDialog();
					m_NextState = State.TRANSITION_OUT;
				}
				else if (button.name == "StoreButton")
				{
					// Saves the current state before entering PURCHASE. Entering PURCHASE has no
					// entry action.
					m_lastState = m_state;
					SetState(State.PURCHASE);
				}
				else if (button.name == "BigLightningButton")
				{
					if (m_ZaiFangDaZhao)
					{
						return;
					}
					// At tutorial step 4 with the tutorial running, a charge is added first, so
					// the spend below leaves the count unchanged.
					if (PlayerData.m_TutorialState == 4f && GlobalMethod.Instance.m_JiaoChengZhong)
					{
						PlayerData.m_DaZhaoGeShu++;
					}
					// With no charges, time is frozen and a purchase dialog opens instead of
					// firing. The button pulse plays either way.
					if (PlayerData.m_DaZhaoGeShu <= 0)
					{
						Time.timeScale = 0f;
						ConnectEclipseCtrl.Instance.Tanchukuang("2元购买1次必杀，是否确认购买？", "maibisha");
					}
					else
					{
						PlayerData.m_DaZhaoGeShu--;
						m_DaZhaoShuLabel.text = PlayerData.m_DaZhaoGeShu.ToString();
						ShiFangDaZhao();
					}
					m_TS_BigLightningButton.Reset();
					m_TS_BigLightningButton.enabled = true;
				}
				else if (button.name == "UseButton1")
				{
					EventManager.RaiseOnWeaponChange(1);
				}
				else if (button.name == "UseButton2")
				{
					EventManager.RaiseOnWeaponChange(2);
				}
				else if (button.name == "UseButton3")
				{
					EventManager.RaiseOnWeaponChange(3);
				}
			}
			else if (m_state == State.PURCHASE && GameManager.DEBUG_ENABLED)
			{
				Debug.Log("ScreenGame :: Passing button to insufficient funds dialogue :: Button = " + button.name);
			}
		}
		else if (button.name == "TutorialButton")
		{
			EventManager.RaiseOnTutorialOkPressed();
		}
		else if (button.name == "IceElementalButton")
		{
			m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].currentType = GROUND_POWER_TYPE.WATER;
			EventManager.RaiseOnElementalChanged();
			UpdateElementalButtons(false, true);
		}
		else if (button.name == "FireElementalButton")
		{
			m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].currentType = GROUND_POWER_TYPE.FIRE;
			EventManager.RaiseOnElementalChanged();
			UpdateElementalButtons(false, true);
		}
		else if (button.name == "EarthElementalButton")
		{
			m_session.m_player.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].currentType = GROUND_POWER_TYPE.EARTH;
			EventManager.RaiseOnElementalChanged();
			UpdateElementalButtons(false, true);
		}
		base.OnClick(button);
	}

	/// <summary>
	/// Applies the chosen follow-up state first and then resumes time.
	/// </summary>
	public void DeActiveTimeUpPanel()
	{
		SetState(m_NextState);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Each step picks a random cell of the 9 by 9 gold grid (integer Range excludes 9) and spends
	/// 0.01 of the budget. Only a hit waits 0.01 seconds, so a miss costs budget without any time
	/// passing. A 1.5 budget allows at most about 150 tries. Each step continues by starting a new
	/// coroutine with the remaining budget.
	/// </summary>
	private IEnumerator KillJinBi(float remainingTime)
	{
		if (remainingTime < 0.01f)
		{
			yield return null;
		}
		else
		{
			int tempI = UnityEngine.Random.Range(0, 9);
			int tempJ = UnityEngine.Random.Range(0, 9);
			if (DaJinBi.Instance.m_JinBiGroup[tempI, tempJ].m_is_alive)
			{
				DaJinBi.Instance.m_JinBiGroup[tempI, tempJ].BeiJiZhong();
				yield return new WaitForSeconds(0.01f);
				remainingTime -= 0.01f;
			}
			else
			{
				remainingTime -= 0.01f;
			}
			StartCoroutine("KillJinBi", remainingTime);
		}
	}

	/// <summary>
	/// Deals 500 lightning damage to each enemy, 0.03 seconds apart, so a 1.5 budget covers about
	/// 50 hits. With no enemies, the budget drains with no wait and the whole chain finishes in the
	/// same frame.
	/// </summary>
	private IEnumerator KillAllEnemy(float remainingTime)
	{
		if (remainingTime < 0.03f)
		{
			yield return null;
		}
		else
		{
			if (m_session.m_spawner.m_enemies.Count > 0)
			{
				for (int i = 0; i < m_session.m_spawner.m_enemies.Count; i++)
				{
					m_session.m_spawner.m_enemies[i].TakeDamage(500f, DamageType.LIGHTNING);
					yield return new WaitForSeconds(0.03f);
					remainingTime -= 0.03f;
					if (remainingTime <= 0f)
					{
						break;
					}
				}
			}
			else
			{
				remainingTime -= 0.03f;
			}
			StartCoroutine("KillAllEnemy", remainingTime);
		}
	}

	/// <summary>
	/// Speed is the marker distance divided by the battle length. For example, 600 units over 120
	/// seconds moves 5 units per second.
	/// </summary>
	private void OnLevelDayStart(BattleManager level)
	{
		m_dayProgressTarget = m_dayProgressStart.transform.position.x;
		m_dayProgressDelta = (m_dayProgressEnd.transform.position.x - m_dayProgressStart.transform.position.x) / GameSettings.m_battleDuration;
	}

	private void OnBattleOver(BattleManager level)
	{
		// Any battle end goes through the fade-out first, and GameOver runs when the fade
		// completes.
		SetState(State.TRANSITION_OUT);
	}

	private void OnEnemyPickup(string pickup)
	{
		if (pickup == "gold")
		{
			m_osfs["PickUpGoldTextOsf"].Show();
			// Adds the pickup-level modifier minus 1, truncated. A modifier of 3.0 adds 2, and 2.7
			// adds 1. Every pickup type also triggers the flash.
			PlayerData.m_TongJiGold += (int)PropertiesManager.m_permanent.GetProperty("pickup_gold").GetModifier(PlayerData.m_pickupGoldLevel) - 1;
			EventManager.RaiseOnUpdateLabel(50);
		}
		EnableOverlays(pickup);
	}

	/// <summary>
	/// The overlay name is not read. The call only restarts the flash timer.
	/// </summary>
	public void EnableOverlays(string overlay)
	{
		m_currentFlashTime = 0f;
		m_overlayActive = true;
	}

	private void OnGamePaused(bool pause)
	{
		// On unpause, gift purchases made during the pause extend gold mode. For example, with
		// 12.4 seconds left and a count of 2, the label rolls from 12 to 13 + 60 = 73 and the
		// multiplier grows by 2. Without purchases, the saved state is restored directly,
		// reopening the revive dialog if it was open.
		if (!pause)
		{
			if (GlobalMethod.Instance.m_GoldModeLiBaoShu > 0)
			{
				m_fromTime = Mathf.CeilToInt(m_GoldModeTimer);
				m_toTime = Mathf.CeilToInt(m_GoldModeTimer) + GlobalMethod.Instance.m_GoldModeLiBaoShu * 30;
				m_fromTime = (int)m_GoldModeTimer;
				m_toTime = Mathf.CeilToInt(m_GoldModeTimer) + GlobalMethod.Instance.m_GoldModeLiBaoShu * 30;
				m_Shuangbeijiangli += GlobalMethod.Instance.m_GoldModeLiBaoShu;
				GlobalMethod.Instance.m_GoldModeLiBaoShu = 0;
				SetState(State.IDLE_JIASHIJIAN);
			}
			else
			{
				m_state = m_lastState;
				if (m_state == State.REVIVE)
				{
					ConnectEclipseCtrl.Instance.ShowShibaitanchu();
				}
				else
				{
					m_RevivePanel.SetActiveRecursively(false);
				}
			}
		}
	}

	/// <summary>
	/// Resumes time and enters GAMEOVER. It records the outcome, idles the battle manager, disables
	/// input and reports completion. Normal battles then advance tutorial state 1 to 2 and show the
	/// result with the health bonus. Other battles run the gold tally.
	/// </summary>
	private void GameOver()
	{
		Time.timeScale = 1f;
		SetState(State.GAMEOVER);
		UiCtrl.Instance.SetLuoyeLizi(false);
		ScreenGameCtrl.Instance.Jilushengliguanqia(m_session.m_isLost);
		m_session.SetState(BattleManager.BattleState.IDLE);
		m_session.m_player.m_input_active = false;
		Debug.Log("m_nextBattleIndex:  " + m_nextBattleIndex);
		GlobalMethod.Instance.CallAndroid("DCLevelCount", "complete," + m_nextBattleIndex.ToString().PadLeft(3, '0'));
		if (m_nextBattleIndex < 100)
		{
			if (PlayerData.m_TutorialState == 1f)
			{
				PlayerData.m_TutorialState = 2f;
			}
			ScreenGameCtrl.Instance.ShowPutongjieshu(m_XueLiangJinBiJiangLi);
		}
		else
		{
			TeShuMoShiShengLi();
		}
	}

	public void TeShuMoShiShengLi()
	{
		if (M_Shuangbeijiangli > 1)
		{
			// With a multiplier above 1, the gold is multiplied and the total label is shown and
			// rolled up after 0.5 seconds.
			PlayerData.m_TongJiGold *= M_Shuangbeijiangli;
			m_ZongjijinbiLabel.text = "0";
			m_ZongjijinbiLabel.transform.parent.gameObject.SetActive(true);
			m_ShuangbeiLableGO.SetActive(true);
			m_ShuangbeiLableGO.GetComponent<UILabel>().text = "X" + M_Shuangbeijiangli;
			Invoke("ZongjHuangjinLabelGunDong", 0.5f);
		}
		else
		{
			m_ShuangbeiLableGO.SetActive(false);
			m_ZongjijinbiLabel.transform.parent.gameObject.SetActive(false);
		}
		// Credits the gold to the balance. The current-gold label starts at the old balance, so a
		// balance of 1000 plus 600 earned starts at 1000 and rolls to 1600 at 3 seconds.
		PlayerData.m_currencyGold += PlayerData.m_TongJiGold;
		GlobalMethod.Instance.CallAndroid("GetCurrency", "特殊关卡获得,黄金," + PlayerData.m_TongJiGold + "," + PlayerData.m_currencyGold);
		m_TeShuMoShiShengLi.SetActive(true);
		m_ShuangBeiCiShu = 0;
		m_HuoDeHuangJinLabel.text = "0";
		m_DangQianHuangJinLabel.text = (PlayerData.m_currencyGold - PlayerData.m_TongJiGold).ToString();
		Invoke("HuoDeHuangJinLabelGunDong", 0.5f);
		Invoke("DangQianHuangJinLabelGunDong", 3f);
	}

	/// <summary>
	/// A loss goes to REVIVE first, offering a revive before the defeat path.
	/// </summary>
	public void ShowIdleBeforeEnd(bool won)
	{
		if (won)
		{
			SetState(State.IDLE_BEFORE_END_WIN);
		}
		else
		{
			SetState(State.REVIVE);
		}
	}

	private void OnEnemyTookCriticalDamage(EnemyEntity entity)
	{
		// The critical hit effect appears offset 2 units right and 1 unit up from the enemy.
		ShowOsfAtPosition("CriticalHitOsf", entity.transform.position + new Vector3(2f, 1f, 0f));
	}

	private void OnPlayerTookDamage(PlayerWall wall)
	{
		EnableOverlays("health_red");
	}

	public void OnStoreCrystalsTransactionComplete(string id, string title, float price, string currency, bool result, string message, string source)
	{
	}

	/// <summary>
	/// If the earned-gold label has already reached 0, the player leaves for the map. Otherwise all
	/// rolls stop and the labels jump to their final values. Either way, the multiplier and the
	/// 30-second target are reset.
	/// </summary>
	private void Tingzhigundong()
	{
		if (m_HuoDeHuangJinLabel.text == "0")
		{
			m_menuManager.SetScreen("ScreenMap", null, false);
			ScreenGameCtrl.Instance.HiddenGameOver();
		}
		else
		{
			GlobalMethod.Instance.ClearAllGunDong();
			m_HuoDeHuangJinLabel.text = "0";
			m_ZongjijinbiLabel.text = "0";
			m_DangQianHuangJinLabel.text = PlayerData.m_currencyGold.ToString();
		}
		m_Shuangbeijiangli = 1;
		m_toTime = 30;
	}

	/// <summary>
	/// Same loss path as declining the revive, without the failure report.
	/// </summary>
	public void ShowShibai()
	{
		Time.timeScale = 1f;
		m_session.m_isLost = true;
		SetState(State.IDLE_BEFORE_END_LOSE);
		m_session.SetState(BattleManager.BattleState.IDLE_BEFORE_END_LOSE);
	}

	public void ReviveGame()
	{
		OnRevive(true);
		Debug.Log("复活");
	}

	/// <summary>
	/// Extends the countdown immediately. The label rolls from the current whole seconds to 30, and
	/// IDLE_JIASHIJIAN is applied at once.
	/// </summary>
	public void BuyTime()
	{
		m_fromTime = (int)m_GoldModeTimer;
		m_GoldModeTimer = 30f;
		m_toTime = (int)m_GoldModeTimer;
		m_NextState = State.IDLE_JIASHIJIAN;
		DeActiveTimeUpPanel();
	}

	public void QuxiaoBuyTime()
	{
		m_NextState = State.TRANSITION_OUT;
		DeActiveTimeUpPanel();
	}

	/// <summary>
	/// Freezes time and enters PURCHASE without entry actions. The guard stops a second call from
	/// saving PURCHASE as the state to return to.
	/// </summary>
	public void BuyPause()
	{
		if (m_state != State.PURCHASE)
		{
			m_NowState = m_state;
			Time.timeScale = 0f;
			m_state = State.PURCHASE;
		}
	}

	/// <summary>
	/// Only acts while in PURCHASE. It resumes time and restores the state saved by BuyPause.
	/// </summary>
	public void BuyResume()
	{
		if (m_state == State.PURCHASE)
		{
			Time.timeScale = 1f;
			m_state = m_NowState;
		}
	}
}
