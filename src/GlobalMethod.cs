/*
 * Seeds missing player progress at startup, reads hero, skill, stage and enemy data from XML on
 * first request and caches it, spawns coin and wind effects, and animates numbers on labels. Awake
 * must run before Start and before any spawn call: it sets the static Instance and fills
 * PlayerData dictionaries with defaults only for keys not already present. Start finds the
 * "Enemies" object that spawned effects are parented under. The XML getters share one pattern:
 * check the cache, otherwise load the whole file, scan for the first match, store it and return
 * it, so an unmatched key throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

public class GlobalMethod : MonoBehaviour
{
    public Dictionary<string, WuJiang> m_WuJiangBallistaDic = new Dictionary<string, WuJiang>();
    /// <summary>
    /// Skill cache keyed by name + "Lv" + level, for example "真龙之气Lv3"; only SetWuJiangSkill fills
    /// it.
    /// </summary>
    private Dictionary<string, WuJiangSkill> m_WuJiangSkillDic = new Dictionary<string, WuJiangSkill>();
    /// <summary>
    /// Hero stat cache using the same name + "Lv" + level key as the skill cache.
    /// </summary>
    private Dictionary<string, WuJiangBase> m_WuJiangBaseDic = new Dictionary<string, WuJiangBase>();
    /// <summary>
    /// Stage cache keyed by the stage number passed to GetJiangBei.
    /// </summary>
    private Dictionary<int, GuanKaShuoMing> m_GuanKaShuoMingDic = new Dictionary<int, GuanKaShuoMing>();
    private Dictionary<string, int> m_TierIDToGoldDic = new Dictionary<string, int>();
    private Dictionary<string, BingZhongShuoMing> m_BingZhongShuoMingDic = new Dictionary<string, BingZhongShuoMing>();
    private static GlobalMethod m_Instance;

    /// <summary>
    /// Chapter keys "1" to "7", with only "1" starting true; Awake copies an entry into
    /// PlayerData.m_ZhangJieSuoDic only when the key is absent, so saved values are never reset.
    /// </summary>
    private Dictionary<string, bool> m_DefaultZhangJieSuoQingKuangDic = new Dictionary<string, bool> { { "1", true },
                                                                                                       { "2", false },
                                                                                                       { "3", false },
                                                                                                       { "4", false },
                                                                                                       { "5", false },
                                                                                                       { "6", false },
                                                                                                       { "7", false }
    };

    /// <summary>
    /// Public and keyed by the same chapter strings "1" to "7"; Awake does not copy it into
    /// PlayerData.
    /// </summary>
    public Dictionary<string, int> m_ZhangJieSuoXiaoHaoDic = new Dictionary<string, int> { { "1", 0 },
                                                                                                 { "2", 1 },
                                                                                                 { "3", 10 },
                                                                                                 { "4", 15 },
                                                                                                 { "5", 20 },
                                                                                                 { "6", 30 },
                                                                                                 { "7", 35 }
    };

    /// <summary>
    /// Every hero starts at level 1. WuJiangNengLiUpgrade indexes PlayerData.m_WuJiangLvDic
    /// directly, so a hero name must be seeded here or saved before it can be upgraded.
    /// </summary>
    private Dictionary<string, int> m_DefaultWuJiangLevelDic = new Dictionary<string, int> { { "刘备", 1 },
                                                                                             { "诸葛亮", 1 },
                                                                                             { "关羽", 1 },
                                                                                             { "赵云", 1 }
    };

    private Dictionary<string, bool> m_DefaultWuJiangJieSuoDic = new Dictionary<string, bool> { { "刘备", true },
                                                                                                { "诸葛亮", false },
                                                                                                { "关羽", false },
                                                                                                { "赵云", false }
    };

    /// <summary>
    /// Three skills start at level 1 and the rest at 0; JiNengUpgrade raises any of them to at most
    /// 5.
    /// </summary>
    private Dictionary<string, int> m_DefaultSkillLevelDic = new Dictionary<string, int> { { "帝王之怒", 1 },
                                                                                           { "真龙之气", 1 },
                                                                                           { "帝王之威", 1 },
                                                                                           { "卧龙吟", 0 },
                                                                                           { "神机妙算", 0 },
                                                                                           { "智多星", 0 },
                                                                                           { "圣剑火焰", 0 },
                                                                                           { "军神", 0 },
                                                                                           { "天威", 0 },
                                                                                           { "地冰", 0 },
                                                                                           { "地刺", 0 },
                                                                                           { "天躯", 0 }
    };

    /// <summary>
    /// Five parallel lists, one entry per count-up started by GunDong. Index i in every list
    /// belongs to the same entry, so they are always added to and removed from together.
    /// m_GunDongTimer holds the time left and m_GunDongTimer2 the total time.
    /// </summary>
    List<long> m_FromNumList = new List<long>();
    List<long> m_ToNumList = new List<long>();
    List<float> m_GunDongTimer = new List<float>();
    List<float> m_GunDongTimer2 = new List<float>();
    List<UILabel> m_GunDongObj = new List<UILabel>();

    /// <summary>
    /// Null until Awake has run; a later Awake on another instance replaces it.
    /// </summary>
    public static GlobalMethod Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public List<int> m_BuffList = new List<int>();


    public Transform m_enemies_organizer;

    public bool m_JiaoChengZhong = false;

    public int m_GoldModeLiBaoShu = 0;

    void Awake()
    {
        m_Instance = this;

        // Each key added also adds one to the matching count field in PlayerData; keys already
        // present keep their saved values and leave the count alone.
        foreach (KeyValuePair<string, int> item in m_DefaultWuJiangLevelDic)
        {
            if (!PlayerData.m_WuJiangLvDic.ContainsKey(item.Key))
            {
                PlayerData.m_WuJiangLvDic.Add(item.Key, item.Value);
                PlayerData.m_WuJiangLvDicCount += 1;        
            }
        }

        foreach (KeyValuePair<string, int> item in m_DefaultSkillLevelDic)
        {
            if (!PlayerData.m_JiNengLvDic.ContainsKey(item.Key))
            {
                PlayerData.m_JiNengLvDic.Add(item.Key, item.Value);
                PlayerData.m_JiNengLvDicCount += 1;
            }
        }

        // Stages 0 to 35 each get four trophy flags, 144 keys such as "0_WuShang" and "35_BiSha",
        // all false unless already saved.
        for (int i = 0; i < 36; i++)
        {
            GuanKaDicAdd(i.ToString() + "_WuShang");
            GuanKaDicAdd(i.ToString() + "_Combo");
            GuanKaDicAdd(i.ToString() + "_Compelete");
            GuanKaDicAdd(i.ToString() + "_BiSha");
        }

        foreach (KeyValuePair<string, bool> item in m_DefaultWuJiangJieSuoDic)
        {
            if (!PlayerData.m_WuJiangJieSuoDic.ContainsKey(item.Key))
            {
                PlayerData.m_WuJiangJieSuoDic.Add(item.Key, item.Value);
                PlayerData.m_WuJiangJieSuoDicCount += 1;
            }
        }

        foreach (KeyValuePair<string, bool> item in m_DefaultZhangJieSuoQingKuangDic)
        {
            if (!PlayerData.m_ZhangJieSuoDic.ContainsKey(item.Key))
            {
                PlayerData.m_ZhangJieSuoDic.Add(item.Key, item.Value);
                PlayerData.m_ZhangJieSuoDicCount += 1;
            }
        }       

    }

    // 重置存档后（CreateDefault），武将、技能、奖杯和章节重新填入默认值
    void OnEnable()
    {
        EventManager.OnResetProfile += Awake;
    }

    void OnDisable()
    {
        EventManager.OnResetProfile -= Awake;
    }

    void Start()
    {               
        // Throws if no object named "Enemies" exists. LongJuanFeng, ShengChengJinBi and
        // JinBiEntity parent their spawns under this transform, so they need Start to have run.
        m_enemies_organizer = GameObject.Find("Enemies").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Advances every running count-up once per frame.
        Update_GunDongCtrl();
    }

    public void LongJuanFeng(){
        // Takes a pooled FengMoFa, parents it under the enemy organizer 40 units deep, and calls
        // ChuShiHua only after it is placed.
        FengMoFa longJuanFeng = (FengMoFa)ResourcePool.GetResource("Enemies/FengMoFa", null);
		longJuanFeng.transform.parent = Instance.m_enemies_organizer;
        longJuanFeng.transform.localPosition = new Vector3(0, 0, 40);
        longJuanFeng.ChuShiHua();
    }

    public void ShengChengJinBi(Vector3 prefabPosition, int goldNum)
    {
        // The coin appears 0.35 above the given point; z is kept to size the coin further down.
        Vector3 temp_Pos = prefabPosition + new Vector3(0, 0.35f, 0);

        float z = temp_Pos.z;

        Vector3 temp_ViewportPoint = Camera.main.WorldToScreenPoint(temp_Pos);

          //满屏分辨率
        float temAdaptedRate = 768f / Screen.height;

        // Moves the pixel origin from the bottom-left corner to the screen centre, then scales by
        // 768 / Screen.height into UI units. Example: on a 2048 x 1536 screen, pixel (1200, 900)
        // becomes (176, 132) and times 0.5 gives (88, 66).
        Vector2 temp_ScreenLocation = new Vector2(temp_ViewportPoint.x - Screen.width / 2, temp_ViewportPoint.y - Screen.height / 2);

        Vector3 fixTargetPos = new Vector3(temp_ScreenLocation.x * temAdaptedRate, temp_ScreenLocation.y * temAdaptedRate, 0);

        JinBiSprite jinbi = (JinBiSprite)ResourcePool.GetResource("Enemies/JinBiSprite", null);

        jinbi.m_JinBiShu = goldNum;
		// Parented to ScreenGame first so fixTargetPos is read in that space. The move to
		// m_StatsArea below keeps the world position, so the coin stays where it appeared while
		// its local position is re-expressed relative to the stats area.
		jinbi.transform.parent = ScreenGame.Instance.transform;

        //根据分辨率不同自适应调整位置
        jinbi.transform.localPosition = fixTargetPos;

        jinbi.transform.parent = ScreenGame.Instance.m_StatsArea;

        // Read after the second reparent, so the tween starts from the position relative to
        // m_StatsArea.
        jinbi.m_TP_JinBi.from = jinbi.transform.localPosition;

        // Starting scale grows as z gets smaller: z = 5 gives 1.0 and z = 60 gives 0.5.
        jinbi.m_TS_JinBi.from = new Vector3(0.5f + (60 - z) / 110, 0.5f + (60 - z) / 110, 1);

        // A YuanBao effect also appears under the enemy organizer, with prefabPosition used as its
        // local position.
        GameEntity yuanBao = ResourcePool.GetResource("Enemies/YuanBao", null);
        yuanBao.transform.parent = GlobalMethod.Instance.m_enemies_organizer;
        yuanBao.transform.localPosition = prefabPosition;
    }

    /// <summary>
    /// Queues a count-up that takes effect on the next Update. The same label can be queued more
    /// than once, and the entry with the higher index writes last each frame.
    /// </summary>
    public void GunDong(long fromNum, long toNum, float useTime, UILabel label)
    {
        m_FromNumList.Add(fromNum);
        m_ToNumList.Add(toNum);
        m_GunDongTimer.Add(useTime);
        m_GunDongTimer2.Add(useTime);
        m_GunDongObj.Add(label);
    }

    /// <summary>
    /// Drops every running count-up at once; the labels keep whatever text they last showed.
    /// </summary>
    public void ClearAllGunDong()
    {
        m_FromNumList.Clear();
        m_ToNumList.Clear();
        m_GunDongTimer.Clear();
        m_GunDongTimer2.Clear();
        m_GunDongObj.Clear();
    }

    void Update_GunDongCtrl()
    {
        for (int i = 0; i < m_GunDongTimer.Count; i++)
        {
            m_GunDongTimer[i] -= Time.deltaTime;

            // Clamping at 0 makes the final frame's fraction exactly 1, so the label ends on
            // toNum.
            m_GunDongTimer[i] = m_GunDongTimer[i] < 0 ? 0 : m_GunDongTimer[i];

            // Fraction elapsed = (total - left) / total. Example: 0 to 100 over 2 seconds, after
            // 0.5 seconds left is 1.5, the fraction is 0.25 and the label shows 25.
            long tempNum = (long)Mathf.Lerp(m_FromNumList[i], m_ToNumList[i], m_GunDongTimer2[i] > 0 ? (m_GunDongTimer2[i] - m_GunDongTimer[i]) / m_GunDongTimer2[i] : 1f);

            m_GunDongObj[i].text = tempNum.ToString();

            // A finished entry is removed from all five lists at the same index, and i steps back
            // so the entry shifted into slot i is not skipped.
            if (m_GunDongTimer[i] == 0)
            {
                m_FromNumList.RemoveAt(i);
                m_ToNumList.RemoveAt(i);
                m_GunDongTimer.RemoveAt(i);
                m_GunDongTimer2.RemoveAt(i);
                m_GunDongObj.RemoveAt(i);
                i--;
            }
       }
    }

    /// <summary>
    /// Adds a trophy key as false only when it is absent, and adds one to m_JiangBeiHuoDeDicCount.
    /// </summary>
    void GuanKaDicAdd(string GuanKaKey)
    {
        if (!PlayerData.m_JiangBeiHuoDeDic.ContainsKey(GuanKaKey))
        {
            PlayerData.m_JiangBeiHuoDeDic.Add(GuanKaKey, false);
            PlayerData.m_JiangBeiHuoDeDicCount += 1; 
        }     
    }    

    /// <summary>
    /// Raises the hero level by one up to a cap of 10; the indexer throws if the name is not in
    /// PlayerData.m_WuJiangLvDic. OnSetWuJiangNengLi is raised even when the level is already at
    /// the cap.
    /// </summary>
    public void WuJiangNengLiUpgrade(string wuJiangName)
    {
        if (PlayerData.m_WuJiangLvDic[wuJiangName] < 10)
        {
            PlayerData.m_WuJiangLvDic[wuJiangName] += 1;           
        }
		
		EventManager.RaiseOnSetWuJiangNengLi(wuJiangName);
    }

    /// <summary>
    /// Same pattern with a cap of 5, but no event is raised.
    /// </summary>
    public void JiNengUpgrade(string skillName)
    {
        if (PlayerData.m_JiNengLvDic[skillName] < 5)
        {
            PlayerData.m_JiNengLvDic[skillName] += 1;    
        }
    }

    /// <summary>
    /// Loads the skill on first request. If the XML has no matching name and level, nothing is
    /// cached and the final lookup throws KeyNotFoundException.
    /// </summary>
    public WuJiangSkill GetWuJiangSkill(string skillName, int level)
    {
        string key = skillName + "Lv" + level.ToString();

        if (!m_WuJiangSkillDic.ContainsKey(key))
        {
            SetWuJiangSkill(skillName, level);
        }

        return m_WuJiangSkillDic[key];
    }

    /// <summary>
    /// Loads the whole skill file on every cache miss and walks every Skill element with this name,
    /// so a repeated name and level pair overwrites the earlier one.
    /// </summary>
    void SetWuJiangSkill(string skillName, int level)
    {
        XDocument wujiangSkillXML = XMLHelper.LoadResource("GroupA/Game/WuJiangJiNeng");
        IEnumerable<XElement> allSkills = XMLHelper.GetElements("WuJiangJiNeng/Skill", wujiangSkillXML);

        foreach (XElement item in allSkills)
        {
            if (XMLHelper.GetAttributeString(item, "name", string.Empty) == skillName)
            {
                IEnumerable<XElement> skillLevels = XMLHelper.GetElements("level", item);

                foreach (XElement skillLevel in skillLevels)
                {
                    // int.Parse throws FormatException if any level element under a matching skill
                    // has a non-numeric level, even one that is not being looked for.
                    if (int.Parse(XMLHelper.GetAttributeString(skillLevel, "level", string.Empty)) == level)
                    {
                        WuJiangSkill newSkill = new WuJiangSkill();

                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "life", string.Empty), out newSkill.m_Life);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "mana", string.Empty), out newSkill.m_Mana);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "attack", string.Empty), out newSkill.m_Attack);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "defence", string.Empty), out newSkill.m_Defence);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "critical", string.Empty), out newSkill.m_Critical);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "recover", string.Empty), out newSkill.m_Recover);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "windDamage", string.Empty), out newSkill.m_WindDamage);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "fireDamage", string.Empty), out newSkill.m_FireDamage);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "iceTime", string.Empty), out newSkill.m_IceTime);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "earthTime", string.Empty), out newSkill.m_EarthTime);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "earthDamage", string.Empty), out newSkill.m_EarthDamage);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "manaCost", string.Empty), out newSkill.m_ManaCost);
                        int.TryParse(XMLHelper.GetAttributeString(skillLevel, "upgradeCost", string.Empty), out newSkill.m_UpgradeCost);

                        newSkill.m_Level = level;
                        newSkill.m_Detail = XMLHelper.GetAttributeString(skillLevel, "detail", string.Empty);

                        string key = skillName + "Lv" + level.ToString();

                        if (!m_WuJiangSkillDic.ContainsKey(key))
                        {
                            m_WuJiangSkillDic.Add(key, newSkill);
                        }
                        else
                        {
                            m_WuJiangSkillDic[key] = newSkill;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gold for an enemy tier, read from TierIdGold on first request. The first tier with a
    /// matching id wins, int.Parse throws on a non-numeric gold value, and an unknown id throws at
    /// the final lookup.
    /// </summary>
    public int GetXiaoBingJinBi(string tierID)
    {
        if (!m_TierIDToGoldDic.ContainsKey(tierID))
        {
            XDocument tierIDToGoldXML = XMLHelper.LoadResource("GroupA/Game/TierIdGold");
            IEnumerable<XElement> allTiers = XMLHelper.GetElements("scores/enemies_score/tier", tierIDToGoldXML);

            foreach (XElement tier in allTiers)
            {
                if (XMLHelper.GetAttributeString(tier, "id", string.Empty) == tierID)
                {
                    int gold = int.Parse(XMLHelper.GetAttributeString(tier, "gold", string.Empty));

                    m_TierIDToGoldDic.Add(tierID, gold);

                    return gold;
                }
            }
        }

        return m_TierIDToGoldDic[tierID];
    }

    /// <summary>
    /// The stage number is compared with the id attribute as text, so an id written as "01" never
    /// matches 1.
    /// </summary>
    public GuanKaShuoMing GetJiangBei(int level)
    {
        if (!m_GuanKaShuoMingDic.ContainsKey(level))
        {
            XDocument levelJiangBeiXML = XMLHelper.LoadResource("GroupA/Game/GuanKaShuoMing");
            IEnumerable<XElement> allLevels = XMLHelper.GetElements("GuanKaShuoMing/level", levelJiangBeiXML);

            foreach (XElement usedLevel in allLevels)
            {
                if (XMLHelper.GetAttributeString(usedLevel, "id", string.Empty) == level.ToString())
                {
                    XElement type = XMLHelper.GetElement("type", usedLevel);

                    GuanKaShuoMing newJiangBei = new GuanKaShuoMing();

                    // Attribute names do not all follow the field names: biShaCiShu and
                    // CiShuJiangLi fill the BiSha pair, and WanCheng and WanChengJiangLi fill the
                    // Compelete pair. A missing attribute leaves its field at 0.
                    int.TryParse(XMLHelper.GetAttributeString(type, "wuShang", string.Empty), out newJiangBei.m_WuShangTiaoJian);
                    int.TryParse(XMLHelper.GetAttributeString(type, "wuShangJiangLi", string.Empty), out newJiangBei.m_WuShangJiangLi);
                    int.TryParse(XMLHelper.GetAttributeString(type, "combo", string.Empty), out newJiangBei.m_ComboTiaoJian);
                    int.TryParse(XMLHelper.GetAttributeString(type, "comboJiangLi", string.Empty), out newJiangBei.m_ComboJiangLi);
                    int.TryParse(XMLHelper.GetAttributeString(type, "biShaCiShu", string.Empty), out newJiangBei.m_BiShaTiaoJian);
                    int.TryParse(XMLHelper.GetAttributeString(type, "CiShuJiangLi", string.Empty), out newJiangBei.m_BiShaJiangLi);
                    int.TryParse(XMLHelper.GetAttributeString(type, "WanCheng", string.Empty), out newJiangBei.m_CompeleteTiaoJian);
                    int.TryParse(XMLHelper.GetAttributeString(type, "WanChengJiangLi", string.Empty), out newJiangBei.m_CompeleteJiangLi);
                    newJiangBei.m_NewEnemy = XMLHelper.GetAttributeString(type, "XinZengBingZhong", string.Empty);

                    m_GuanKaShuoMingDic.Add(level, newJiangBei);

                    return newJiangBei;
                }
            }
        }

        return m_GuanKaShuoMingDic[level];
    }

    /// <summary>
    /// Both name and level must equal the element's attributes as text for a match.
    /// </summary>
    public WuJiangBase GetWuJiangAblity(string name, int level)
    {
        string key = name + "Lv" + level.ToString();

        if (!m_WuJiangBaseDic.ContainsKey(key))
        {
            XDocument wujiangBaseXML = XMLHelper.LoadResource("GroupA/Game/WuJiangNengLi");
            IEnumerable<XElement> wujiangNames = XMLHelper.GetElements("WuJiangNengLi/MeiJiNengLi", wujiangBaseXML);

            foreach (XElement wujiangName in wujiangNames)
            {
                if (XMLHelper.GetAttributeString(wujiangName, "name", string.Empty) == name && 
                    XMLHelper.GetAttributeString(wujiangName, "level", string.Empty) == level.ToString())
                {
                    WuJiangBase newXiaoBing = new WuJiangBase();

                    // These use int.Parse, unlike the skill and stage readers, so a stat that is
                    // not a whole number throws FormatException and nothing is cached for the key.
                    newXiaoBing.m_Life = int.Parse(XMLHelper.GetAttributeString(wujiangName, "life", string.Empty)); 
                    newXiaoBing.m_Mana = int.Parse(XMLHelper.GetAttributeString(wujiangName, "mana", string.Empty));
                    newXiaoBing.m_Attack = int.Parse(XMLHelper.GetAttributeString(wujiangName, "attack", string.Empty));
                    newXiaoBing.m_Defence = int.Parse(XMLHelper.GetAttributeString(wujiangName, "defence", string.Empty)); 
                    newXiaoBing.m_Critical = int.Parse(XMLHelper.GetAttributeString(wujiangName, "critical", string.Empty)); 
                    newXiaoBing.m_Recover = int.Parse(XMLHelper.GetAttributeString(wujiangName, "recover", string.Empty));
                    

                    m_WuJiangBaseDic.Add(key, newXiaoBing);

                    return newXiaoBing;
                }
            }
        }

        return m_WuJiangBaseDic[key];
    }

    /// <summary>
    /// Reads the miaoshu child; m_Name comes from its realname attribute, not from the name used as
    /// the cache key.
    /// </summary>
    public BingZhongShuoMing GetBingZhongDetail(string name)
    {
        if (!m_BingZhongShuoMingDic.ContainsKey(name))
        {
            XDocument bingZhongShuoMingXML = XMLHelper.LoadResource("GroupA/Game/BingZhongShuoMing");
            IEnumerable<XElement> enemyNames = XMLHelper.GetElements("BingZhongShuoMing/enemy", bingZhongShuoMingXML);

            foreach (XElement enemyName in enemyNames)
            {
                if (XMLHelper.GetAttributeString(enemyName, "name", string.Empty) == name)
                {
                    XElement miaoShu = XMLHelper.GetElement("miaoshu", enemyName);

                    BingZhongShuoMing newBingZhongShuoMing = new BingZhongShuoMing();

                    newBingZhongShuoMing.m_Attack = XMLHelper.GetAttributeString(miaoShu, "attack", string.Empty);
                    newBingZhongShuoMing.m_Defence = XMLHelper.GetAttributeString(miaoShu, "defence", string.Empty);
                    newBingZhongShuoMing.m_Speed = XMLHelper.GetAttributeString(miaoShu, "speed", string.Empty);
                    newBingZhongShuoMing.m_Name = XMLHelper.GetAttributeString(miaoShu, "realname", string.Empty);
                    newBingZhongShuoMing.m_Detail = XMLHelper.GetAttributeString(miaoShu, "detail", string.Empty);

                    m_BingZhongShuoMingDic.Add(name, newBingZhongShuoMing);

                    return newBingZhongShuoMing;
                }
            }
        }

        return m_BingZhongShuoMingDic[name];
    }

    public void CallAndroid(string method, string message)
    {
        // Calls a Java method taking one string on UnityPlayer.currentActivity; the using blocks
        // release both JNI references after the call.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {                
                currentActivity.Call(method, message);
            }
        }
    }
}
