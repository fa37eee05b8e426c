/*
 * Fire ground projectile that scatters coal props. It applies a BuffFireEffect to colliders tagged
 * EnemyEntity on entering and while staying in its trigger. FromProperties builds the buff from
 * the selected WuJiang's fire damage and from the fire properties at the player's upgrade levels.
 */
using UnityEngine;

public class WeaponGroundProjectileFire : WeaponGroundProjectile 
{
	private const string SOUND_ID_FIRE_RELEASE = "FIRE_POWER_RELEASE";
	private const string SOUND_ID_FIRE_HIT = "FIRE_POWER_HIT";

	private BuffFireEffect m_buff;

	private readonly string[] ICICLE_IDS = {
		"VFX/Coal1",
		"VFX/Coal2"
	};

	public override void Initialize()
	{
		base.Initialize();

		m_icicleIds = ICICLE_IDS;
		
		SOUND_ID_PROJECTILE_RELEASE = SOUND_ID_FIRE_RELEASE;
		SOUND_ID_PROJECTILE_HIT = SOUND_ID_FIRE_HIT;
	}

	public override void FromProperties(GroundProjectileProperties props, Vector3 position)
	{
		base.FromProperties(props, position);

		// props must be GroundProjectileFireProperties, or fireProps is null and the next line
		// throws.
		GroundProjectileFireProperties fireProps = props as GroundProjectileFireProperties;

        UnityEngine.Debug.Log("properties.effectPulse:   " + fireProps.effectPulse);
		m_buff = new BuffFireEffect();

		
        m_buff.m_fireDamage = PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_FireDamage;
		m_buff.m_fireLinger = fireProps.effectTime[PlayerData.m_fireBurnDurationLevel];
        m_buff.m_firePulse = fireProps.effectPulse;

        // Linger time comes from props.time indexed by the player's trap duration level.
        m_lingerDuration = props.time[PlayerData.m_fireTrapDurationLevel];
		
		Initialize();
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "EnemyEntity")
		{
			EnemyEntity e = other.GetComponent<EnemyEntity>();

			e.ApplyBuff(m_buff);

			// The hit sound plays only when the source is idle, so overlapping hits don't restart
			// it.
			if(audio.isPlaying == false)
				SoundManager.PlaySound(audio, SOUND_ID_PROJECTILE_HIT);
		}
	}
	
	private void OnTriggerStay(Collider other)
	{
		if(other.tag == "EnemyEntity")
		{
			EnemyEntity e = other.GetComponent<EnemyEntity>();
			
			// Reapplied on every physics step while overlapping; the hit sound plays only on
			// entry.
			e.ApplyBuff(m_buff);
		}
	}
}
