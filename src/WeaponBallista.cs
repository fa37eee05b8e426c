/*
 * Drives a player ballista that aims at a tapped point, fires one pooled arrow, then reloads
 * before the next shot. Fire queues at most one marker at the target. Update then steps a state
 * machine: IDLE computes an aim rotation for the marker, ROTATING turns toward it, FIRING launches
 * the loaded arrow, and RELOADING waits out the reload time before HookProjectile loads a new
 * arrow. FromXML must run before Initialize and firing, because it fills the per-level lists that
 * the PlayerData upgrade levels index into. Input and weapon-change events decide whether this
 * ballista is the active weapon.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;

public class WeaponBallista : GameEntity
{
	//--- Constants ---//
	public enum WEAPON_STATE
	{
		IDLE,
		ROTATING,
		FIRING,
		RELOADING
	}
	
	//--- Variables ---//
	public string m_audioFire;
	public string m_audioArrowFlying;
	public string m_audioArrowHit;
	public string m_audioReloadStart;
	public string m_audioReloadEnd;
	public string m_audioNotReady;
	
	public string m_criticalReloadSound;
	public string m_criticalHitSound;
	
	public Vector3 m_Spawnpoint = Vector3.zero;
	/// <summary>
	/// Weapon slot this ballista answers to; Initialize and HandleOnWeaponChange compare it with
	/// the selected slot number.
	/// </summary>
	public int m_WeaponNum = 1;
	
	private bool m_WeaponOn = true;
	
	private Dictionary<string,string> m_modelsArc = new Dictionary<string,string>{
		{"刘备","Weapons/Ballista/Arc/Arc_liubei_lv10"},
		{"诸葛亮","Weapons/Ballista/Arc/Arc2"},
		{"关羽","Weapons/Ballista/Arc/Arc3_guanyu_03"},
		{"赵云","Weapons/Ballista/Arc/Arc4_zhaoyun_03"}
	};
	private Dictionary<string,string> m_modelsBody = new Dictionary<string,string>{
		{"刘备","Weapons/Ballista/Body/Body_liubei_lv10"},
		{"诸葛亮","Weapons/Ballista/Body/Body2"},
		{"关羽","Weapons/Ballista/Body/Body3_guanyu_03"},
		{"赵云","Weapons/Ballista/Body/Body4_zhaoyun_03"}
	};
	private Dictionary<string,string> m_modelsString = new Dictionary<string,string>{
		{"刘备","Weapons/Ballista/String/String_liubei_lv10"},
		{"诸葛亮","Weapons/Ballista/String/String2"},
		{"关羽","Weapons/Ballista/String/String3_guanyu_03"},
		{"赵云","Weapons/Ballista/String/String4_zhaoyun_03"}
	};
	private Dictionary<string,string> m_modelsArrow = new Dictionary<string,string>{
		{"刘备","Weapons/Ballista/Arrow/Arrow1"},
		{"诸葛亮","Weapons/Ballista/Arrow/Arrow1"},
		{"关羽","Weapons/Ballista/Arrow/Arrow1"},
		{"赵云","Weapons/Ballista/Arrow/Arrow1"}
	};
	
	/// <summary>
	/// The four pooled-resource arrays are indexed by the hero's level minus one, so level 1 uses
	/// slot 0 and level 10 uses slot 9. Slot 9 is also used while the tutorial state is below 2.
	/// </summary>
	public string[] m_ArcGroup = new string[10];
	public string[] m_BodyGroup = new string[10];
	public string[] m_StringGroup = new string[10];
	public string[] m_ArrowGroup = new string[10];
	
	private const float ARROW_DAMAGE = 10.0f;
	private const float ROTATION_SPEED = 200.0f;
	/// <summary>
	/// At most one shot can be pending, which Fire enforces by moving the single marker instead of
	/// adding another.
	/// </summary>
	private const int QUEUE_SIZE = 1;

	private List<string> m_modelsEffect;
	private string m_criticalEffect;
	private string m_criticalArrow;
	private string m_vfxMarker = "Weapons/Ballista/Effects/Marker";
	private Transform m_locatorArrow = null;

	private GameEntity m_partArc = null;
	private GameEntity m_partBody = null;
	private GameEntity m_partString = null;

	private float m_criticalDamage = 30.0f;
	private float m_criticalRadius = 3.0f;

	/// <summary>
	/// These lists are filled from the upgrade levels in FromXML, in document order. Each is
	/// indexed directly by a PlayerData upgrade level. The debug handler can raise a level to 16,
	/// which reads the seventeenth entry, so the XML needs at least that many levels.
	/// </summary>
	private List<float> m_rateOfFireBase;
	private List<float> m_criticalChance;
	private List<float> m_arrowBlastRadiusBase;
	private List<float> m_arrowSpeedBase;

	private Quaternion m_rotateTarget;
	private Vector3 m_currentTarget;
	private WeaponBallistaProjectile m_arrow = null;

	/// <summary>
	/// Pending target markers; element 0 is the one the state machine aims at and FireProjectile
	/// consumes.
	/// </summary>
	private List<GameEntity> m_queuedMarkers = null;

	/// <summary>
	/// Stays false until the first HookProjectile after Initialize or ResetWeapon, so the first
	/// arrow of a round is never critical.
	/// </summary>
	private bool m_criticalAllowed;

	//--- Properties ---//
	public WEAPON_STATE m_state;
	private float m_timer;

	public WuJiang m_WuJiang;

	//--- Unity ---//
	private void Update()
	{
		switch(m_state)
		{
		case WEAPON_STATE.IDLE:
			UpdateStateIdle();
			break;
		case WEAPON_STATE.ROTATING:
			UpdateStateRotating();
			break;
		case WEAPON_STATE.FIRING:
			UpdateStateFiring();
			break;
		case WEAPON_STATE.RELOADING:
			UpdateStateReloading();
			break;
		}
	}
	
	//--- Events ---//
	private void OnEnable()
	{
		// Handlers are attached in OnEnable and removed in OnDisable, so a disabled ballista
		// ignores input and upgrades.
		EventManager.OnDebugUpgradeBallistaEventHandler += OnDebugUpgradeBallistaEventHandler;
		EventManager.OnWeaponChange += HandleOnWeaponChange;
		EventManager.OnInputThreeVector += AutoShoot;
		EventManager.OnInputVoid += HandleInputTetriaryEnd;
	}
	
	private void OnDisable()
	{
		EventManager.OnDebugUpgradeBallistaEventHandler -= OnDebugUpgradeBallistaEventHandler;
		EventManager.OnWeaponChange -= HandleOnWeaponChange;
		EventManager.OnInputThreeVector -= AutoShoot;
		EventManager.OnInputVoid -= HandleInputTetriaryEnd;
	}

	//--- State Management ---//
	public override void Initialize()
	{
		base.Initialize();

		// Only weapon slot 1 starts as the active weapon; other slots wait for a matching
		// HandleOnWeaponChange.
		if(m_WeaponNum == 1)
		{
			m_WeaponOn = true;
		}
		else
		{
			m_WeaponOn = false;
		}

		// Markers left from an earlier round are deactivated before the list is replaced, so they
		// do not stay visible in the scene.
		if(m_queuedMarkers != null)
		{
			foreach(GameEntity marker in m_queuedMarkers)
			{
				marker.SetInactive();
			}

			m_queuedMarkers.Clear();
		}

		m_queuedMarkers = new List<GameEntity>();

		m_state = WEAPON_STATE.IDLE;

		// On re-initialization the previously fetched parts are deactivated first. The arc, body
		// and string are always fetched together, so checking the arc covers all three.
		if(m_partArc != null)
		{

			m_partArc.SetInactive();
			m_partBody.SetInactive();
			m_partString.SetInactive();

		}
		if(PlayerData.m_TutorialState < 2)
		{
			
			m_partArc = ResourcePool.GetResource(m_ArcGroup[9]);
			
		}
		else
		{

			// Looks up the hero's level by name and subtracts one for a zero-based slot. For
			// example, level 3 selects m_ArcGroup[2]. Body and string below use the same rule.
			m_partArc = ResourcePool.GetResource(m_ArcGroup[PlayerData.m_WuJiangLvDic[m_WuJiang.m_WuJiangMingZi] - 1]);

		}

		m_partArc.transform.parent = transform;
		m_partArc.transform.localPosition = Vector3.zero;
		m_partArc.transform.localRotation = new Quaternion(0,0,0,0);

		if(PlayerData.m_TutorialState < 2)
		{
			
			m_partBody = ResourcePool.GetResource(m_BodyGroup[9]);
			
		}
		else
		{

			m_partBody = ResourcePool.GetResource(m_BodyGroup[PlayerData.m_WuJiangLvDic[m_WuJiang.m_WuJiangMingZi] - 1]);
			
		}
		m_partBody.transform.parent = transform;
		m_partBody.transform.localPosition = Vector3.zero;
		m_partBody.transform.localRotation = new Quaternion(0,0,0,0);

		if(PlayerData.m_TutorialState < 2)
		{
			
			m_partString = ResourcePool.GetResource(m_StringGroup[9]);
			
		}
		else
		{

			m_partString = ResourcePool.GetResource(m_StringGroup[PlayerData.m_WuJiangLvDic[m_WuJiang.m_WuJiangMingZi] - 1]);
			
		}
		m_partString.transform.parent = transform;
		m_partString.transform.localPosition = Vector3.zero;
		m_partString.transform.localRotation = new Quaternion(0,0,0,0);

		// Requires a scene object named "locator_balista"; the ballista is placed at its position
		// plus m_Spawnpoint and takes its rotation.
		Transform locator = GameObject.Find("locator_balista").transform;
		transform.position = locator.position + m_Spawnpoint;
		transform.rotation = locator.rotation;

		// The arrow locator is looked up after the three parts have been parented under this
		// transform.
		m_locatorArrow = transform.FindChild("loc_Arrow", false);

		m_criticalAllowed = false;
		
		m_partString.m_animation.Play("pull");
	}

	//--- Automata ---//
	private void UpdateStateIdle()
	{
		if(m_queuedMarkers.Count > 0)
		{
			m_currentTarget = m_queuedMarkers[0].transform.position;

			// The aim uses the arrow locator's position and the arrow speed for the current
			// upgrade level. If no rotation can reach the target, the state stays IDLE and the
			// check repeats next frame.
			if(!MathEx.CalculateRotationToHit(m_locatorArrow.position, m_currentTarget, m_arrowSpeedBase[PlayerData.m_ballistaArrowSpeedLevel], false, out m_rotateTarget))
			{
				if(GameManager.DEBUG_ENABLED)
				{
					EventManager.RaiseOnDebugLog("Insufficient velocity to hit target");
				}
				m_arrow.m_flight_speed ++;
				return;
			}
			
			m_state = WEAPON_STATE.ROTATING;
		}
	}

	private void UpdateStateRotating()
	{
		// Turns at up to 200 degrees per second. For example, at 60 fps each frame turns about 3.3
		// degrees, so a 90 degree swing takes about 27 frames. Firing happens once the remaining
		// angle is 0.5 degrees or less.
		if(Quaternion.Angle(m_rotateTarget, transform.rotation) > 0.5f)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, m_rotateTarget, ROTATION_SPEED * Time.deltaTime);
		}
		else
		{
			FireProjectile();

			m_state = WEAPON_STATE.FIRING;
		}
	}

	private void UpdateStateFiring()
	{
		// FIRING lasts a single frame; the arrow was already released when the state was entered.
		Reload();
	}

	private void UpdateStateReloading()
	{
		// The reload time for the current rate-of-fire level is counted from the Time.time stored
		// in Reload. The next arrow is loaded only when the state returns to IDLE.
		if(Time.time > m_timer + m_rateOfFireBase[PlayerData.m_ballistaRateOfFireLevel])
		{
			m_state = WEAPON_STATE.IDLE;
			HookProjectile();
		}
	}

	//--- Interface ---//
	public void Reload()
	{
		m_state = WEAPON_STATE.RELOADING;
		m_timer = Time.time;
		EventManager.RaiseOnPlayerBallistaReload();
		// Scales the pull animation so it lasts exactly the reload time. For example, a 1 second
		// clip with a 2 second reload plays at speed 0.5.
		m_partString.m_animation["pull"].speed = m_partString.m_animation["pull"].length / m_rateOfFireBase[PlayerData.m_ballistaRateOfFireLevel];
		m_partString.m_animation.Play("pull");
	}
	
	public void ImmidiateReload()
	{
		// Skips the reload wait but does not load an arrow.
		m_state = WEAPON_STATE.IDLE;
	}
	
	//--- Fire() ---//
	public bool Fire(Vector3 target)
	{
		// Returns true only when the ballista is not reloading and no marker is queued, after it
		// creates the marker. Every other path moves or adds a marker and returns false.
		if(m_state != WEAPON_STATE.RELOADING)
		{
			if(m_queuedMarkers.Count < 1)
			{
				GameEntity marker = ResourcePool.GetResource(m_vfxMarker);
				marker.transform.position = target;

				m_queuedMarkers.Add(marker);
				return true;
			}
			else
			{
				m_queuedMarkers[0].transform.position = target;
				
				// Retargeting during the turn sends the state back to IDLE, so the aim rotation is
				// recomputed for the new point.
				if(m_state == WEAPON_STATE.ROTATING)
				{
					m_state = WEAPON_STATE.IDLE;
				}
			}
			
		}
		else
		{
			// While reloading, the pending marker is moved to the new point, or a marker is
			// created if none is queued. The shot then fires after the reload ends.
			if(m_queuedMarkers.Count == 1)
			{
				m_queuedMarkers[0].transform.position = target;
			}
			else
			{
				GameEntity marker = ResourcePool.GetResource(m_vfxMarker);
				marker.transform.position = target;
				
				m_queuedMarkers.Add(marker);
			}

			//Could not shoot at that location.
			if(!m_AutoFire)
			{
				SoundManager.StopSound(audio);
				SoundManager.PlaySound(audio,m_audioNotReady);
			}
		}
		return false;
	}
	
	private void FireProjectile()
	{
		m_partString.m_animation.Play("fire");
		SoundManager.StopSound(audio);
		SoundManager.PlaySound(audio, m_audioFire);
		// Unparents the arrow so it no longer follows the ballista, then drops the reference so
		// HookProjectile loads a fresh one.
		m_arrow.transform.parent = null;
		m_arrow.ReleaseProjectile(m_currentTarget);
		m_arrow = null;
		
		// The marker that was aimed at is returned, so the queue is empty again and Fire can
		// accept a new target.
		m_queuedMarkers[0].SetInactive();
		m_queuedMarkers.RemoveAt(0);
		
		EventManager.RaiseOnPlayerProjectileFired(0);
	}
	
	public void HookProjectile(bool clean = false)
	{
		//Re-Initialize barrel - clean is so that we can clear the barrel during a retry when the player has died and should
		//not have any arrows loaded
		if(clean)
		{
			// On a clean reload, every child under the arrow locator is deactivated before the new
			// arrow is attached.
			List<GameObject> arrows = m_locatorArrow.FindChilds();
			
			foreach(GameObject arrow in arrows)
			{
				arrow.GetComponent<WeaponBallistaProjectile>().SetInactive();
			}
		}
		
		bool isCritical = false;
		// Random.Range with int arguments returns 0 to 99. For example, a hero Critical of 399
		// gives 80*399/798 = 40, so rolls 0 to 40 hit, a 41 in 100 chance. The first call after a
		// reset only sets m_criticalAllowed.
		if(UnityEngine.Random.Range(0, 100) <= 80 * m_WuJiang.m_Critical / (399 + m_WuJiang.m_Critical) && m_criticalAllowed)
		{
			isCritical = true;
		}
		else if(!m_criticalAllowed)
		{
			m_criticalAllowed = true;
		}

		if(isCritical)
		{
			m_arrow = ResourcePool.GetResource(m_criticalArrow) as WeaponBallistaProjectile;
			m_arrow.m_critical = true;
			// A critical arrow deals 1.5 times the hero's attack and uses the critical model,
			// effect, radius and hit sound read in FromXML.
			m_arrow.m_base_damage = m_WuJiang.m_Attack * 1.5f;
			m_arrow.m_model_splash_effect = m_criticalEffect;
			m_arrow.m_base_splash_radius = m_criticalRadius;
			m_arrow.m_audio_hit = m_criticalHitSound;
			SoundManager.PlaySound(audio,m_criticalReloadSound);
		}
		else
		{
			m_arrow = ResourcePool.GetResource(m_ArrowGroup[PlayerData.m_WuJiangLvDic[m_WuJiang.m_WuJiangMingZi] - 1]) as WeaponBallistaProjectile;
			m_arrow.m_critical = false;
			m_arrow.m_base_damage = m_WuJiang.m_Attack;
			// A normal arrow takes its model from the hero level, and its splash effect and radius
			// from the blast-radius upgrade level.
			m_arrow.m_model_splash_effect = m_modelsEffect[PlayerData.m_ballistaArrowRadiusLevel];
			m_arrow.m_base_splash_radius = m_arrowBlastRadiusBase[PlayerData.m_ballistaArrowRadiusLevel];
			m_arrow.m_audio_hit = m_audioArrowHit;
		}
		
		m_arrow.transform.rotation = m_locatorArrow.rotation;
		m_arrow.transform.position = m_locatorArrow.position;
		// The arrow is parented to the locator so it turns with the ballista until FireProjectile
		// detaches it.
		m_arrow.transform.parent = m_locatorArrow;
		
		m_arrow.m_base_flight_speed = m_arrowSpeedBase[PlayerData.m_ballistaArrowSpeedLevel];

		m_arrow.m_audio_flying = m_audioArrowFlying;
		m_arrow.SetActive();
		// Initialize must follow the field assignments, because the projectile copies its base
		// speed, damage and radius into per-shot values there.
		m_arrow.Initialize();
		
		if(m_arrow.m_animation != null && m_arrow.m_animation.isPlaying == false)
		{
			m_arrow.m_animation.Play();
		}
	}

	public bool FromXML(XElement xml)
	{

		// Each model and effect named in the XML is fetched once and deactivated right away,
		// without being stored.
		ResourcePool.GetResource(m_vfxMarker).SetInactive();

		m_modelsEffect = new List<string>();

		m_rateOfFireBase = new List<float>();
		m_criticalChance = new List<float>();
		m_arrowBlastRadiusBase = new List<float>();
		m_arrowSpeedBase = new List<float>();

		XElement part = XMLHelper.GetElement("upgrades/arrow_speed", xml);

		IEnumerable<XElement> levels = XMLHelper.GetElements("level", part);
		foreach(XElement node in levels)
		{
			m_arrowSpeedBase.Add(node.GetAttributeFloat("speed"));
		}

		part = XMLHelper.GetElement("upgrades/arrow_blast_radius", xml);

		levels = XMLHelper.GetElements("level", part);
		foreach(XElement node in levels)
		{
			// Each blast-radius level adds its effect and radius at the same index, so
			// m_modelsEffect and m_arrowBlastRadiusBase stay aligned by level.
			string model = node.GetAttributeString("model");
			(ResourcePool.GetResource(model) as WeaponBallistaProjectile).SetInactive();
			string effect = node.GetAttributeString("effect");
			m_modelsEffect.Add(effect);
			ResourcePool.GetResource(effect).SetInactive();
			m_arrowBlastRadiusBase.Add(node.GetAttributeFloat("radius"));
		}

		part = XMLHelper.GetElement("upgrades/critical", xml);
		
		levels = XMLHelper.GetElements("level", part);
		foreach(XElement node in levels)
		{
			m_criticalChance.Add(node.GetAttributeFloat("chance"));
		}
		
		part = XMLHelper.GetElement("upgrades/rate_of_fire", xml);
		
		levels = XMLHelper.GetElements("level", part);
		foreach(XElement node in levels)
		{
			m_rateOfFireBase.Add(node.GetAttributeFloat("reload"));
		}

		part = XMLHelper.GetElement("critical", xml);
		m_criticalArrow = part.GetAttributeString("model");
		(ResourcePool.GetResource(m_criticalArrow) as WeaponBallistaProjectile).SetInactive();
		m_criticalEffect = part.GetAttributeString("effect");
		ResourcePool.GetResource(m_criticalEffect).SetInactive();
		m_criticalDamage = part.GetAttributeInt("damage");
		m_criticalRadius = part.GetAttributeFloat("radius");

		XElement el;
		
		// A missing audio element is replaced with the string "Undefined" rather than left null.
		// The same rule applies to each sound below.
		el = XMLHelper.GetElement("audio/shoot", xml);
		if(el != null)
		{
			m_audioFire = el.Value;
		}
		else
		{
			m_audioFire = "Undefined";
		}
		
		el = XMLHelper.GetElement("audio/arrow_flying", xml);
		if(el != null)
		{
			m_audioArrowFlying = el.Value;
		}
		else
		{
			m_audioArrowFlying = "Undefined";
		}
		
		el = XMLHelper.GetElement("audio/arrow_hit", xml);
		if(el != null)
		{
			m_audioArrowHit = el.Value;
		}
		else
		{
			m_audioArrowHit = "Undefined";
		}

		el = XMLHelper.GetElement("audio/arrow_critical_hit", xml);
		if(el != null)
		{
			m_criticalHitSound = el.Value;
		}
		else
		{
			m_criticalHitSound = "Undefined";
		}
		
		el = XMLHelper.GetElement("audio/reload_start", xml);
		if(el != null)
		{
			m_audioReloadStart = el.Value;
		}
		else
		{
			m_audioReloadStart = "Undefined";
		}
		
		el = XMLHelper.GetElement("audio/reload_end", xml);
		if(el != null)
		{
			m_audioReloadEnd = el.Value;
		}
		else
		{
			m_audioReloadEnd = "Undefined";
		}

		el = XMLHelper.GetElement("audio/not_ready", xml);
		if(el != null)
		{
			m_audioNotReady = el.Value;
		}
		else
		{
			m_audioNotReady = "Undefined";
		}

		el = XMLHelper.GetElement("audio/critical_reload", xml);
		if(el != null)
		{
			m_criticalReloadSound = el.Value;
		}
		else
		{
			m_criticalReloadSound = "Undefined";
		}

		return true;
	}
	
	//--- Properties ---//
	public bool canShoot
	{
		get
		{
			return m_state == WEAPON_STATE.IDLE;
		}
	}
	
	//--- Events ---//
	public void OnDebugUpgradeBallistaEventHandler(PLAYER_BALLISTA_PARTS part)
	{
		// The parts map to upgrades as follows: arc raises rate of fire, body raises critical,
		// arrow raises blast radius, and string raises arrow speed. Each stops at 16.
		switch(part)
		{
		case PLAYER_BALLISTA_PARTS.ARC:
			if(PlayerData.m_ballistaRateOfFireLevel < 16)
			{
				PlayerData.m_ballistaRateOfFireLevel ++;
			}
			break;
		case PLAYER_BALLISTA_PARTS.BODY:
			if(PlayerData.m_ballistaCriticalLevel < 16)
			{
				PlayerData.m_ballistaCriticalLevel ++;
			}
			break;
		case PLAYER_BALLISTA_PARTS.ARROW:
			if(PlayerData.m_ballistaArrowRadiusLevel < 16)
			{
				PlayerData.m_ballistaArrowRadiusLevel ++;
			}
			break;
		case PLAYER_BALLISTA_PARTS.STRING:
			if(PlayerData.m_ballistaArrowSpeedLevel < 16)
			{
				PlayerData.m_ballistaArrowSpeedLevel ++;
			}
			break;
		}
		
		// Rebuilds the parts and resets the state. If no arrow is loaded afterwards, one is hooked
		// so the ballista can still fire.
		Initialize();
		if(m_arrow == null)
		{
			HookProjectile();
		}
	}

	public float GetReloadTime()
	{
		return m_rateOfFireBase[PlayerData.m_ballistaRateOfFireLevel];
	}

	// resets the weapon for the new round
	public void ResetWeapon()
	{
		m_criticalAllowed = false;
		SoundManager.StopSound(audio);
	}

	//--- Auto Fire ---//
	public bool m_AutoFire = false;
	public Vector3 m_AutoFirePosition = Vector3.zero;
	public float m_Timer = 0f;
	
	private void HandleInputTetriaryEnd()
	{
		if(m_WeaponOn)
		{
			m_AutoFire = false;
		}
	}
	
	private void AutoShoot(Vector3 target)
	{
		if(m_WeaponOn)
		{
			m_AutoFire = true;
			m_AutoFirePosition = target;
		}
	}
	
	//--- Weapon Management ---//
	private void HandleOnWeaponChange(int weaponNum)
	{
		if(weaponNum == m_WeaponNum)
		{
			m_WeaponOn = true;
		}
		else
		{
			m_WeaponOn = false;
		}
	}
}
