/*
 * Runs one pooled enemy. FromProperties copies an enemy definition into base stats and behaviours,
 * then calls Initialize, which resets current stats and enters the spawn behaviour. Each frame
 * Update ends the red damage flash, calls Die once hitpoints reach zero, ticks the buff emitter
 * and active buffs, and advances the behaviour sequence unless immobilized. TakeDamage, called
 * directly or from projectile-hit and kill-all events, only lowers hitpoints, so death is noticed
 * on the next Update. Buffs are kept one per id and are exited on death, deactivation or
 * RemoveBuffs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using UnityEngine;

public class EnemyEntity : GameEntity
{
	public float m_spawnEffectTime = 1.0f;
	public string m_name;
	public Grid2 m_position;
	public Grid2 m_size;
	/// <summary>
	/// Base values are set by FromProperties and copied into the matching current fields by
	/// Initialize, so changes to current values are undone on the next Initialize.
	/// </summary>
	public float m_base_hitpoints;
	public float m_base_defence = 0.0f;
	public float m_base_speed;
	public float m_base_attack_speed;
	public float m_base_rotate_speed;
	public float m_hitpoints;
	public float m_defence = 0.0f;
	public float m_speed;
	public float m_attack_speed;
	public float m_rotate_speed;
	public float m_damage_time = 0.0f;
	public int m_base_damage;
	public int m_base_gold;
	public int m_damage;
	public int m_gold;
	public float m_mana_value;

	public bool m_is_invincible = false;
	public bool m_is_dying = false;
	public bool m_is_airborne = false;
	public bool m_is_immobilized = false;
	public bool m_die_on_wall;
	public bool m_base_recieve_buff = true;
	public DamageType m_last_damage_type = DamageType.ARROW;
	
	// Effects!
	Dictionary<string, List<Effect>> m_effects = null;

	public Dictionary<string, List<Effect>> effects { get { return m_effects; }}

	public string m_effect_shield;
	public string m_effect_fire;
	public string m_effect_ice;

	// Animations!
	public string[] m_animation_die = null;
	
	public string m_effectBackFireJetpack;
	public string m_effectBackFireEquite;
	public string m_effectSignal;
	public string m_effectShoot;
	
	// Sounds.
	public string m_sound_spawn;
	public string m_sound_die;
	public string m_sound_attack_fire;
	public string m_sound_attack_charge;
	public string m_sound_jump;
	public string m_sound_spawn_chatter;
	public string m_sound_death_chatter;
	public string m_sound_reach_wall_chatter;
	public string m_sound_jump_chatter;
	public AudioSource m_chatterAudioSource = null;

	// State!
	public bool m_move_interrupted = false;
	public bool m_attack_interrupted = false;
	public bool m_recieve_buff;

	/// <summary>
	/// m_behaviours runs once, in order, after the spawn behaviour; m_current_behaviour_index
	/// counts how many have started, and m_default_behaviour repeats after the list is used up.
	/// </summary>
	protected List<BaseBehaviour> m_behaviours = null;
	protected BaseBehaviour m_current_behaviour = null;
	protected int m_current_behaviour_index = 0;
	protected BaseBehaviour m_spawn_behaviour = null;
	protected BaseBehaviour m_die_behaviour = null;
	protected BaseBehaviour m_default_behaviour = null;
	protected BaseBehaviour m_reach_wall_behaviour = null;
	protected Dictionary<string, BaseBuff> m_active_buffs = null;
	protected List<string> m_expired_buffs = null;
	public BaseBuffEmitter m_buff_emitter = null;
	/// <summary>
	/// Maps each flashed child renderer to its shared material so the damage flash can be undone.
	/// </summary>
	protected Dictionary<Renderer, Material> m_node_materials = null;
	protected Material m_damage_highlight_material = null;
	protected float m_damage_highlight_start = 0.0f;
	protected float m_damage_highlight_linger = 0.0f;
	protected bool m_damage_highlight_active = false;

	// Pickups!
	public bool m_has_pickup = false;
	public Dictionary<string, float> m_pickup_probability = null; // pickup key, probability.
	public float m_pickup_total_probability = 0.0f;

	public Dictionary<string, GameEntity> m_behaviourAnimations;

	private void Start()
	{
		m_active_buffs = new Dictionary<string, BaseBuff>();
		m_expired_buffs = new List<string>();

		m_damage_highlight_linger = 0.1f;
		m_damage_highlight_material = ResourceManager.GetResource("Materials/Red") as Material;
		m_node_materials = new Dictionary<Renderer, Material>();
		// The argument true includes inactive children; only renderers that have a material using
		// that exact shader name are flashed.
		Renderer[] rendererChildren = GetComponentsInChildren<Renderer>(true);
		foreach (Renderer rendererChild in rendererChildren)
		{
			if (rendererChild.sharedMaterial != null && rendererChild.sharedMaterial.shader.name == "Mobile/Unlit (Supports Lightmap)")
			{
				m_node_materials.Add(rendererChild, rendererChild.sharedMaterial);
			}
		}
	}

	public override void Initialize()
	{
		base.Initialize();

		m_is_dying = false;
		m_is_airborne = false;
		m_is_invincible = false;
		m_is_immobilized = false;

		m_hitpoints = m_base_hitpoints;
		m_defence = m_base_defence;
		m_speed = m_base_speed;
		m_attack_speed = m_base_attack_speed;
		m_gold = m_base_gold;
		m_damage = m_base_damage;
		m_rotate_speed = m_base_rotate_speed;
		m_recieve_buff = m_base_recieve_buff;

		transform.GetComponent<xuetiao>().Initialize();
		
		// Needs FromProperties to have set the spawn behaviour and behaviour list; the sequence
		// always restarts from the spawn behaviour.
		m_current_behaviour_index = 0;
		m_current_behaviour = m_spawn_behaviour;
		m_current_behaviour.OnStateEnter();

		EventManager.RaiseOnEnemySpawn(this);

		foreach (AnimationState animation_state in m_animation)
		{
			if (animation_state.name == "attack")
			{
				// Scales the attack clip so one play lasts m_base_attack_speed seconds: a 2 s clip
				// with attack speed 0.5 gets speed 4 and finishes in 0.5 s. Every other clip is
				// reset to speed 1.
				animation_state.speed = animation_state.length / m_base_attack_speed;
			}
			else
			{
				animation_state.speed = 1.0f;
			}
		}
	}

	private void Update()
	{
		// Damage Highlight Effects!
		if (m_damage_highlight_active)
		{
			// The flash lasts m_damage_highlight_linger, 0.1 s as set in Start, after the latest
			// hit; each hit restarts the timer.
			if (Time.time > m_damage_highlight_start + m_damage_highlight_linger) { RemoveMaterialEffect(); }
		}

		if (m_is_alive)
		{
			// Die if hitpoints are this low!
			if (m_is_dying == false)
			{
				// m_is_dying stops Die from running twice, and returning skips buffs and
				// behaviours for the frame in which death begins.
				if (m_hitpoints <= 0.0f) { Die(); return; }
			}
	
			// Remove expired buffs?
			if (m_buff_emitter != null)
			{
				m_buff_emitter.Update();
			}

			// Completed buffs are only recorded here and removed after the loop, because removing
			// dictionary entries while enumerating Values throws.
			foreach (BaseBuff buff in m_active_buffs.Values)
			{
				buff.OnStateUpdate();
				if (buff.m_stateComplete)
				{
					m_expired_buffs.Add(buff.m_buffId);
				}
			}

			if (m_expired_buffs.Count > 0)
			{
				foreach (string buffId in m_expired_buffs)
				{
					m_active_buffs.Remove(buffId);
				}
				m_expired_buffs.Clear();
			}

			// Do fun stuff if not immobilized!
			if (m_is_immobilized == false)
			{
				// Immobilized enemies still tick buffs, but their behaviour neither updates nor
				// advances.
				if (m_current_behaviour.m_state_complete == false)
				{
					m_current_behaviour.OnStateUpdate();
				}
				else
				{
					// Reaching the last row the enemy fits in overrides the sequence: with a grid
					// height of 10 and a size of 2 this fires at row 8.
					if (m_position.y == (NavigationGrid.m_grid_size.y - m_size.y))
					{
						m_current_behaviour = m_reach_wall_behaviour;
					}
					else
					{
						// Takes the next listed behaviour; when none remain, the default behaviour
						// is entered again each time it completes.
						if (m_behaviours.Count > m_current_behaviour_index)
						{
							m_current_behaviour = m_behaviours[m_current_behaviour_index];
							m_current_behaviour_index++;
						}
						else
						{
							m_current_behaviour = m_default_behaviour;
						}
					}
	
					m_current_behaviour.OnStateEnter();
				}
			}
		}
	}

	public void FromProperties(EnemyInstanceProperties instance, Grid2 position)
	{
		// Create behaviours from properties.
		EnemyProperties properties = PropertiesManager.GetEnemyProperties(instance.m_enemyID);

		// Properties.
		m_name = properties.m_enemy_name;
		m_base_hitpoints = properties.m_base_hitpoints;
		m_base_defence = properties.m_base_defence;
		m_base_speed = properties.m_base_speed;
		m_base_attack_speed = properties.m_base_attack_speed;
		m_base_rotate_speed = properties.m_base_rotate_speed;
		m_base_damage = properties.m_base_damage;
		m_base_gold = properties.m_gold;
		m_base_recieve_buff = properties.m_base_recieve_buff;
		// m_effects, like m_pickup_probability below, takes the definition's dictionary reference,
		// so the dictionary is shared with the definition.
		m_effects = properties.effects;

		m_effect_shield = properties.m_effect_shield;
		m_effect_fire = properties.m_effect_fire;
		m_effect_ice = properties.m_effect_ice;

		// Animations.
		m_animation_die = properties.m_animation_die;
		m_spawnEffectTime = properties.m_spawnEffectTime;

		// Sounds.
		m_sound_spawn = properties.m_sound_spawn;
		m_sound_die = properties.m_sound_die;
		m_sound_attack_fire = properties.m_sound_attack_fire;
		m_sound_attack_charge = properties.m_sound_attack_charge;
		m_sound_jump = properties.m_sound_jump;
		m_sound_spawn_chatter = properties.m_sound_spawn_chatter;
		m_sound_death_chatter = properties.m_sound_death_chatter;
		m_sound_reach_wall_chatter = properties.m_sound_reach_wall_chatter;
		m_sound_jump_chatter = properties.m_sound_jump_chatter;

		// Buff emitter.
		if (properties.m_buff_emitter != null)
		{
			// Each enemy gets its own emitter with itself as origin; without one m_buff_emitter
			// stays null, which Update and HandleBuff check.
			m_buff_emitter = new BaseBuffEmitter();
			m_buff_emitter.m_buff = properties.m_buff_emitter.m_buff;
			m_buff_emitter.m_radius = properties.m_buff_emitter.m_radius;
			m_buff_emitter.m_frequency = properties.m_buff_emitter.m_frequency;
			m_buff_emitter.m_emissionOrigin = this;
		}
		else
			m_buff_emitter = null;

		// Pickup.
		if (properties.m_has_pickup == true)
		{
			m_has_pickup = true;
			m_pickup_probability = properties.m_pickup_probability;
			m_pickup_total_probability = properties.m_pickup_total_probability + PropertiesManager.m_permanent.GetProperty("luck").GetModifier(PlayerData.m_scavengeLevel);
		}
		else
			m_has_pickup = false;

		// Behaviours.
		m_behaviours = new List<BaseBehaviour>();
		if (properties.m_behaviour.Count > 0)
		{
			foreach (BaseBehaviour behaviour in properties.m_behaviour)
			{
				// Every behaviour, including the four special ones below, is obtained through
				// Clone(this) rather than by storing the definition's objects.
				m_behaviours.Add(behaviour.Clone(this));
			}
		}
		m_spawn_behaviour = properties.m_behaviour_spawn.Clone(this);
		m_die_behaviour = properties.m_behaviour_die.Clone(this);
		m_default_behaviour = properties.m_behaviour_default.Clone(this);
		m_reach_wall_behaviour = properties.m_behaviour_reach_wall.Clone(this);
		m_die_on_wall = properties.m_die_on_wall;

		// Movability.
		m_size = properties.m_size;
		m_position = position;

		Initialize();
	}

	public virtual void TakeDamage(float damage, DamageType damageType)
	{
		// Hits on an enemy at zero hitpoints or below are dropped, so it cannot be damaged again
		// while dying.
		if (m_hitpoints <= 0) { return; }

		// Check if immune.
		if (m_is_airborne)
		{
			// Airborne enemies take only LIGHTNING, REACH_WALL and SUPER; invincible ones take
			// only REACH_WALL, SUPER and the three elemental types. An enemy that is both passes
			// only REACH_WALL and SUPER.
			if ((damageType != DamageType.LIGHTNING) && (damageType != DamageType.REACH_WALL) && (damageType != DamageType.SUPER)) { return; }
		}

		if (m_is_invincible)
		{
			if ((damageType != DamageType.REACH_WALL) && (damageType != DamageType.SUPER) && 
				(damageType != DamageType.ELEMENTAL_FIRE) &&
				(damageType != DamageType.ELEMENTAL_GROUND) &&
				(damageType != DamageType.ELEMENTAL_ICE))
			{
				return;
			}
		}

		// Interrupt attacking unless it's fire.
		if (damageType != DamageType.ELEMENTAL_FIRE)
		{
			m_attack_interrupted = true;
		}

		// Calculate damage.
		float appliedDamage = 0.0f;

		// Only arrow hits are reduced by defence, with a floor of 1: damage 10 against defence 4
		// applies 6, damage 3 against defence 5 applies 1. Other types apply the full amount.
		if ((damageType == DamageType.ARROW) || (damageType == DamageType.ARROW_CRITICAL))
		{
			if ((damage - m_defence) > 0)
			{
				appliedDamage = damage - m_defence;
			}
			else
			{
				appliedDamage = 1;
			}
		}
		else
		{
			appliedDamage = damage;
		}

		// Apply damage.
		m_hitpoints -= appliedDamage;

		// The xuetiao component gets the applied amount and whether it was critical, then the
		// remaining share of base hitpoints, clamped at 0: 30 left of 120 passes 0.25.
		transform.GetComponent<xuetiao>().ShangHaiXianShi(appliedDamage, damageType == DamageType.ARROW_CRITICAL);

		if (m_hitpoints <= 0)
		{
			transform.GetComponent<xuetiao>().XueLiangSheZhi(0);
		}
		else
		{
			transform.GetComponent<xuetiao>().XueLiangSheZhi(m_hitpoints / m_base_hitpoints);
		}

		// Raise damage event!
		m_last_damage_type = damageType;
		EventManager.RaiseOnEnemyTookDamage(this);
		
		// Special event for critical hits.
		if (damageType == DamageType.ARROW_CRITICAL)
		{
			EventManager.RaiseOnEnemyTookCriticalDamage(this);
		}

		// Highlight material for damage effect.
		if (m_hitpoints > 0)
		{
			ApplyMaterialEffect(m_damage_highlight_material);
		}
	}

	/// <summary>
	/// Chooses the death type, ends all buffs and the current behaviour, and switches to the die
	/// behaviour, which must be a BehaviourDie for the cast below.
	/// </summary>
	private void Die()
	{
		m_is_dying = true;

		// Check for status effects!
		BehaviourDie.DeathType deathType = BehaviourDie.DeathType.REGULAR;
		foreach (BaseBuff buff in m_active_buffs.Values)
		{
			// A buff id containing FIRE or ICE sets the death type, ICE winning within one id and
			// the last matching buff deciding; a last hit of ELEMENTAL_GROUND then overrides
			// either with EARTH.
			if (buff.m_buffId.Contains("FIRE")) { deathType = BehaviourDie.DeathType.FIRE; }
			if (buff.m_buffId.Contains("ICE")) { deathType = BehaviourDie.DeathType.ICE; }
			buff.OnStateExit();
		}

		if (m_last_damage_type == DamageType.ELEMENTAL_GROUND) { deathType = BehaviourDie.DeathType.EARTH; }

		// Clear Active Buffs
		m_active_buffs.Clear();

		// Clean up current behaviour.
		if (m_current_behaviour != null) { m_current_behaviour.OnStateDestroy(); }
		
		// Transition to death behaviour.
		m_current_behaviour = m_die_behaviour;
		(m_die_behaviour as BehaviourDie).m_deathType = deathType;
		
		m_current_behaviour.me = this;
		m_current_behaviour.OnStateEnter();
	}
	
	public void RemoveBuffs()
	{
		// Expects m_active_buffs to exist already, from Start or ApplyBuff; each buff gets
		// OnStateExit before the dictionary is emptied.
		foreach (BaseBuff buff in m_active_buffs.Values)
		{
			buff.OnStateExit();
		}
		m_active_buffs.Clear();
	}

	private void OnEnable()
	{
		// Paired with the removals in OnDisable, so a disabled enemy gets no hits, buffs or battle
		// events and is never subscribed twice.
		EventManager.OnPlayerProjectileHit += HandleProjectileHit;
		EventManager.OnEnemyBuff += HandleBuff;
		EventManager.OnKillAllEnemies += OnKillAllEnemies;
		EventManager.OnBattleOver += OnBattleOver;
	}

	private void OnDisable()
	{
		EventManager.OnPlayerProjectileHit -= HandleProjectileHit;
		EventManager.OnEnemyBuff -= HandleBuff;
		EventManager.OnKillAllEnemies -= OnKillAllEnemies;
		EventManager.OnBattleOver -= OnBattleOver;
	}

	private void HandleProjectileHit(Vector3 point, float radius, float damage, DamageType type)
	{
		// The hit area is tested in the x-z plane with radius along x and radius times
		// Constants.zDepthCompensation along z.
		if (MathEx.PointInEllipse(transform.position.x, transform.position.z, point.x, point.z, radius, radius * Constants.zDepthCompensation))
		{
			TakeDamage(damage, type);
		}
	}

	private void HandleBuff(Vector3 point, float radius, BaseBuff buff)
	{
		if (!m_is_airborne)
		{
			if (!m_recieve_buff)
			{
				// An enemy that cannot receive buffs accepts only mandatory ones, and only while
				// hitpoints are above zero.
				if ((buff.m_mandatory == false) || m_hitpoints <= 0)
					return;
			}

			if (m_buff_emitter != null)
			{
				// A buff with the same id as this enemy's own emitted buff is ignored.
				if (m_buff_emitter.m_buff.m_buffId == buff.m_buffId)
					return;
			}

			// m_active_buffs is null before Start, so earlier buffs are dropped.
			if (m_active_buffs != null)
			{
				if (MathEx.PointInEllipse(transform.position.x, transform.position.z, point.x, point.z, radius, radius * Constants.zDepthCompensation))
				{
					// An id already active is refreshed rather than stacked; a new id gets its own
					// entered clone, as in ApplyBuff.
					if (m_active_buffs.ContainsKey(buff.m_buffId))
					{
						m_active_buffs[buff.m_buffId].OnStateRefresh();
					}
					else
					{
						BaseBuff cloneBuff = buff.Clone(this);
						cloneBuff.OnStateEnter();
						m_active_buffs.Add(cloneBuff.m_buffId, cloneBuff);
					}
				}
			}
		}
	}

	public override void SetInactive()
	{
		// Clear out buffs!
		if (m_active_buffs != null)
		{
			foreach (BaseBuff buff in m_active_buffs.Values)
			{
				buff.OnStateExit();
			}
			
			m_active_buffs.Clear();
		}

		base.SetInactive();
	}

	public void ApplyBuff(BaseBuff buff)
	{
		// Created on demand, so ApplyBuff also works before Start has run.
		if (m_active_buffs == null)
		{
			m_active_buffs = new Dictionary<string, BaseBuff>();
		}

		if (m_active_buffs.ContainsKey(buff.m_buffId))
		{
			m_active_buffs[buff.m_buffId].OnStateRefresh();
		}
		else
		{
			BaseBuff cloneBuff = buff.Clone(this);
			cloneBuff.OnStateEnter();
			m_active_buffs.Add(cloneBuff.m_buffId, cloneBuff);
		}
	}

	private void ApplyMaterialEffect(Material material)
	{
        if (m_node_materials == null) { return; }
		
		m_damage_highlight_active = true;
		m_damage_highlight_start = Time.time;
		foreach (KeyValuePair<Renderer, Material> kvp in m_node_materials)
		{
			// Assigning .material gives each renderer the highlight, while the map keeps the
			// shared originals for RemoveMaterialEffect.
			kvp.Key.material = material;
		}
	}

	private void RemoveMaterialEffect()
	{
		m_damage_highlight_active = false;
		foreach (KeyValuePair<Renderer, Material> kvp in m_node_materials)
		{
			kvp.Key.material = kvp.Value;
		}
	}

	private void OnBattleOver(BattleManager battle)
	{
		// Frees the grid cells held at m_position with m_size before the behaviour is destroyed
		// and the enemy deactivated.
		NavigationGrid.FreeGrid(m_position, m_size);

		if (m_current_behaviour != null)
		{
			m_current_behaviour.OnStateDestroy();
			m_current_behaviour = null;
		}

		SetInactive();
	}

	private void OnKillAllEnemies()
	{
		// SUPER passes both immunity checks and ignores defence, but 1000 is a fixed amount, so an
		// enemy with more than 1000 hitpoints survives.
		TakeDamage(1000, DamageType.SUPER);
	}
}
