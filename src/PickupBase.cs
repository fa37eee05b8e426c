/*
 * Defines pickup effects as small state objects bound to a PlayerManager. OnStateEnter records the
 * start time, clears m_state_complete and plays the sound id each subclass constructor stores in
 * SOUND_ID_PICKUP; OnStateExit marks completion. Gold, health and mana apply at once and finish
 * inside OnStateEnter, while the shield stays active until OnStateUpdate sees its duration pass.
 */
using System;
using System.Xml.Linq;

using UnityEngine;

public class BasePickup
{
	public PlayerManager me;
	public float m_state_start_time;
	public bool m_state_complete;
	
	/// <summary>
	/// Not set in the base class; each subclass constructor assigns it before OnStateEnter can play
	/// it.
	/// </summary>
	protected string SOUND_ID_PICKUP;

	public BasePickup(PlayerManager player)
	{
		me = player;
	}
	
	public virtual void OnStateEnter()
	{
		m_state_start_time = Time.time;
		m_state_complete = false;
		
		SoundManager.PlaySound(me.audio, SOUND_ID_PICKUP);
	}
	
	public virtual void OnStateUpdate() {}
	
	public virtual void OnStateExit()
	{
		m_state_complete = true;
	}

	public virtual bool FromXML(XElement xml)
	{
		return true;
	}
}

public class PickupGold : BasePickup
{
	private const string SOUND_ID_GOLD_PICKUP = "PICKUP_GOLD";

	public PickupGold(PlayerManager player) : base(player)
	{
		SOUND_ID_PICKUP = SOUND_ID_GOLD_PICKUP;
	}

	public override void OnStateEnter()
	{
		base.OnStateEnter();

		EventManager.RaiseOnGUIShowOSF("OSFPickupGold");
		// The gold amount is the pickup_gold modifier for the player's pickup gold level,
		// truncated to int.
		EventManager.RaiseOnAddGold((int)PropertiesManager.m_permanent.GetProperty("pickup_gold").GetModifier(PlayerData.m_pickupGoldLevel));

		OnStateExit();
	}
}

public class PickupHealth : BasePickup
{
	private const string SOUND_ID_HEALTH_PICKUP = "PICKUP_HEALTH";

	public PickupHealth(PlayerManager player) : base(player)
	{
		SOUND_ID_PICKUP = SOUND_ID_HEALTH_PICKUP;
	}

	public override void OnStateEnter()
	{
		base.OnStateEnter();

		EventManager.RaiseOnGUIShowOSF("OSFPickupHealth");
		
		// Heals the selected ballista entry's m_WuJiang only when below max, then clamps: 8 of 10
		// plus 5 gives 13, cut back to 10.
		if (me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Hp < me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_MaxHp)
		{
			me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Hp += (int)PropertiesManager.m_permanent.GetProperty("pickup_health").GetModifier(PlayerData.m_pickupHealthLevel);
			if (me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Hp > me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_MaxHp)
			{
				me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Hp = me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_MaxHp;
			}
		}

		OnStateExit();
	}
}

public class PickupMana : BasePickup
{
	private const string SOUND_ID_MANA_PICKUP = "PICKUP_MANA";
	public PickupMana(PlayerManager player) : base(player)
	{
		SOUND_ID_PICKUP = SOUND_ID_MANA_PICKUP;
	}

	public override void OnStateEnter()
	{
		base.OnStateEnter();

		EventManager.RaiseOnGUIShowOSF("OSFPickupMana");

		// Mana gained is the selected ground weapon's m_cost times the pickup_mana modifier,
		// truncated: cost 20 at 1.5 gives 30, added and clamped like health.
		int manaGain = (int)(me.m_weapon_ground[PlayerManager.Instance.m_SelectWuJiangNum].m_cost * PropertiesManager.m_permanent.GetProperty("pickup_mana").GetModifier(PlayerData.m_pickupManaLevel));

		if (me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp < me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_MaxMp)
		{
			me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp += manaGain;
			if (me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp > me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_MaxMp)
			{
				me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp = me.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_MaxMp;
			}
		}

		OnStateExit();
	}
}

public class PickupShield : BasePickup
{
	private const string SOUND_ID_SHIELD_PICKUP = "PICKUP_SHIELD";

	private bool did_signal = false;
	private float m_blinkTime = 1;

	public PickupShield(PlayerManager player) : base(player)
	{
		SOUND_ID_PICKUP = SOUND_ID_SHIELD_PICKUP;
	}

	public override void OnStateEnter()
	{
		base.OnStateEnter();

		// Invincibility starts here; OnStateExit is where it is reset.
		me.m_is_invincible = true;

		m_state_start_time = Time.time;

		EventManager.RaiseOnGUIShowOSF("OSFPickupShield");

		did_signal = false;
	}

	public override void OnStateUpdate()
	{
		base.OnStateUpdate();

		// The duration is the pickup_shield modifier at the shield level, and the GUI signal fires
		// once, m_blinkTime seconds before the end: duration 5 with blink 1 signals after 4 s and
		// exits after 5 s.
		if ((did_signal == false) &&
		    (Time.time - m_state_start_time > PropertiesManager.m_permanent.GetProperty("pickup_shield").GetModifier(PlayerData.m_pickupShieldLevel) - m_blinkTime))
		{
			did_signal = true;
			EventManager.RaiseOnGUISignalOSF("OSFPickupShield");
		}

		if (Time.time - m_state_start_time > PropertiesManager.m_permanent.GetProperty("pickup_shield").GetModifier(PlayerData.m_pickupShieldLevel))
		{
			OnStateExit();
		}
	}

	public override void OnStateExit()
	{
		base.OnStateExit();

		// Invincibility stays on while the console god state is set.
		if (!Console.instance.m_god_state)
		{
			me.m_is_invincible = false;
		}
		EventManager.RaiseOnGUIHideOSF("OSFPickupShield");
	}

	public override bool FromXML(XElement xml)
	{
		if (xml != null)
		{
			// Reads the element text as the blink lead time using invariant culture; a null
			// element returns false and keeps the default of 1 second.
			m_blinkTime = Convert.ToSingle(xml.Value, System.Globalization.CultureInfo.InvariantCulture);
			return true;
		}
		return false;
	}
}
