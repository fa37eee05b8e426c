/*
 * Once ChuShiHua arms it, Update raises a wind projectile hit at its local position whenever
 * m_Timer runs out, and then every 0.5 seconds after that. This continues until m_RemainTime (5 s)
 * expires and the m_TS_BianXiao tween starts.
 */
using UnityEngine;

public class FengMoFa : GameEntity
{
	public int m_Damage = 1;
	public TweenScale m_TS_BianXiao;
	public float m_RemainTime = 5;
	public float m_Timer = 0.1f;
	private bool m_Fire;

	void Update()
	{
		if (!m_Fire)
			return;
			if (m_Timer > 0)
			{
				m_Timer -= Time.deltaTime;
			}
			else
			{
				EventManager.RaiseOnPlayerProjectileHit(transform.localPosition, 8, m_Damage, DamageType.ELEMENTAL_WIND);
				m_Timer += 0.5f;
			}
			
			if (m_RemainTime > 0)
			{
				m_RemainTime -= Time.deltaTime;
			}
			else
			{
				m_TS_BianXiao.Reset();
				m_TS_BianXiao.enabled = true;
			    m_Fire = false;
			}
	}

	void OnBattleOver (int tempInt)
	{
		SetInactive();
	}

	public void ChuShiHua ()
	{
		// This is integer division, so a wind damage of 5 gives 2.
		m_Damage = PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_WindDamage / 2;
		m_TS_BianXiao.Reset();
		m_TS_BianXiao.enabled = false;
		m_RemainTime = 5;
		m_Fire = true;
		SetActive();
	}
}
