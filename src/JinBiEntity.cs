/*
 * A gold object in the world that is collected when a player projectile lands near it. It listens
 * to projectile hits only while enabled. A hit covering it spawns a flying coin through
 * GlobalMethod, adds m_GoldNum to PlayerData.m_TongJiGold, shows a "+N" label and makes itself
 * inactive.
 */
using UnityEngine;

public class JinBiEntity : GameEntity
{
    public int m_GoldNum = 1;
    
    private void OnEnable()
    {
        EventManager.OnPlayerProjectileHit += new EventManager.PlayerProjectileHitEventHandler(HandleProjectileHit);
    }

    private void OnDisable()
    {
        EventManager.OnPlayerProjectileHit -= new EventManager.PlayerProjectileHitEventHandler(HandleProjectileHit);
    }

    private void HandleProjectileHit(Vector3 point, float radius, float damage, DamageType type)
    {
        // The depth radius is the hit radius times Constants.zDepthCompensation, so the test area
        // is an ellipse on the x-z plane.
        if (MathEx.PointInEllipse(transform.position.x, transform.position.z, point.x, point.z,
            radius, radius * Constants.zDepthCompensation))
        {
            BeiJiZhong();
        }
    }

    public void BeiJiZhong()
    {
        GlobalMethod.Instance.ShengChengJinBi(transform.localPosition, m_GoldNum);

        PlayerData.m_TongJiGold += m_GoldNum;

        JiZhongTeXiao jiZhongTeXiao = (JiZhongTeXiao)ResourcePool.GetResource("Enemies/JiZhongTeXiao", null);
        jiZhongTeXiao.transform.parent = GlobalMethod.Instance.m_enemies_organizer;
        jiZhongTeXiao.transform.localPosition = transform.localPosition;
		jiZhongTeXiao.transform.localScale = Vector3.one;
        jiZhongTeXiao.m_Label.text = "+" + m_GoldNum.ToString();

        SetInactive();
    }
}
