/*
 * Drives a skill button's radial fill. The fill shows the larger of the mana shortfall for the
 * skill and a cooldown that falls from full to empty. The mana cost is read in Start and again in
 * CDShiJian: at level 5 during the tutorial, otherwise at the player's skill level.
 */
using UnityEngine;
using Assets.Scripts.AddScripts;

public class ZhuanQuan : MonoBehaviour
{
    private UISprite m_Sprite;
    public bool m_CD_On = false;
    private float m_CD_FillAmant = 0f;
    //技能名称
    public string m_SkillName;
    //消耗法力
    private int m_XiaoHaoMoFa;
    /// <summary>
    /// 获得技能消耗法力
    /// </summary>
    void Start()
    {
        m_Sprite = transform.GetComponent<UISprite>();
        if (PlayerData.m_TutorialState < 3)
        {
            m_XiaoHaoMoFa = GlobalMethod.Instance.GetWuJiangSkill(m_SkillName, 5).m_ManaCost;
        }
        else
        {
            m_XiaoHaoMoFa = GlobalMethod.Instance.GetWuJiangSkill(m_SkillName, PlayerData.m_JiNengLvDic[m_SkillName]).m_ManaCost;
        }
    }
    /// <summary>
    /// 法力完成度与技能冷却时间计算
    /// </summary>
    void Update()
    {
        //技能冷却动画
        if (m_CD_On)
        {
            // The cooldown drains at half a unit per second, so a full cooldown lasts two seconds.
            m_CD_FillAmant -= Time.deltaTime/2f;
            if (m_CD_FillAmant <= 0f)
            {
                m_CD_FillAmant = 0f;
                m_CD_On = false;
            }
        }
        else
        {
            m_CD_FillAmant = 0f;
        }
        //法力动画
        float manaFill = 1 - Mathf.Clamp((float)PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_Mp / (float)m_XiaoHaoMoFa, 0f, 1f);
        m_Sprite.fillAmount = Mathf.Max(manaFill, m_CD_FillAmant);
    }
    /// <summary>
    /// CD事件
    /// </summary>
    public void CDShiJian()
    {
        if (PlayerData.m_TutorialState < 3)
        {
            m_XiaoHaoMoFa = GlobalMethod.Instance.GetWuJiangSkill(m_SkillName, 5).m_ManaCost;
        }
        else
        {
            m_XiaoHaoMoFa = GlobalMethod.Instance.GetWuJiangSkill(m_SkillName, PlayerData.m_JiNengLvDic[m_SkillName]).m_ManaCost;
        }
        // The cost is re-read first, so a skill level change made since Start takes effect.
        m_CD_FillAmant = 1;
        m_CD_On = true;
    }
}
