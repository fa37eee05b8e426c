/*
 * Holds the player's four ballistas, the ground weapons on the same objects, the wall and a table
 * of pickups, with one index choosing the active weapon pair. FromXML builds all of these and must
 * run before the other methods; WeaponSet then chooses the slot and places the weapons. Input
 * events fire the selected ballista or ground weapon, while Update advances the active pickup and
 * the ballista's auto-fire. Damage events lower the selected WuJiang's hit points and raise a
 * death event at 0, and enemy kills and critical hits refill ground ammo.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class PlayerManager : MonoBehaviour 
{
	/// <summary>
	/// Four slots filled by FromXML from the WeaponBallista0 to WeaponBallista3 resources; the
	/// ground array holds the WeaponGround components on the same objects, slot for slot.
	/// </summary>
	public WeaponBallista[]				m_weapon_ballista					= new WeaponBallista[4];
	public WeaponGround[]				m_weapon_ground						= new WeaponGround[4];

	public PlayerWall					m_player_wall;
	
	/// <summary>
	/// Index into both weapon arrays that chooses which pair takes input, damage and mana; set by
	/// WeaponSet.
	/// </summary>
	public int							m_SelectWuJiangNum					= 0;
	public bool							m_is_invincible 					= false;
	public bool							m_is_tutorial 						= false;

	public bool							m_input_active						= true;

	private Dictionary<string, BasePickup>
										m_pickup_table;

	private BasePickup					m_active_pickup						= null;

	public const string					SOUND_ID_WALL_HIT					= "WALL_HIT";
	public const string					SOUND_ID_WALL_REPAIR				= "WALL_REPAIR";

	/// <summary>
	/// Awake overwrites it, so it points at the most recently awakened PlayerManager.
	/// </summary>
	private static PlayerManager		m_Instance;
	public	static PlayerManager		Instance
	{
		get
		{
			return m_Instance;
		}
	}

	void Awake()
	{
		m_Instance							= this;
	}

	void Update()
	{
		// An active pickup is updated each frame until it reports its state complete. It is then
		// dropped and level pickups are switched back on.
		if (m_active_pickup != null)
		{
			if (!m_active_pickup.m_state_complete)
				m_active_pickup.OnStateUpdate();
			else
			{
				m_active_pickup				= null;
				EventManager.RaiseOnLevelManagerTogglePickups(true);
			}
		}

		if (m_weapon_ballista[Instance.m_SelectWuJiangNum].m_AutoFire)
		{
			m_weapon_ballista[Instance.m_SelectWuJiangNum].m_Timer				-= Time.deltaTime;
			if (m_weapon_ballista[Instance.m_SelectWuJiangNum].m_Timer <= 0)
			{
				// Adding 0.1 instead of resetting keeps leftover time, giving about ten shots per
				// second: a timer at -0.03 becomes 0.07.
				m_weapon_ballista[Instance.m_SelectWuJiangNum].m_Timer			+= 0.1f;
				HandleInputTetriary(m_weapon_ballista[Instance.m_SelectWuJiangNum].m_AutoFirePosition, m_weapon_ballista[Instance.m_SelectWuJiangNum]);
			}
		}
	}

	void OnEnable()
	{
		EventManager.OnInputOneVector				+= HandleInputPrimary;
		EventManager.OnInputTwoVector				+= HandleInputSecondary;

		EventManager.OnPlayerTakeDamage				+= OnTakeDamage;
		EventManager.OnEnemyTookDamage      		+= OnEnemyTookDamage;

		EventManager.OnPlayerUpgradeWall			+= HandleUpgradeWall;
		EventManager.OnPlayerUpgradeBallista		+= HandleUpgradeBallista;
		EventManager.OnEnemyPickup					+= HandleEnemyDroppedPickup;

		EventManager.OnTutorialRefillMana			+= OnTutorialRefillMana;

		EventManager.OnEnemyTookCriticalDamage		+= OnEnemyTookCriticalDamage;
		EventManager.OnDebugGodMode					+= HandleDebugGodMode;
		EventManager.OnDebugRefillMana				+= HandleDebugRefillMana;

		EventManager.OnUIMenuShown             += OnUIMenuShown;
		EventManager.OnStoreItemTransactionComplete += OnStoreItemTransactionComplete;
	}

	void OnDisable()
	{
		EventManager.OnInputOneVector				-= HandleInputPrimary;
		EventManager.OnInputTwoVector				-= HandleInputSecondary;
		
		EventManager.OnPlayerTakeDamage				-= OnTakeDamage;
		EventManager.OnEnemyTookDamage      		-= OnEnemyTookDamage;
		
		EventManager.OnPlayerUpgradeWall			-= HandleUpgradeWall;
		EventManager.OnPlayerUpgradeBallista		-= HandleUpgradeBallista;
		EventManager.OnEnemyPickup					-= HandleEnemyDroppedPickup;
		
		EventManager.OnTutorialRefillMana			-= OnTutorialRefillMana;
		
		EventManager.OnEnemyTookCriticalDamage		-= OnEnemyTookCriticalDamage;
		EventManager.OnDebugGodMode					-= HandleDebugGodMode;
		EventManager.OnDebugRefillMana				-= HandleDebugRefillMana;
		
		EventManager.OnUIMenuShown             -= OnUIMenuShown;
		EventManager.OnStoreItemTransactionComplete	-= OnStoreItemTransactionComplete;
	}

	// 清除玩家身上的Buff
	public void ClenUpPlayer()
	{
		if (m_active_pickup != null)
			m_active_pickup.OnStateExit();

		// Every ballista is reset and loses recovery, but only the selected ground weapon is
		// emptied.
		for(int i=0;i<m_weapon_ballista.Length;i++)
		{
			m_weapon_ballista[i].m_WuJiang.m_RecoverEnable = false;
			m_weapon_ballista[i].ResetWeapon();
		}
		m_weapon_ground[m_SelectWuJiangNum].EmptyAmmo();
	}

	// 重置玩家
	public void ResetPlayer()
	{
		if (m_active_pickup != null)
			m_active_pickup.OnStateExit();
	}

	// 更新玩家
	public void UpdatePlayer()
	{
		for(int i=0;i<m_weapon_ballista.Length;i++)
		{
			m_weapon_ballista[i].m_WuJiang.m_RecoverEnable = false;
			m_weapon_ballista[i].ResetWeapon();
		}

		// Reinitializes the wall as well, then exits any active pickup through ResetPlayer.
		m_player_wall.Initialize();
		m_weapon_ground[m_SelectWuJiangNum].EmptyAmmo();
		
		ResetPlayer();
	}
	
	// 接受伤害事件
	private void OnTakeDamage(int damage)
	{
		if (ScreenGame.Instance.m_ZaiFangDaZhao)
			return;

		// Damage is ignored while the ScreenGame flag is set or once the selected WuJiang's hit
		// points are already 0.
		if (m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.m_Hp > 0)
		{
		try
		{
			if (!m_is_invincible)
			{
				// In the tutorial a WuJiang at 1 hit point takes no more loss, so the tutorial
				// cannot kill it; the hit sound and event still fire.
				if (!(m_is_tutorial && m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.m_Hp == 1))
				{
					// Loss is damage minus defence, at least 1, and hit points are clamped at 0.
					// Damage 10 against defence 4 removes 6, and damage 3 against defence 5
					// removes 1.
					m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.m_Hp -= (damage - m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.m_Defence) > 1 ? (damage - m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.m_Defence) : 1;
					if(m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.m_Hp < 0) m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.m_Hp = 0;
				}
				SoundManager.PlaySound(audio, SOUND_ID_WALL_HIT, false, false, 0.0f);
				EventManager.RaiseOnPlayerTookDamage(m_player_wall);
			}
			else if (Console.instance.m_god_state)
			{
				// While invincible no hit points are lost; the sound and damage event play only
				// when the console's god state is on.
				SoundManager.PlaySound(audio, SOUND_ID_WALL_HIT, false, false, 0.0f);
				EventManager.RaiseOnPlayerTookDamage(m_player_wall);
			}
			
			// Death is checked from the hit points after this hit, so it fires on the hit that
			// reaches 0.
			if (m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.m_Hp <= 0)
				EventManager.RaiseOnPlayerDied();
		}
		catch(System.Exception ex)
		{
			Debug.Log("Player Manager Exception" + ex);
		}
		}
	}

	// 显示菜单
	public void OnUIMenuShown(MenuScreen screen)
	{
		// Weapons and wall are reset when the game-over screen or the ScreenFengmian screen
		// appears.
		if (screen.name == "ScreenGameOver" || screen.name == "ScreenFengmian")
			UpdatePlayer();
	}

	// 敌人掉落物品
	private void HandleEnemyDroppedPickup(string pickup)
	{
		// Unknown names switch level pickups back on at once, since no pickup will complete to do
		// it in Update.
		if (!m_pickup_table.ContainsKey(pickup))
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Undefined pickup - " + pickup);

			EventManager.RaiseOnLevelManagerTogglePickups(true);
			return;
		}

		// The named pickup replaces the active one, and Update drives it from here.
		m_active_pickup			= m_pickup_table[pickup];
		m_active_pickup.OnStateEnter();
	}
	
	// 监听输入事件
	private void HandleInputPrimary(Vector3 target)
	{
		if (m_input_active)
		{
			bool fired = m_weapon_ballista[m_SelectWuJiangNum].Fire(target);
		}
	}
	
	// 监听手势事件 
	private void HandleInputSecondary(Vector3 start, Vector3 end)
	{
		if (m_input_active)
		{
			bool fired = m_weapon_ground[m_SelectWuJiangNum].Fire(start, end);
		}
	}
	
	// 三指处理
	private void HandleInputTetriary(Vector3 target,WeaponBallista weaponBallista)
	{
		if (m_input_active)
		{
			bool fired = weaponBallista.Fire(target);
		}
	}

	// 提升城墙
	private void HandleUpgradeWall()
	{

	}

	public void WeaponSet()
	{
		Debug.Log("PlayerData.m_TutorialState:    "+ PlayerData.m_TutorialState);
		// A tutorial state below 2 forces slot 3; otherwise the saved selection is used.
		if(PlayerData.m_TutorialState < 2)
		{
			m_SelectWuJiangNum = 3;
		}else{
			m_SelectWuJiangNum = PlayerData.m_SelectWuJiangNum;
		}


		for(int i=0;i<m_weapon_ballista.Length;i++)
		{
			// The selected ballista spawns at the origin; the others are placed at (100, 100, 100)
			// and still initialized.
			if(i == m_SelectWuJiangNum)
			{
				m_weapon_ballista[i].m_Spawnpoint = Vector3.zero;
			}
			else
			{
				m_weapon_ballista[i].m_Spawnpoint = new Vector3(100.0f,100.0f,100.0f);

			}
			m_weapon_ballista[i].Initialize();

		}

		// Only the selected WuJiang gets NengLiReset.
		m_weapon_ballista[m_SelectWuJiangNum].m_WuJiang.NengLiReset();

	}


	// 提升弩炮
	private void HandleUpgradeBallista(PLAYER_BALLISTA_PARTS part)
	{
	}	

	// 场景初始化
	public void FromXML(XElement xml)
	{
		XElement el					= XMLHelper.GetElement("ballista", xml);
		
		// All four ballistas read the same ballista element, and each is parented here, renamed by
		// slot and flagged m_dontDelete.
		for(int i=0;i<m_weapon_ballista.Length;i++)
		{
			m_weapon_ballista[i]	= ResourcePool.GetResource("Weapons/Ballista/WeaponBallista"+i, null) as WeaponBallista;
			m_weapon_ballista[i].FromXML(el);
			m_weapon_ballista[i].transform.parent = transform;
			m_weapon_ballista[i].gameObject.name = "m_weapon_ballista"+i;

			m_weapon_ballista[i].m_dontDelete = true;
			if(i == m_SelectWuJiangNum)
			{
				m_weapon_ballista[i].m_Spawnpoint = Vector3.zero;
			}
			else
			{
				m_weapon_ballista[i].m_Spawnpoint = new Vector3(100.0f,100.0f,100.0f);

			}
			m_weapon_ballista[i].Initialize();
		}

		
		el							= XMLHelper.GetElement("ground", xml);
		for(int j=0;j<m_weapon_ground.Length;j++)
		{
		// Each ballista's object must carry a WeaponGround component, which reads the ground
		// element and starts with the saved elemental type.
		m_weapon_ground[j]				= m_weapon_ballista[j].GetComponent<WeaponGround>();
		m_weapon_ground[j].FromXML(el);
		m_weapon_ground[j].Initialize((GROUND_POWER_TYPE)PlayerData.m_selectedElemental);
		}
		
		el							= XMLHelper.GetElement("wall", xml);
		m_player_wall				= ResourcePool.GetResource("Wall/PlayerWall", null) as PlayerWall;
		m_player_wall.FromXML(el);
		m_player_wall.Initialize();
		m_player_wall.transform.parent												= transform;

		// These keys are the names HandleEnemyDroppedPickup accepts, and only the shield pickup
		// reads extra XML.
		m_pickup_table												= new Dictionary<string, BasePickup>();
		m_pickup_table["health"]									= new PickupHealth(this);
		m_pickup_table["shield"]									= new PickupShield(this);
		m_pickup_table["shield"].FromXML(XMLHelper.GetElement("shield_signal_time", xml));
		m_pickup_table["mana"]										= new PickupMana(this);
		m_pickup_table["gold"]										= new PickupGold(this);
	}

	// 开始引导
	private void OnTutorialRefillMana()
	{
		m_weapon_ground[m_SelectWuJiangNum].Fill();
	}

	// 调试上帝模式
	private void HandleDebugGodMode()
	{
		m_is_invincible			= !m_is_invincible;
	}
	
	// 调试恢复气力
	private void HandleDebugRefillMana()
	{
		m_weapon_ground[m_SelectWuJiangNum].Fill();
		EventManager.RaiseOnPlayerManaValue(m_weapon_ground[m_SelectWuJiangNum].ammo);
	}

	private void OnEnemyTookCriticalDamage(EnemyEntity e)
	{
		// Mana gained is the enemy's value times the recharge rate at the player's level, so 2
		// times 5 adds 10. Above the WuJiang's maximum, the weapon is refilled with Fill instead.
		m_weapon_ground[m_SelectWuJiangNum].ChangeAmmoAmount(e.m_mana_value * m_weapon_ground[m_SelectWuJiangNum].m_baseRecharge[PlayerData.m_manaRechargeLevel]);
		if (m_weapon_ground[m_SelectWuJiangNum].ammo > m_weapon_ground[m_SelectWuJiangNum].m_WuJiang.m_MaxMp)
			m_weapon_ground[m_SelectWuJiangNum].Fill();
		
		EventManager.RaiseOnPlayerManaValue(m_weapon_ground[m_SelectWuJiangNum].ammo);
	}

	// 敌人受到伤害事件
	private void OnEnemyTookDamage(EnemyEntity enemy)
	{
		// Only kills recharge, and not enemies whose last damage came from reaching the wall.
		if (enemy.m_hitpoints <= 0.0f && enemy.m_last_damage_type != DamageType.REACH_WALL)
		{
			m_weapon_ground[m_SelectWuJiangNum].ChangeAmmoAmount(enemy.m_mana_value * m_weapon_ground[m_SelectWuJiangNum].m_baseRecharge[PlayerData.m_manaRechargeLevel]);
		}
	}

	// 成功
	private void OnStoreItemTransactionComplete(string id, string title, string price, string currency, bool success, string message)
	{
		// Weapons and wall are reset after every store transaction, whatever its success flag
		// says.
		UpdatePlayer();
	}
}
