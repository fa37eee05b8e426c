/*
 * Earth ground projectile that scatters boulder props. Its linger time comes from the selected
 * WuJiang's m_EarthTime, and its base prop count comes from props.baseIciclesDensity at the
 * player's boulder level.
 */
using UnityEngine;

public class WeaponGroundProjectileEarth : WeaponGroundProjectile 
{
	private const string SOUND_ID_EARTH_RELEASE = "EARTH_POWER_RELEASE";
	private const string SOUND_ID_EARTH_HIT = "EARTH_POWER_HIT";

	private readonly string[] ICICLE_IDS = {
		"VFX/Boulder1"
	};

	public override void Initialize()
	{
		base.Initialize();

		m_icicleIds = ICICLE_IDS;
		
		SOUND_ID_PROJECTILE_RELEASE = SOUND_ID_EARTH_RELEASE;
		SOUND_ID_PROJECTILE_HIT = SOUND_ID_EARTH_HIT;
	}

	public override void FromProperties(GroundProjectileProperties props, Vector3 position)
	{
		base.FromProperties(props, position);

        m_lingerDuration = PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_EarthTime;
		// The boulder level must be a valid index into baseIciclesDensity.
		m_baseIciclesDensity = props.baseIciclesDensity[PlayerData.m_earthNumOfBouldersLevel];

		// Reallocated because the base call sized the array before m_baseIciclesDensity was set.
		m_icicles = new GameEntity[m_iciclesDensity + m_baseIciclesDensity];

		Initialize();
	}

	private void OnTriggerEnter(Collider other)
	{

	}

	private void OnTriggerStay(Collider other)
	{

	}
}
