/*
 * Runs the player's ground power: the current element, its projectile properties, and mana kept on
 * the linked WuJiang's m_Mp. FromXML reads the base cost and the recharge multipliers for each
 * level. Initialize loads the water, fire and earth properties, zeroes mana and copies the cost,
 * and Fire needs those properties loaded. Fire raises release events, takes a projectile for the
 * element from ResourcePool, configures it at the x from MathEx.IntersectZ and releases it. The
 * mana helpers cap at m_MaxMp and broadcast each new value.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;

public class WeaponGround : GameEntity
{
	private const string SOUND_ID_NO_MANA = "NOT_ENOUGH_MANA";

	/// <summary>
	/// The properties.
	/// </summary>
	private GroundProjectileWaterProperties m_waterProperties;
	private GroundProjectileEarthProperties m_earthProperties;
	private GroundProjectileFireProperties m_fireProperties;
	/// <summary>
	/// Only the wind properties are created here; the other three stay null until Initialize loads
	/// them.
	/// </summary>
	private GroundProjectileWindProperties m_windProperties = new GroundProjectileWindProperties();

	public float m_baseCost;
	/// <summary>
	/// One multiplier per level element under recharge, in document order.
	/// </summary>
	public List<float> m_baseRecharge;
	public float m_cost;

	/// <summary>
	/// The current type.
	/// </summary>
	private GROUND_POWER_TYPE m_currentType;

	public GroundProjectileEarthProperties EarthProperties
	{
		get
		{
			return m_earthProperties;
		}
	}

	public GroundProjectileFireProperties FireProperties
	{
		get
		{
			return m_fireProperties;
		}
	}

	public GroundProjectileWaterProperties WaterProperties
	{
		get
		{
			return m_waterProperties;
		}
	}

	public GroundProjectileWindProperties WindProperties
	{
		get
		{
			return m_windProperties;
		}
	}
	public WuJiang m_WuJiang;
	public float ammo
	{
		get
		{
            return m_WuJiang.m_Mp;
		}
	}

	public GROUND_POWER_TYPE currentType
	{
		get
		{
			return m_currentType;
		}
		set
		{
			m_currentType = value;
			// The setter also stores the selection in PlayerData as an int; Initialize and the
			// debug cycle write m_currentType directly and leave PlayerData unchanged.
			PlayerData.m_selectedElemental = (int)m_currentType;
		}
	}
    /// <summary>
    /// Static, so the debug toggle is shared by every WeaponGround.
    /// </summary>
    public static bool m_unlimitedMana = false;

    public void Initialize(GROUND_POWER_TYPE selected)
    {
        m_waterProperties = (GroundProjectileWaterProperties)PropertiesManager.m_permanent.GetProperty("water");
        m_fireProperties = (GroundProjectileFireProperties)PropertiesManager.m_permanent.GetProperty("fire");
        m_earthProperties = (GroundProjectileEarthProperties)PropertiesManager.m_permanent.GetProperty("earth");

		m_WuJiang.m_Mp = 0;
		m_cost = m_baseCost;
		m_currentType = selected;
	}

	private void OnEnable()
	{
		EventManager.OnDebugChangeGroundWeapon			+= OnDebugChangeGroundWeapon;
		EventManager.OnDebugUnlimitedMana			+= OnDebugUnlimitedMana;
	}

	private void OnDisable()
	{
		EventManager.OnDebugChangeGroundWeapon			-= OnDebugChangeGroundWeapon;
		EventManager.OnDebugUnlimitedMana			-= OnDebugUnlimitedMana;
	}

	public bool Fire(Vector3 start, Vector3 end)
	{
        // These events are raised before any projectile spawns, so listeners see the release even
        // when Fire returns false.
        EventManager.RaiseOnPlayerElementalFired(m_WuJiang.m_Mp, m_currentType);
        EventManager.RaiseOnPlayerManaValue(m_WuJiang.m_Mp);
		EventManager.RaiseOnManaRelease();

        var spawnX = MathEx.IntersectZ(start, end, 0);
		WeaponGroundProjectile ground = null;

		switch(m_currentType)
		{
		case GROUND_POWER_TYPE.EARTH:
		// Any type without its own case falls through to earth along with EARTH.
		default:
            ground = ResourcePool.GetResource(m_earthProperties.model) as WeaponGroundProjectileEarth;
            ground.FromProperties(m_earthProperties, new Vector3(spawnX, 0f, 0f));
			break;
		case GROUND_POWER_TYPE.WATER:
            ground = ResourcePool.GetResource(m_waterProperties.model) as WeaponGroundProjectileWater;
            ground.FromProperties(m_waterProperties, new Vector3(spawnX, 0f, 0f));
			break;
		case GROUND_POWER_TYPE.WIND:
			// WIND spawns nothing and leaves ground null, so Fire returns false.
			break;
		case GROUND_POWER_TYPE.FIRE:
            ground = ResourcePool.GetResource(m_fireProperties.model) as WeaponGroundProjectileFire;
            ground.FromProperties(m_fireProperties, new Vector3(spawnX, 0f, 0f));
			break;
		}

		// True only when the projectile found both release points; otherwise it has already
		// deactivated itself.
		if(ground != null && ground.ReleaseProjectile(start, end))
			return true;

		return false;
	}

	public bool FromXML(XElement xml)
	{
		m_baseRecharge = new List<float>();
		var groundPowerRecharge = XMLHelper.GetElement("recharge", xml);
	    var recharge = XMLHelper.GetElements("level", groundPowerRecharge);

        foreach (var param in recharge) 
        {
            m_baseRecharge.Add(XMLHelper.GetAttributeFloat(param, "multiplier"));
	    }

		var cost = XMLHelper.GetElement("cost", xml);
		if(!float.TryParse(cost.Value, out m_baseCost))
			m_baseCost = 60;

		return true;
	}

	/// <summary>
	/// Debug cycle WATER to FIRE to EARTH to WATER; WIND stays as it is, and the confirmation event
	/// carries the resulting type.
	/// </summary>
	private void OnDebugChangeGroundWeapon(GROUND_POWER_TYPE current)
	{
		switch(current)
		{
		case GROUND_POWER_TYPE.WATER:
			m_currentType = GROUND_POWER_TYPE.FIRE;
			break;
		case GROUND_POWER_TYPE.FIRE:
			m_currentType = GROUND_POWER_TYPE.EARTH;
			break;
		case GROUND_POWER_TYPE.EARTH:
			m_currentType = GROUND_POWER_TYPE.WATER;
			break;
		}
		
		EventManager.RaiseOnDebugChangeGroundWeaponSuccess(m_currentType);
	}

	private void OnDebugUnlimitedMana()
	{
        m_unlimitedMana = !m_unlimitedMana;
	}

	public void Fill()
	{
	    m_WuJiang.m_Mp = m_WuJiang.m_MaxMp;

        EventManager.RaiseOnPlayerManaValue(m_WuJiang.m_Mp);
	}

	public void EmptyAmmo()
	{

        Debug.Log("EmptyAmmo");
	}

	public void ChangeAmmoAmount(float change)
	{
        // The change is truncated toward zero and clamped only at m_MaxMp: with Mp 95, max 100 and
        // change 7.8, Mp becomes 102 and then 100.
        m_WuJiang.m_Mp += (int)change;
        if (m_WuJiang.m_Mp > m_WuJiang.m_MaxMp) m_WuJiang.m_Mp = m_WuJiang.m_MaxMp;
        EventManager.RaiseOnPlayerManaValue(m_WuJiang.m_Mp);

	}

	public bool IsFull()
	{
        return m_WuJiang.m_Mp >= m_WuJiang.m_MaxMp ? true : false;
	}
}
