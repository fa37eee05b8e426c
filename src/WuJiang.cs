/*
 * Keeps a general's combat stats in three layers: base values read from an XML table by name and
 * level, extra values summed from its skills and from a shared buff list, and final values that
 * are the sum of the two. NengLiReset drives a full recompute: it reloads base values, clears and
 * rebuilds extras (skills first, then buffs), writes the final stats and refills health and mana.
 * Update regenerates mana in fractional steps while enabled and clamps health and mana to their
 * maximums every frame. Start loads base values and registers the instance in a global dictionary
 * keyed by its name. While enabled, the instance also reloads base values when the stats-load
 * event is raised.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.AddScripts;
using System.Xml.Linq;
using System.Collections.Generic;

public class WuJiang : MonoBehaviour
{
    //武将的属性参数
    public int m_Hp;//武将生命值，实时计算
    /// <summary>
    /// The maximums are final values written only by NengLiReset, and Update clamps the current
    /// values to them.
    /// </summary>
    public int m_MaxHp;//武将最大生命值，实时计算
    public int m_Mp;//武将法力值
    public int m_MaxMp;//武将最大法力值
    public int m_Attack;
    public int m_Defence;//武将防御
    public int m_Critical;//武将暴击
    public int m_Recover;//武将回复
    public int m_WindDamage;//武将风伤
    public int m_FireDamage;//武将火伤
    public int m_IceTime;//武将冰冻时间
    public int m_EarthTime;
    public int m_EarthDamage;//武将土伤

    //武将的能力的基础属性--wjNengLiName+WjLevel
    public int m_Base_MaxHp;
    public int m_Base_MaxMp;
    public int m_Base_Attack;
    public int m_Base_Defence;
    public int m_Base_Critical;
    public int m_Base_Recover;

    //武将的额外属性
    public int m_Extra_MaxHp;
    public int m_Extra_MaxMp;
    public int m_Extra_Attack;
    public int m_Extra_Defence;
    public int m_Extra_Critical;
    public int m_Extra_Recover;
    public int m_Extra_WindDamage;
    public int m_Extra_FireDamage;
    public int m_Extra_IceTime;
    public int m_Extra_EarthTime;
    public int m_Extra_EarthDamage;

    public string m_WuJiangMingZi;//武将的名字
    //武将的技能数组
    public List<string> m_WuJiangSkillList = new List<string>();
    /// <summary>
    /// This timer is declared but never read or written in this class.
    /// </summary>
    private float m_Timer;
    //计算恢复蓝量
    public bool m_RecoverEnable;
    //按怀中恢复法力值
    public float m_MpCup;
    /// <summary>
    /// 武将蓝量自动恢复
    /// </summary>
    void Update()
    {
        if (m_RecoverEnable)
        {
            // m_Recover is mana per 60 seconds. For example, m_Recover 30 adds 0.5 per second, so
            // the cup reaches 1 after about two seconds.
            m_MpCup += m_Recover / 60.0f * Time.deltaTime;
            if (m_MpCup >= 1)
            {
                // Only the whole part moves into m_Mp and the remainder stays. For example, a cup
                // of 1.3 adds 1 mana and keeps 0.3.
                m_Mp += (int)m_MpCup;
                m_MpCup = m_MpCup % 1;
                //事件：蓝量改变
                EventManager.RaiseOnPlayerManaValue(m_Mp);
            }
        }

        // The clamp runs every frame whether or not regeneration is on, so any direct write above
        // the maximum is cut back on the next frame.
        if (m_Mp > m_MaxMp)
        {
            m_Mp = m_MaxMp;
        }
        if (m_Hp > m_MaxHp)
        {
            m_Hp = m_MaxHp;
        }
    }

    void OnEnable()
    {
        //事件：加载武将能力
        EventManager.OnSetWuJiangNengLi += LoadWuJiangNengLi;
    }
    void OnDisable()
    {
        EventManager.OnSetWuJiangNengLi -= LoadWuJiangNengLi;
    }
    /// <summary>
    /// Base values are loaded before registration, so others that look this general up by name find
    /// its base stats already filled.
    /// </summary>
    void Start()
    {
        //加载武将的基础能力值
        LoadWuJiangNengLi(m_WuJiangMingZi);
        //将自己添加到全局方法类
        GlobalMethod.Instance.m_WuJiangBallistaDic.Add(m_WuJiangMingZi, this);
    }
    /// <summary>
    /// 武将增益计算
    /// </summary>
    public void ZengYiJiSuan()
    {
        //清空增益值
        ResetZengYi();
        //计算技能增益
        for (int i = 0; i < m_WuJiangSkillList.Count; i++)
        {
            // Each list entry is added in turn, so a skill name that appears twice is counted
            // twice.
            JiNengZengYi(m_WuJiangSkillList[i]);
        }
        //计算BUFF增益
        BuffZengYi();
    }
    /// <summary>
    /// 重置额外增益
    /// </summary>
    void ResetZengYi()
    {
        m_Extra_MaxHp = 0;
        m_Extra_MaxMp = 0;
        m_Extra_Attack = 0;
        m_Extra_Defence = 0;
        m_Extra_Critical = 0;
        m_Extra_Recover = 0;
        m_Extra_WindDamage = 0;
        m_Extra_FireDamage = 0;
        m_Extra_IceTime = 0;
        m_Extra_EarthTime = 0;
        m_Extra_EarthDamage = 0;
    }
    /// <summary>
    /// 计算武将技能增益
    /// </summary>
    public void JiNengZengYi(string skillName)
    {
        WuJiangSkill tempWuJiangSkill;
        // Below tutorial state 3, every skill is read at level 5 and the player's skill levels are
        // ignored. Note that the base-stat load uses a different threshold of 2.
        if (PlayerData.m_TutorialState < 3)
        {
            tempWuJiangSkill = GlobalMethod.Instance.GetWuJiangSkill(skillName, 5);
        }
        else
        {
            tempWuJiangSkill = GlobalMethod.Instance.GetWuJiangSkill(skillName, PlayerData.m_JiNengLvDic[skillName]);
        }
        //生命值
        m_Extra_MaxHp += tempWuJiangSkill.m_Life;
        m_Extra_MaxMp += tempWuJiangSkill.m_Mana;
        m_Extra_Attack += tempWuJiangSkill.m_Attack;
        m_Extra_Defence += tempWuJiangSkill.m_Defence;
        m_Extra_Critical += tempWuJiangSkill.m_Critical;
        m_Extra_Recover += tempWuJiangSkill.m_Recover;
        m_Extra_WindDamage += tempWuJiangSkill.m_WindDamage;
        m_Extra_FireDamage += tempWuJiangSkill.m_FireDamage;
        m_Extra_IceTime += tempWuJiangSkill.m_IceTime;
        m_Extra_EarthTime += tempWuJiangSkill.m_EarthTime;
        m_Extra_EarthDamage += tempWuJiangSkill.m_EarthDamage;
    }
    /// <summary>
    /// 计算BUFF增益
    /// </summary>
    public void BuffZengYi()
    {
        // This runs after the skill extras are summed, so each 10% is taken from base plus skill
        // extras. Buffs stack by compounding: base attack 100 with two attack buffs gives an extra
        // of 10, then (100+10)*0.1 = 11, for 21 in total. The int cast truncates, so values under
        // 10 gain nothing.
        for (int i = 0; i < GlobalMethod.Instance.m_BuffList.Count; i++)
        {
            if (GlobalMethod.Instance.m_BuffList[i] == 0)
            {//攻击
                m_Extra_Attack += (int)((m_Base_Attack + m_Extra_Attack) * 0.1f);
                // Fire and earth damage have no base layer, so these buffs scale only the extras
                // from skills.
                m_Extra_FireDamage += (int)(m_Extra_FireDamage * 0.1f);
                m_Extra_EarthDamage += (int)(m_Extra_EarthDamage * 0.1f);
            }
            else if (GlobalMethod.Instance.m_BuffList[i] == 1)
            {//暴击
                m_Extra_Critical += (int)((m_Base_Critical + m_Extra_Critical) * 0.1f);
            }
            else if (GlobalMethod.Instance.m_BuffList[i] == 2)
            {//生命值
                m_Extra_MaxHp += (int)((m_Base_MaxHp + m_Extra_MaxHp) * 0.1f);
            }
            else if (GlobalMethod.Instance.m_BuffList[i] == 3)
            {//回复
                m_Extra_Recover += (int)((m_Base_Recover + m_Extra_Recover) * 0.1f);
            }
        }
        // Clearing the shared list means the buffs are applied to whichever instance runs this
        // first; later calls see an empty list and add no buff.
        GlobalMethod.Instance.m_BuffList.Clear();
    }

    /// <summary>
    /// 武将能力重置
    /// </summary>
    public void NengLiReset()
    {
        //武将的基础能力重新加载一遍
        LoadWuJiangNengLi(m_WuJiangMingZi);
        //增益计算
        ZengYiJiSuan();

        // Base and extra are recomputed from scratch on each call, so calling this repeatedly does
        // not accumulate values.
        m_MaxHp = m_Base_MaxHp + m_Extra_MaxHp;
        m_MaxMp = m_Base_MaxMp + m_Extra_MaxMp;
        m_Attack = m_Base_Attack + m_Extra_Attack;
        m_Defence = m_Base_Defence + m_Extra_Defence;
        m_Critical = m_Base_Critical + m_Extra_Critical;
        m_Recover = m_Base_Recover + m_Extra_Recover;
        // Elemental stats have no base values, so their final values are the extras alone.
        m_WindDamage = m_Extra_WindDamage;
        m_FireDamage = m_Extra_FireDamage;
        m_IceTime = m_Extra_IceTime;
        m_EarthTime = m_Extra_EarthTime;
        m_EarthDamage = m_Extra_EarthDamage;

        // A reset always restores full health and mana at the new maximums.
        m_Hp = m_MaxHp;
        m_Mp = m_MaxMp;
    }

    /// <summary>
    /// 加载武将能力值
    /// </summary>
    /// <param name="name">武将名字</param>
    void LoadWuJiangNengLi(string name)
    {
        string tempSTr;

        // The resource is reloaded and every row is scanned on each call. If no row matches, the
        // base fields keep their previous values; if several rows match, the last one wins.
        XDocument xdoc = XMLHelper.LoadResource("GroupA/Game/WuJiangNengLi");
        IEnumerable<XElement> elements = XMLHelper.GetElements("WuJiangNengLi/MeiJiNengLi", xdoc);
        foreach (var element in elements)
        {
            // Below tutorial state 2, level "10" is used instead of the player's level for this
            // general.
            if (PlayerData.m_TutorialState < 2)
            {
                tempSTr = "10";
            }
            else
            {
                tempSTr = PlayerData.m_WuJiangLvDic[name].ToString();
            }

            // Name and level are compared as strings against the row's attributes.
            if (XMLHelper.GetAttributeString(element, "name", string.Empty) == name
                && XMLHelper.GetAttributeString(element, "level", string.Empty) == tempSTr)
            {
                // A matching row that lacks any of these attributes yields an empty string, which
                // int.Parse rejects with an exception.
                m_Base_MaxHp = int.Parse(XMLHelper.GetAttributeString(element, "life", string.Empty));
                m_Base_MaxMp = int.Parse(XMLHelper.GetAttributeString(element, "mana", string.Empty));
                m_Base_Attack = int.Parse(XMLHelper.GetAttributeString(element, "attack", string.Empty));
                m_Base_Defence = int.Parse(XMLHelper.GetAttributeString(element, "defence", string.Empty));
                m_Base_Critical = int.Parse(XMLHelper.GetAttributeString(element, "critical", string.Empty));
                m_Base_Recover = int.Parse(XMLHelper.GetAttributeString(element, "recover", string.Empty));
            }
        }
    }
}
