/*
 * Plain data holders that GlobalMethod fills from XML: per-level skill stats, enemy description
 * text, hero base stats, and per-stage values read in TiaoJian/JiangLi pairs.
 */
using UnityEngine;

public class WuJiangSkill
{
    /// <summary>
    /// GlobalMethod reads these with int.TryParse, so each stays 0 when its XML attribute is
    /// missing or not a whole number.
    /// </summary>
    public int m_Life;
    public int m_Mana;
    public int m_Attack;
    public int m_Defence;
    public int m_Critical;
    public int m_Recover;
    public int m_WindDamage;
    public int m_FireDamage;
    public int m_IceTime;
    public int m_EarthTime;
    public int m_EarthDamage;
    public int m_Level;
    public int m_ManaCost;
    public int m_UpgradeCost;
    public string m_Detail = string.Empty;
}

public class BingZhongShuoMing
{
    public string m_Name;
    public string m_Attack;
    public string m_Defence;
    public string m_Speed;
    public string m_Detail;
}

public class WuJiangBase
{
    public int m_Life;
    public int m_Mana;
    public int m_Attack;
    public int m_Defence;
    public int m_Critical;
    public int m_Recover;
}

public class GuanKaShuoMing{
    public int m_WuShangTiaoJian;
    public int m_WuShangJiangLi;
    public int m_ComboTiaoJian;
    public int m_ComboJiangLi;
    public int m_CompeleteTiaoJian;
    public int m_CompeleteJiangLi;
    public int m_BiShaTiaoJian;
    public int m_BiShaJiangLi;
    public string m_NewEnemy  = string.Empty;
}
