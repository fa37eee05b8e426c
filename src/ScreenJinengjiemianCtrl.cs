/*
 * Shows the skill screen for four generals with three skills each, and unlocks or upgrades the
 * selected skill for gold. A skill's array index is general × 3 + slot; SelectJineng builds a
 * button name from that index, and OnClick parses the name back into it. SetJinengmiaoshu reads
 * the skill's level from PlayerData, fills the description and the stat text through
 * SetjinengAllshuxings, picks which of the three state panels to show, and stores the next-level
 * price. Qianghuajineng charges that price, raises the level and then triggers a grow-and-hide
 * banner that Update advances one step per frame.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.AddScripts;
using UnityEngine;

/// <summary>
/// 技能界面技能强化控制脚本
/// </summary>
public class ScreenJinengjiemianCtrl : MenuScreen
{
    /// <summary>
    /// Banner shown after an unlock or upgrade; SetQianghuaLable shows it at scale 0.1 and
    /// QianghuaDonghua grows it.
    /// </summary>
    public Transform QianghuaTran;

    //解锁状态，0：未解锁，1：可解锁，2：可强化
    public GameObject[] JiesuozhuangtaiGO;

    /// <summary>
    /// Receives the whole stat text built up in _shuxingInfo by SetJinengshuxing2.
    /// </summary>
    public UILabel ShuxingLabel;
    public Transform ShuxingParent;
    //技能等级
    public UILabel[] JinengLvLabels;
    //技能描述
    public UILabel[] JinengmiaoshuLabels;
    //技能图标
    public UISprite JinengIcon;

    //当前选择技能索引
    private int _jinengLvIndexNow;
    //技能最大等级
    private int _jinengLvMax = 5;
    //界面上选择显示的技能
    private Transform _oldJinengGO;
    //技能名
    private string[] _jinengNames;
    //技能属性加成名
    private string[] _jinengshuxingjiacheng;
    //武将名
    private string[] _nameStrings;
    //技能属性，详细列表
    private List<GameObject> _shuxingList;

    /// <summary>
    /// The "chui" child and the collider of the state-2 panel, cached in Start; SetJinengmiaoshu
    /// turns them on only when the skill can be upgraded.
    /// </summary>
    private Transform _qianghuaChui;
    private Collider _qianghuaCollider;

    /// <summary>
    /// Price of the next level for the skill last described, set in SetjinengAllshuxings and
    /// charged by Qianghuajineng.
    /// </summary>
    private int _qianghuajiage;
    //强化动画播放剩余次数
    private int _qianghuanTi;
    //强化动画是否播放
    private bool _isQianghua;
    //强化放大倍数
    private float _qianghuaScale = 0.1f;
    /// <summary>
    /// Text buffer for the stat lines; it is reset when the first line of a refresh is written.
    /// </summary>
    private string _shuxingInfo;

    public override void Start()
    {
        base.Start();

        _shuxingList = new List<GameObject>();
        // Order matters: general i owns skills 3i to 3i+2 in _jinengNames, and SetJinengmiaoshu
        // uses index / 3 to look up the general's unlock state.
        _nameStrings = new string[] { "刘备", "诸葛亮", "关羽", "赵云" };
        _jinengNames = new string[] { "帝王之怒", "真龙之气", "帝王之威", "卧龙吟", "神机妙算", "智多星", "圣剑火焰", "军神", "天威", "地冰", "地刺", "天躯" };
        _jinengshuxingjiacheng = new string[] { "提升", "伤害", "持续" };
        // Assumes JiesuozhuangtaiGO has at least three entries, with the upgrade panel at index 2.
        _qianghuaChui = JiesuozhuangtaiGO[2].transform.FindChild("chui");
        _qianghuaCollider = JiesuozhuangtaiGO[2].GetComponent<Collider>();

    }

    public override void Show(string param = null)
    {
        base.Show(param);
        // Coming from the general screen jumps to that general's first skill; for example,
        // m_SelectWuJiangNum 2 selects index 6.
        if (param != null && param.Equals("wujiangjiemian"))
        {
            _jinengLvIndexNow = PlayerData.m_SelectWuJiangNum * 3;
        }
        else
        {
            _jinengLvIndexNow = 0;
        }
        UiCtrl.Instance.ShowAllBg(false, transform);
        // Levels are refreshed for all twelve skills before one is selected.
        InitJineng();
        SelectJineng(_jinengLvIndexNow);
        GameManager.instance.m_music.Play(MusicManager.Track.STORE);
    }

    public override void Hide()
    {
        base.Hide();
        UiCtrl.Instance.DestoryAllBg();
    }

    /// <summary>
    /// 解锁状态
    /// </summary>
    /// <param name="jiesuozhuangtai">当前技能的解锁状态，0: 未解锁，1: 可解锁，2: 可强化</param>
    private void IsJiesuo(int jiesuozhuangtai)
    {
        // Activates only the panel whose index equals the state and hides all the others.
        for (int i = 0; i < JiesuozhuangtaiGO.Length; i++)
        {
            if (jiesuozhuangtai != i)
            {
                JiesuozhuangtaiGO[i].SetActive(false);
            }
            else
            {
                JiesuozhuangtaiGO[i].SetActive(true);
            }
        }
    }



    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_menuManager.Back();
        }
        // Frame-counted banner timeline: it grows on frames 1 to 39, holds until frame 50, and is
        // hidden and reset on frame 51.
        if (_isQianghua == true)
        {
            _qianghuanTi += 1;
            if (_qianghuanTi < 40)
            {
                QianghuaDonghua();
            }
            else if (_qianghuanTi > 50)
            {
                HiddenQianghuaLable();
                _isQianghua = false;
                _qianghuanTi = 0;
            }
        }

    }

    /// <summary>
    /// 设置强化成功显示的文字
    /// </summary>
    /// <param name="isjiesuo">是否是解锁</param>
    public void SetQianghuaLable(bool isjiesuo)
    {
        QianghuaTran.FindChild("Bg").GetComponent<UISprite>().spriteName = isjiesuo == true ? "UI_sanguo_jiesuochenggong" : "UI_sanguo_qianghuachenggong";
        _qianghuaScale = 0.1f;
        QianghuaTran.localScale = new Vector3(_qianghuaScale, _qianghuaScale, _qianghuaScale);
        QianghuaTran.gameObject.SetActive(true);
        // Starts the timeline in Update from frame zero, even if a banner was already running.
        _isQianghua = true;
        _qianghuanTi = 0;
    }

    /// <summary>
    /// 强化成功放大
    /// </summary>
    private void QianghuaDonghua()
    {
        // Steps of 0.2 from 0.1 reach about 2.1 on the tenth step; the next call clamps the scale
        // to 2.0, where it stays.
        if (_qianghuaScale < 2.0f)
        {
            _qianghuaScale += 0.2f;
            QianghuaTran.localScale = new Vector3(_qianghuaScale, _qianghuaScale, _qianghuaScale);
        }
        else
        {
            _qianghuaScale = 2.0f;
            QianghuaTran.localScale = new Vector3(_qianghuaScale, _qianghuaScale, _qianghuaScale);
        }
    }

    /// <summary>
    /// 隐藏强化成功显示的文字
    /// </summary>
    private void HiddenQianghuaLable()
    {
        QianghuaTran.gameObject.SetActive(false);
    }

    //强化技能
    private void Qianghuajineng()
    {
        int currencygold = PlayerData.m_currencyGold;
        // Gold is checked before the level, against the price from the last description refresh.
        if (currencygold < _qianghuajiage)
        {
            //金币不足
            UiCtrl.Instance.ShowQuerenkuang(this.transform);
            Debug.Log("金币不足，无法强化！"+_qianghuajiage);
            return;
        }
        // Read before the upgrade so that a level of 0 can later choose the unlock banner.
        int tempjinengLv = PlayerData.m_JiNengLvDic[_jinengNames[_jinengLvIndexNow]];
        if (tempjinengLv < _jinengLvMax)
        {
            int currencygold1 = PlayerData.m_currencyGold;
            // Gold is taken first so the purchase record and the coin roll both use the new
            // balance.
            PlayerData.m_currencyGold -= _qianghuajiage;
            GlobalMethod.Instance.CallAndroid("VirtualCurrencyBuy", _jinengNames[_jinengLvIndexNow]+ ",游戏物品," + _qianghuajiage + ",黄金," + PlayerData.m_currencyGold);
            GlobalMethod.Instance.GunDong(currencygold1, PlayerData.m_currencyGold, 0.5f, UiCtrl.Instance.m_UIBgCtrl.CoinLabel);
            // The description and level label are redrawn after the upgrade, so they read the new
            // level from the dictionary.
            GlobalMethod.Instance.JiNengUpgrade(_jinengNames[_jinengLvIndexNow]);
            SetJinengmiaoshu(_jinengLvIndexNow);
            SetJinengLv(_jinengLvIndexNow, PlayerData.m_JiNengLvDic[_jinengNames[_jinengLvIndexNow]]);
            SetQianghuaLable(tempjinengLv < 1);
        }
        else
        {
            Debug.Log("已经满级");
        }
    }

    /// <summary>
    /// 根据选择的索引选择技能
    /// </summary>
    /// <param name="index">技能的数组索引</param>
    private void SelectJineng(int index)
    {
        // Builds the button name from the index; for example, 2 gives "03" and 7 gives "2" + "2" =
        // "22". The labels' grandparent must hold children named "Btnjineng" plus these two
        // digits.
        string jinengName = index > 2 ? Convert.ToString(index / 3) + (index % 3 + 1) : "0" + (index + 1);
        Transform FindTransform = JinengLvLabels[index].transform.parent.parent.FindChild("Btnjineng" + jinengName);
        SelectJineng(FindTransform, index);
    }

    /// <summary>
    /// 根据目标选择技能
    /// </summary>
    /// <param name="jinengIndex">技能的数组索引</param>
    private void SelectJineng(Transform jinengGO, int jinengIndex)
    {
        // Only one skill shows its SelectBg at a time; the previous one is switched off first.
        if (_oldJinengGO != null)
        {
            _oldJinengGO.FindChild("SelectBg").gameObject.SetActive(false);
        }
        // A running banner is hidden when the selection changes.
        HiddenQianghuaLable();
        jinengGO.FindChild("SelectBg").gameObject.SetActive(true);
        JinengIcon.spriteName = jinengGO.FindChild("Background").GetComponent<UISprite>().spriteName;
        SetJinengmiaoshu(jinengIndex);
        _oldJinengGO = jinengGO;
    }

    /// <summary>
    /// 根据技能等级创建技能属性文本对象
    /// </summary>
    /// <param name="index">技能的数组索引</param>
    private void SetJinengmiaoshu(int index)
    {
        string jinengName = _jinengNames[index];
        JinengmiaoshuLabels[0].text = jinengName;
        int lv = PlayerData.m_JiNengLvDic[jinengName];
        ClearShuxingList();
        Debug.Log(jinengName);
        WuJiangSkill skill = GlobalMethod.Instance.GetWuJiangSkill(jinengName, lv);
        JinengmiaoshuLabels[1].text = skill.m_Detail;
        SetjinengAllshuxings(skill, jinengName, lv);
        // Locked general gives state 0; unlocked with level 0 gives state 1 (can unlock); any
        // other level gives state 2 (can upgrade).
        if (PlayerData.m_WuJiangJieSuoDic[_nameStrings[index / 3]] == true)
        {
            IsJiesuo(lv < 1 ? 1 : 2);
        }
        else
        {
            IsJiesuo(0);
        }
        SetJinengBg(index, lv);
        // The upgrade collider and the "chui" animation are on only for levels 1 to 4; at level 0
        // the state-1 panel is used instead.
        if (lv != 0 && lv < _jinengLvMax)
        {
            _qianghuaCollider.enabled = true;
            ShanshuoCtrl.Instance.StartQianghuaDonghua(_qianghuaChui);
        }
        else
        {
            _qianghuaCollider.enabled = false;
            ShanshuoCtrl.Instance.StopQianghuaDonghua(_qianghuaChui);
        }
        // Stored last, so Qianghuajineng and BtnWujiangJiesuo act on this skill.
        _jinengLvIndexNow = index;
    }

    /// <summary>
    /// 初始化技能，刷新技能等级
    /// </summary>
    private void InitJineng()
    {
        for (int i = 0; i < _jinengNames.Length; i++)
        {
            int lv = PlayerData.m_JiNengLvDic[_jinengNames[i]];
            SetJinengLv(i, lv);
        }
    }

    /// <summary>
    /// 根据技能等级设置技能等级的显示
    /// </summary>
    /// <param name="index">技能的数组索引</param>
    private void SetJinengLv(int index,int lv)
    {
        // At or above the maximum, the number label is hidden and the sibling "jinengMaxLabel" is
        // shown instead.
        if (lv >= _jinengLvMax)
        {
            JinengLvLabels[index].gameObject.SetActive(false);
            JinengLvLabels[index].transform.parent.FindChild("jinengMaxLabel").gameObject.SetActive(true);
            return;
        }
        SetJinengBg(index, lv);
        JinengLvLabels[index].gameObject.SetActive(true);
        // Shown as current/max, for example "3/5".
        JinengLvLabels[index].text = lv + "/" + _jinengLvMax;
    }

    /// <summary>
    /// 根据技能等级设置技能镜框的颜色
    /// </summary>
    /// <param name="index">技能的数组索引</param>
    private void SetJinengBg(int index,int lv)
    {
        // Only levels 0 and 1 recolour the frame: 0 is gray and 1 is white. Higher levels keep the
        // white set at level 1.
        if (lv >= 2)
        {
            return;
        }
        Color jinengBgColor = Color.white;
        if (lv < 1)
        {

            jinengBgColor = Color.gray;
        }
        string jinengName = index > 2 ? Convert.ToString(index / 3) + (index % 3 + 1) : "0" + (index + 1);
        JinengLvLabels[index].transform.parent.parent.FindChild("Btnjineng" + jinengName).FindChild("Background").GetComponent<UISprite>().color = jinengBgColor;
    }

    /// <summary>
    /// 获取技能所有属性信息
    /// </summary>
    /// <param name="skill">技能属性对象</param>
    /// <param name="jinengName">技能名</param>
    /// <param name="lv">技能等级</param>
    private void SetjinengAllshuxings(WuJiangSkill skill, string jinengName, int lv)
    {
        int shuxingshu = 0;
        // Eleven stats in a fixed order; the loop below uses the same positions to choose each
        // label type.
        int[] currentValues = new int[11];
        int[] nextValues = new int[11];
        currentValues[0] = skill.m_Life;
        currentValues[1] = skill.m_Mana;
        currentValues[2] = skill.m_Attack;
        currentValues[3] = skill.m_Defence;
        currentValues[4] = skill.m_Critical;
        currentValues[5] = skill.m_Recover;
        currentValues[6] = skill.m_WindDamage;
        currentValues[7] = skill.m_FireDamage;
        currentValues[8] = skill.m_IceTime;
        currentValues[9] = skill.m_EarthTime;
        currentValues[10] = skill.m_EarthDamage;

        // At the maximum level the next values stay 0, and SetJinengshuxing2 skips them.
        if (lv < _jinengLvMax)
        {
            WuJiangSkill skill2 = GlobalMethod.Instance.GetWuJiangSkill(jinengName, lv + 1);
            nextValues[0] = skill2.m_Life;
            nextValues[1] = skill2.m_Mana;
            nextValues[2] = skill2.m_Attack;
            nextValues[3] = skill2.m_Defence;
            nextValues[4] = skill2.m_Critical;
            nextValues[5] = skill2.m_Recover;
            nextValues[6] = skill2.m_WindDamage;
            nextValues[7] = skill2.m_FireDamage;
            nextValues[8] = skill2.m_IceTime;
            nextValues[9] = skill2.m_EarthTime;
            nextValues[10] = skill2.m_EarthDamage;
        }

        int typeindex = 0;
        string suffixstr = string.Empty;
        for (int i = 0; i < 11; i++)
        {
            // Positions 0 to 5 use label type 0, positions 8 and 9 use type 2 with a seconds
            // suffix, and 6, 7 and 10 use type 1.
            if (i < 6)
            {
                typeindex = 0;
                suffixstr = string.Empty;
            }
            else if (i == 8 || i == 9)
            {
                typeindex = 2;
                suffixstr = "秒";
            }
            else
            {
                typeindex = 1;
                suffixstr = string.Empty;
            }
            SetJinengshuxing1(_jinengshuxingjiacheng[typeindex], lv, ref shuxingshu, currentValues[i], nextValues[i], suffixstr);
        }

        //设置价格
        if (lv < _jinengLvMax)
        {
            // The price line uses the unlock label at level 0 and the upgrade label otherwise; at
            // the maximum level _qianghuajiage keeps its previous value.
            SetJinengshuxing2(ref shuxingshu, lv < 1 ? "解锁价格" : "强化价格:", skill.m_UpgradeCost, string.Empty);
            _qianghuajiage = skill.m_UpgradeCost;
        }
    }

    /// <summary>
    /// 设置属性信息
    /// </summary>
    /// <param name="shuxingName">属性名</param>
    /// <param name="lv">技能等级</param>
    /// <param name="index">当前属性索引</param>
    /// <param name="value1">属性值1</param>
    /// <param name="value11">属性值2</param>
    /// <param name="suffix">属性后缀</param>
    private void SetJinengshuxing1(string shuxingName, int lv, ref int index, int value1, int value11, string suffix)
    {
        SetJinengshuxing2(ref index,"当前" + shuxingName + ":",value1,suffix);
        // A next-level line is added only for levels 1 to 4, so a level-0 skill shows only its
        // current values.
        if (lv < _jinengLvMax && lv > 0)
        {
            SetJinengshuxing2(ref index, "下级" + shuxingName + ":", value11, suffix);
        }
    }

    /// <summary>
    /// 创建属性字符串
    /// </summary>
    /// <param name="index">当前属性索引</param>
    /// <param name="icon">属性图片</param>
    /// <param name="value">属性值</param>
    /// <param name="suffix">属性后缀</param>
    private void SetJinengshuxing2(ref int index, string icon, int value, string suffix)
    {
        // Zero or negative values write nothing and do not advance index, so skipped stats leave
        // no gap.
        if (value <= 0)
        {
            return;
        }

        if (index == 0)
        {
            _shuxingInfo = string.Empty;
        }
        // NGUI colour markup shows the label part in red; each entry ends with a blank line.
        _shuxingInfo += "[ff0000]" + icon + "[-]" + value + suffix + "\n\n";
        // From the fourth entry onward the whole buffer is split and rejoined with single
        // newlines. For example, three entries separated by blank lines become four lines with no
        // blank lines between them.
        if (index > 2)
        {
            string[] shiqis = _shuxingInfo.Split('\n');
            _shuxingInfo = string.Empty;
            foreach (string str in shiqis)
            {
                if (str != string.Empty)
                {
                    _shuxingInfo += str + "\n";
                }
            }
        }
        ShuxingLabel.text = _shuxingInfo;
        // The count is shared by reference across every line of one refresh, so the buffer is
        // reset only at the first line written.
        index++;
    }

    private void ClearShuxingList()
    {
        // Destroys every object held in _shuxingList and then empties the list; an empty list
        // returns at once.
        if (_shuxingList.Count <= 0)
        {
            return;
        }
        foreach (GameObject shuxing in _shuxingList)
        {
            Destroy(shuxing);
        }
        _shuxingList.Clear();
    }

    public override void OnClick(GameObject btnGO)
    {
        base.OnClick(btnGO);
        switch (btnGO.name)
        {
            case "BtnQianghua":
            Qianghuajineng();
            break;
            case "BtnJiesuo":
            // Unlocking and upgrading go through the same purchase path; the level read inside
            // decides which banner is shown.
            Qianghuajineng();
            break;
            case "BtnWujiangJiesuo":
            // Passes the current skill's general index to the general screen, which can come back
            // here with the "wujiangjiemian" parameter.
            PlayerData.m_SelectWuJiangNum = _jinengLvIndexNow/3;
            m_menuManager.SetScreen("ScreenWujiangjiemian");
            Debug.Log(PlayerData.m_SelectWuJiangNum);
            break;
            case "BtnReturn":
            m_menuManager.Back();
            break;
            case "BtnAddCoin":
            m_menuManager.SetScreen("ScreenShangdian");
            break;
            case "BtnQueding":
            m_menuManager.SetScreen("ScreenShangdian", null);
            UiCtrl.Instance.DestoryQuerenkuang();
            break;
            case "BtnQuxiao":
            UiCtrl.Instance.DestoryQuerenkuang();
            break;
            default:
            string go_name = btnGO.name;
            // Skill buttons are recognised by an 11-character name starting with "Btnjineng"; the
            // last two digits are general and slot. For example, "Btnjineng13" gives 1 × 3 + 3 − 1
            // = 5, the inverse of the name built in SelectJineng.
            if (go_name.Length == 11)
            {
                if (go_name.Substring(0, 9) == "Btnjineng")
                {
                    string xiaojinengName = go_name.Substring(9, 1);
                    string xiaojinengName1 = go_name.Substring(10, 1);
                    int i = Convert.ToInt32(xiaojinengName) * 3 + Convert.ToInt32(xiaojinengName1) - 1;
                    Debug.Log("技能:" + i);
                    SelectJineng(btnGO.transform, i);
                }
            }
            break;
        }
    }
}
