/*
 * Ice ground projectile that scatters icicle props. It applies a BuffIceEffect, built from the
 * water properties at the player's upgrade levels, to colliders tagged EnemyEntity.
 */
using UnityEngine;

public class WeaponGroundProjectileWater : WeaponGroundProjectile 
{
    private const string SOUND_ID_ICE_RELEASE = "ICE_POWER_RELEASE";
	private const string SOUND_ID_ICE_HIT = "ICE_POWER_HIT";

	private BuffIceEffect m_buff;

	private string[] m_iceIciclesIds = new string[] {
				"VFX/Icicle1",
				"VFX/Icicle2"
	};

	public override void Initialize()
	{
		base.Initialize();

		m_icicleIds = m_iceIciclesIds;
		
		SOUND_ID_PROJECTILE_RELEASE = SOUND_ID_ICE_RELEASE;
		SOUND_ID_PROJECTILE_HIT = SOUND_ID_ICE_HIT;
	}

	public override void FromProperties(GroundProjectileProperties props, Vector3 position)
	{
		base.FromProperties(props, position);
		
		// props must be GroundProjectileWaterProperties, or waterProps is null and the next lines
		// throw.
		GroundProjectileWaterProperties waterProps = props as GroundProjectileWaterProperties;
		
		m_buff = new BuffIceEffect();
		
		m_buff.m_speed_factor = waterProps.effectSlow;
		// Both level values must be valid indexes into effectTime and effectFreeze.
		m_buff.m_ice_linger = waterProps.effectTime[PlayerData.m_iceSlowDurationLevel];
		m_buff.m_freeze_chance = waterProps.effectFreeze[PlayerData.m_iceFreezeChanceLevel];		
		m_buff.m_shatter_chance = waterProps.effectShatter;

        // Linger time comes from the selected WuJiang's m_IceTime, not from the properties.
        m_lingerDuration = PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_IceTime;
		
		Initialize();
	}

	private void OnTriggerEnter(Collider other)
	{
        if (other.tag == "EnemyEntity")
		{
			EnemyEntity e = other.GetComponent<EnemyEntity>();
			e.ApplyBuff(m_buff);

			if(audio.isPlaying == false)
				SoundManager.PlaySound(audio, SOUND_ID_PROJECTILE_HIT);
		}
	}

    /// <summary>
    /// Solid collisions get the same buff and hit sound as trigger entry.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (col.collider.tag == "EnemyEntity")
        {
            EnemyEntity e = col.collider.GetComponent<EnemyEntity>();
            e.ApplyBuff(m_buff);

            if (audio.isPlaying == false)
                SoundManager.PlaySound(audio, SOUND_ID_PROJECTILE_HIT);
        }

    }

	private void OnTriggerStay(Collider other)
	{
		if(other.tag == "EnemyEntity")
		{
			EnemyEntity e = other.GetComponent<EnemyEntity>();

			// Reapplied on every physics step while overlapping; the hit sound plays only on entry
			// or collision.
			e.ApplyBuff(m_buff);
		}
	}
}
