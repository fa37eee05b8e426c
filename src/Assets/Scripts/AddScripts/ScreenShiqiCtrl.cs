/*
 * Runs the buff selection screen shown before the game scene is entered. The player can pick at
 * most as many buffs as there are unlocked slots, and each pick or un-pick changes a working gold
 * balance straight away. Init resets the four buff buttons, reads the unlocked slot count and the
 * three task rows, takes a snapshot of the player's gold and redraws the slot backgrounds.
 * SelectShiqi toggles one buff against that balance. Chuangguan copies the picks into
 * GlobalMethod's buff list, records each purchase, writes the balance back to PlayerData and
 * starts the level. Tutorial events turn input off and on while a matching tutorial page is shown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.AddScripts
{
/// <summary>
/// 士气界面控制脚本
/// </summary>
public class ScreenShiqiCtrl : MenuScreen {
    //选中的士气显示UI
    public GameObject[] ShiqiSelectedGOs;
    //选中士气前的图片组
    public UISprite[] m_ShouGroup;
    //士气显示对象
    public Transform[] ShiqiXianshiTrans;
    /// <summary>
    /// Panel that starts hidden in Start; AnNiu_WenHao shows it and AnNiu_FanHui hides it.
    /// </summary>
    public GameObject ShiqilanGO;
    /// <summary>
    /// ShuomingLabels, StateSprites, JiangbeiSprites and JiangbeiShuLabels are parallel arrays;
    /// SetValue fills entries 0 to 2 from one task row each.
    /// </summary>
    public UILabel[] ShuomingLabels;
    public UISprite[] StateSprites;
    public UISprite[] JiangbeiSprites;
    public UILabel[] JiangbeiShuLabels;
    //已经解锁的士气栏数目
    private int _shiqilanNum = 2;
    //是否首次启用
    private bool _isFirst = true;

    /// <summary>
    /// Set in Start, so it is null until this screen has started once.
    /// </summary>
    public static ScreenShiqiCtrl Instance;
    //地图界面
    public ScreenMap m_screen;
    //已经激活的士气目标
    private List<int> _bufList;
    /// <summary>
    /// Working gold balance: a snapshot of PlayerData.m_currencyGold taken in Init, changed by
    /// every select or deselect, and written back to PlayerData only in Chuangguan.
    /// </summary>
    private int _shiqiGoldChushi;
    /// <summary>
    /// Number of buffs picked on this visit; SelectShiqi only raises it while it is below
    /// _shiqilanNum.
    /// </summary>
    private int _shiqiNum;


    //教程界面
    public List<TutorialScreen_Main> m_TutorialList = new List<TutorialScreen_Main>();

    public override void Start() {
        Instance =this;
        base.Start();
        ShiqilanGO.SetActive(false);
        m_screen = FindObjectOfType(typeof(ScreenMap)) as ScreenMap;
        // Unity calls OnEnable before Start on the first activation, which is why OnEnable skips
        // Init while _isFirst is set; otherwise Init would use this list before it exists.
        _bufList = new List<int>();
    }

    public override void Update() {
        base.Update();
        // Escape is ignored while ShowTutorial has set m_JiaoChengZhong, so the back stack cannot
        // be popped mid-tutorial.
        if (Input.GetKeyDown(KeyCode.Escape)&&!GlobalMethod.Instance.m_JiaoChengZhong)
        {
            m_menuManager.Back();
        }
    }

    /// <summary>
    /// 初始化界面，当界面被调用时刷新界面
    /// </summary>
    void Init()
    {
        // Assumes at least four entries in ShiqiXianshiTrans, ShiqiSelectedGOs and m_ShouGroup;
        // every slot is first drawn dark with its "suo" child shown and its buff unselected.
        for (int i = 0; i < 4; i++)
        {
            ShiqiXianshiTrans[i].FindChild("Background").GetComponent<UISprite>().spriteName = "UI_sanguo_jiachengan01";
            ShiqiXianshiTrans[i].FindChild("suo").gameObject.SetActive(true);

            ShiqiSelectedGOs[i].SetActive(false);
            m_ShouGroup[i].enabled = true;
            _bufList.Add(i);
        }

        // PlayerData.m_BuffCao holds the persisted unlocked slot count; the loop below then opens
        // only those slots.
        SetShiqilan(PlayerData.m_BuffCao, UiCtrl.Instance.GetRenwuwanchengInfo());
        for (int i = 0; i < _shiqilanNum; i++)
        {
            ShiqiXianshiTrans[i].FindChild("suo").gameObject.SetActive(false);
            // Unlocked slots have their collider turned off, so only slots that are still locked
            // can keep taking clicks.
            ShiqiXianshiTrans[i].GetComponent<Collider>().enabled = false;

        }
        foreach (GameObject go in ShiqiSelectedGOs) {
            go.SetActive(false);
        }
        foreach (UISprite q_spri in m_ShouGroup) {
            q_spri.enabled = true;
        }
        _shiqiNum = 0;
        // The balance is taken here, after any earlier visit, so un-picking can only refund gold
        // spent on this visit.
        _shiqiGoldChushi = PlayerData.m_currencyGold;
        
        // The visit starts with no chosen buffs; indices added by the first loop are dropped here.
        _bufList.Clear();
        for (int i = 0; i < m_TutorialList.Count; i++) {
            m_TutorialList[i].gameObject.SetActive(false);
        }
        InitXianshi();
    }

    public override void OnEnable() {
        base.OnEnable();
        // Subscribed on enable and removed in OnDisable, so tutorial events reach this screen only
        // while it is active and are never attached twice.
        EventManager.OnShowTutorial += new EventManager.ShowTutorialEventHandler(ShowTutorial);
        EventManager.OnHideTutorial += new EventManager.HideTutorialEventHandler(HideTutorial);
        if (!_isFirst)
        {
            UiCtrl.Instance.ShowAllBg(false, transform);
            GameManager.instance.m_music.Play(MusicManager.Track.STORE);
            Init();
        }
    }

    public override void OnDisable() {
        base.OnDisable();
        EventManager.OnShowTutorial -= new EventManager.ShowTutorialEventHandler(ShowTutorial);
        EventManager.OnHideTutorial -= new EventManager.HideTutorialEventHandler(HideTutorial); 
		// Paired with OnEnable: the first disable only clears _isFirst, because the first enable
		// created no background.
		if (!_isFirst) {
			UiCtrl.Instance.DestoryAllBg();
		} else {
			_isFirst = false;
		}
    }

    /// <summary>
    /// 设置士气栏的信息
    /// </summary>
    /// <param name="shiqilanNum">当前士气栏开放的数目</param>
    /// <param name="value">开放的士气栏的信息内容</param>
    public void SetShiqilan(int shiqilanNum, object[][] value)
    {
        // Not range-checked here; Jiesuoshiqilan stops at 4, matching the four slot arrays.
        _shiqilanNum = shiqilanNum;
        // value must have at least three rows; a null row leaves that row's widgets as they were.
        for (int i = 0; i < 3; i++)
        {
            SetValue(i, value[i]);
        }
    }

    /// <summary>
    /// Expects row[0] as string text, row[1] as a boxed bool and row[2] as a boxed int; other types
    /// throw InvalidCastException on the cast. For example, {text, true, 3} shows the done and
    /// trophy sprites and "x3".
    /// </summary>
    private void SetValue(int index,object[] value)
    {
        if (value != null)
        {
            ShuomingLabels[index].text = (string)value[0];
            bool state = (bool)value[1];
            StateSprites[index].spriteName = state == true ? "UI_sanguo_wancheng01" : "UI_sanguo_weiwan01";
            JiangbeiSprites[index].spriteName = state == true ? "UI_sanguo_qiangbei01" : "UI_sanguo_jiangbei02";
            int jiangbeiShu = (int)value[2];
            JiangbeiShuLabels[index].text = "x"+jiangbeiShu;
        }
    }

    #region 选择士气
    /// <summary>
    /// 选择或取消士气
    /// </summary>
    /// <param name="index">士气索引</param>
    /// <param name="xiaohaoGold">消耗金币</param>
    private void SelectShiqi(int index, int xiaohaoGold)
    {
        // Selected already: un-pick and refund. For example, a balance of 2000 with buff 1 (cost
        // 3000) selected goes back to 5000, and the coin label rolls from 2000 to 5000.
        if (ShiqiSelectedGOs[index].activeSelf == true)
        {
            int xiaohaoqian = _shiqiGoldChushi;
            _shiqiNum--;
            ShiqiSelectedGOs[index].SetActive(false);
            m_ShouGroup[index].enabled = true;
            int xiaohaohou = xiaohaoqian + xiaohaoGold;
            _shiqiGoldChushi = xiaohaohou;
            GlobalMethod.Instance.GunDong(xiaohaoqian, xiaohaohou,0.5f, UiCtrl.Instance.m_UIBgCtrl.CoinLabel);
            _bufList.Remove(index);
        }
        else if (_shiqiNum < _shiqilanNum)
        {
            int xiaohaoqian = _shiqiGoldChushi;
            if (xiaohaoqian >= xiaohaoGold)
            {
                _shiqiNum++;
                int xiaohaohou = xiaohaoqian - xiaohaoGold;
                _shiqiGoldChushi = xiaohaohou;
                ShiqiSelectedGOs[index].SetActive(true);
                m_ShouGroup[index].enabled = false;
                GlobalMethod.Instance.GunDong(xiaohaoqian, xiaohaohou, 0.5f, UiCtrl.Instance.m_UIBgCtrl.CoinLabel);
                _bufList.Add(index);
            }
            else
            {
                // Not enough working gold, so a confirmation box is shown on this screen; its
                // BtnQueding opens the shop.
                UiCtrl.Instance.ShowQuerenkuang(transform);
            }
        }
        else
        {
            XingyunLibaoCtrl.Instance.ShowChaozhilibao();
        }
        // Runs after every branch so the slot backgrounds always match _shiqiNum.
        InitXianshi();
    }

    /// <summary>
    /// 设置当前已激活的士气显示
    /// </summary>
    private void InitXianshi()
    {
        // Lights slots by count, not by which buff was chosen. With 3 unlocked slots and _shiqiNum
        // 2, slots 0 and 1 are bright and slot 2 is dark; locked slots are not touched.
        for (int i = 0; i < _shiqilanNum; i++)
        {
            ShiqiXianshiTrans[i].FindChild("Background").GetComponent<UISprite>().spriteName = i < _shiqiNum ? "UI_sanguo_jiachengliang01" : "UI_sanguo_jiachengan01";
        }
    }
    #endregion

    #region 显示和隐藏教程
    /// <summary>
    /// 显示教程事件
    /// </summary>
    private void ShowTutorial(float stateNum)
    {
        //首先锁定士气界面背景元素
        GlobalMethod.Instance.m_JiaoChengZhong = true;
        // Turns off every BoxCollider under this screen, so only the tutorial pages can be
        // clicked.
        BoxCollider[] columnCollider = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (Collider collider in columnCollider) {
            collider.enabled = false;
        }
        for (int i = 0; i < m_TutorialList.Count; i++) {
            // Pages are matched on exact float equality with the event's state number.
            if (m_TutorialList[i].m_TutorialStateNum == stateNum) {
                m_TutorialList[i].Show();
            }
        }
        // During a tutorial all four slots look open (their "suo" children hidden) and unlit,
        // whatever the real unlock count is.
        for (int i = 0; i < 4; i++)
        {
            ShiqiXianshiTrans[i].FindChild("Background").GetComponent<UISprite>().spriteName = "UI_sanguo_jiachengan01";
            ShiqiXianshiTrans[i].FindChild("suo").gameObject.SetActive(false);

            ShiqiSelectedGOs[i].SetActive(false);
            _bufList.Add(i);
        }

    }

    /// <summary>
    /// 隐藏教程事件
    /// </summary>
    private void HideTutorial(float stateNum) {
        // Reverses ShowTutorial: clears the global flag so Escape works again and turns every
        // BoxCollider under the screen back on.
        GlobalMethod.Instance.m_JiaoChengZhong = false;
        BoxCollider[] columnCollider = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (Collider collider in columnCollider) {
            collider.enabled = true;
        }
        for (int i = 0; i < m_TutorialList.Count; i++) {
            if (m_TutorialList[i].m_TutorialStateNum == stateNum) {
                m_TutorialList[i].Hide();

            }
        }
    }
    #endregion 显示和隐藏教程


    /// <summary>
    /// Opens the next locked slot and persists the new count in PlayerData.m_BuffCao; it does
    /// nothing once four slots are open.
    /// </summary>
    public void Jiesuoshiqilan()
    {
        if (_shiqilanNum < 4)
        {
            ShiqiXianshiTrans[_shiqilanNum].FindChild("suo").gameObject.SetActive(false);
            ShiqiXianshiTrans[_shiqilanNum].GetComponent<Collider>().enabled = false;
            _shiqilanNum++;
            PlayerData.m_BuffCao = _shiqilanNum;
        }
    }

    private void Chuangguan()
    {
        // The global list is rebuilt from this visit's picks; with no picks it is left empty.
        GlobalMethod.Instance.m_BuffList.Clear();
        if (_bufList.Count > 0)
        {
            foreach (int buf in _bufList)
            {
                GlobalMethod.Instance.m_BuffList.Add(buf);
            }
            // Cleared so a later call to this method or visit starts with no picks.
            _bufList.Clear();
            _shiqiNum = 0;
        }

        #region 士气消费记录
        // Tutorial state 3.0 marks the first run: it is moved to 4.0 and no purchase records are
        // sent.
        if (PlayerData.m_TutorialState != 3.0f)    //非第一次闯关
        {
            // Running balance taken from PlayerData before the write-back below replaces it. For
            // example, gold 5000 with buffs [1, 0] logs 3000 leaving 2000, then 2000 leaving 0.
            int xiaohou = PlayerData.m_currencyGold;
            string m_name = string.Empty;
            int m_yuanjia = 0;
            for (int i = 0; i < GlobalMethod.Instance.m_BuffList.Count; i++)
            {
                m_yuanjia = 0;
                // These prices repeat the costs passed to SelectShiqi in OnClick; the two must
                // change together for the records to match what was charged.
                if (GlobalMethod.Instance.m_BuffList[i] == 0)
                {
                    m_name = "战鼓";
                    m_yuanjia = 2000;
                }
                else if (GlobalMethod.Instance.m_BuffList[i] == 1)
                {
                    m_name = "狂战神";
                    m_yuanjia = 3000;
                }
                else if (GlobalMethod.Instance.m_BuffList[i] == 2)
                {
                    m_name = "浴血";
                    m_yuanjia = 1000;
                }
                else if (GlobalMethod.Instance.m_BuffList[i] == 3)
                {
                    m_name = "统帅之力";
                    m_yuanjia = 2000;
                }
                xiaohou -= m_yuanjia;
                // The record is sent as one comma-separated string: item name, a fixed item type,
                // price, a fixed currency name, and the balance after this item.
                GlobalMethod.Instance.CallAndroid("VirtualCurrencyBuy", (m_name + ",游戏物品," + m_yuanjia + ",黄金," + xiaohou).ToString());
            }
        }
        else
        {
            PlayerData.m_TutorialState = 4.0f;
        }
        #endregion 士气消费记录

        // The gold charged during selection is only committed here, just before the scene change.
        PlayerData.m_currencyGold = _shiqiGoldChushi;
        PlayerData.m_TongJiGold = 0;//刷新统计数

        GameManager.instance.EnterGameScene(m_screen.XuanZeGuanKa);
    }

    public override void OnClick(GameObject button) {
        base.OnClick(button);
        switch (button.name)
        {
            //返回
            case "BtnReturn":
                m_menuManager.Back();
                break;
            case "BtnAddCoin":
                m_menuManager.SetScreen("ScreenShangdian");
                break;
            //礼包
            case "AnNiu_a":
                XingyunLibaoCtrl.Instance.ShowChaozhilibao();
                break;
            //士气闯关
            case "AnNiu_ChuangGuan":
                Chuangguan();
                break;
            case "AnNiu_FanHui":
                ShiqilanGO.SetActive(false);
                break;
            case "AnNiu_WenHao":
                ShiqilanGO.SetActive(true);
                break;
            //战鼓
            case "AnNiu_Zhangu":
                // The buff index and cost for each button; SelectShiqi charges or refunds exactly
                // this amount.
                SelectShiqi(0, 2000);
                break;
            //狂战神
            case "AnNiu_Kuangzhan":
                SelectShiqi(1, 3000);
                break;
            //浴血
            case "AnNiu_Yuxue":
                SelectShiqi(2, 1000);
                break;
            //统帅之力
            case "AnNiu_Tongshuai":
                SelectShiqi(3, 2000);
                break;
            case "BtnQueding":
                // Closes the confirmation box opened when gold runs short and moves to the shop.
                m_menuManager.SetScreen("ScreenShangdian", null);//商店场景
                UiCtrl.Instance.DestoryQuerenkuang();
                break;
            case "BtnShiqiQueding":
                // Unlocks the next slot, then closes the confirmation box.
                Jiesuoshiqilan();
                UiCtrl.Instance.DestoryQuerenkuang();
                break;
            case "BtnQuxiao":
                UiCtrl.Instance.DestoryQuerenkuang();
                break;
        }
    }
}
}
