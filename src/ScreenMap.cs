/*
 * Level-selection map screen. It fades an overlay in on show, lets the player page between chapter
 * tabs with arrow buttons, unlock a locked chapter by spending the count in
 * PlayerData.m_JiangBeiShu, highlight a battle and start it. A small state machine (TRANSITION_IN,
 * IDLE, TRANSITION_OUT) is run by Update and SetState; both share m_timer, which SetState zeroes,
 * and animate the overlay alpha. The XuanZeGuanKa setter checks each selection against
 * PlayerData.m_currentBattle and moves the highlight frame through GuanKaXuanZhong. MoveToGame
 * checks the gates for the special battles and schedules TRANSITION_OUT, and the end of that fade
 * either enters the battle scene or opens ScreenShiqi.
 */
using Assets.Scripts.AddScripts;
using System;
using UnityEngine;
using System.Collections.Generic;

public class ScreenMap : MenuScreen,IDisposable
{
    /// <summary>
    /// Both fades last half a second; Update compares m_timer against these values to leave each
    /// transition state.
    /// </summary>
    private const float TRANSITION_IN_DURATION = 0.5f;
    private const float TRANSITION_OUT_DURATION = 0.5f;

    public Transform m_battlesParent;
    private UISprite m_overlay;
    /// <summary>
    /// Battle number stored by MoveToGame. When the fade-out ends, values above 100 (101 and 102
    /// here) enter the game scene directly and all others open ScreenShiqi.
    /// </summary>
    private int m_battleToStart;
    /// <summary>
    /// Set by OnPress, cleared by OnRelease and read through IsButtonPressed.
    /// </summary>
    private bool m_buttonTouched;
    public UILabel m_TopBarTiLiLabel2;
    public UISprite m_TopBarTiLiBar;
    /// <summary>
    /// Index into m_Tab of the visible chapter tab; chapter keys in the lock dictionaries are the
    /// string of m_SelectTab + 1, e.g. tab 0 uses "1".
    /// </summary>
    public int m_SelectTab;
    public GameObject m_JiangBeiDangBan;
    public GameObject m_ZuoJianTou;
    public GameObject m_YouJianTou;
    public TanChuKuang m_JiangBeiBuZuTiShi; 
    public GameObject m_BuNengJinRuDangBan;
    public TanChuKuang m_BuNengJinRuTiShi; 
    public GameObject m_TiShiLabel;
    public GameObject m_JiangBeiIcon;
    public GameObject m_GXuanZhongWaiKuang;///关卡选中外框
    public TanChuKuang m_ChengGongJieSuoTiShi;
    public Collider m_JixuButtonCollider;
    public List<GameObject> m_Tab = new List<GameObject>();
    /// <summary>
    /// Static handle assigned in Awake, so it points at the most recently awakened ScreenMap.
    /// </summary>
    public static ScreenMap Instance;
    private ScreenMap.State m_state;
    private float m_timer;
    /// <summary>
    /// Selected battle number, starting at 1; after construction only the XuanZeGuanKa setter
    /// changes it, and only for values it accepts.
    /// </summary>
    private int m_XuanZeGuaKa = 1;

    /// <summary>
    /// A value above PlayerData.m_currentBattle, other than 101 or 102, leaves the selection
    /// unchanged but disables the JiXu button collider and shows its AnSpirte child. Any other
    /// value is stored, re-enables the button and moves the highlight frame. Example: with
    /// m_currentBattle 3, setting 6 blocks play, while 101 is always accepted.
    /// </summary>
    public int XuanZeGuanKa
    {
        get
        {
            return m_XuanZeGuaKa;
        }
        set
        {
            if (value > PlayerData.m_currentBattle && value != 101 && value != 102)
            {
                m_JixuButtonCollider.enabled = false;
                m_JixuButtonCollider.transform.FindChild("AnSpirte").gameObject.SetActive(true);
            }          
            else
            {
                m_JixuButtonCollider.enabled = true;
                m_JixuButtonCollider.transform.FindChild("AnSpirte").gameObject.SetActive(false);
                m_XuanZeGuaKa = value;
                GuanKaXuanZhong();
            }
        }
    }
    
    public override void Awake()
    {
        base.Awake();
        // The Overlay sprite is cached here because SetState and Update write its alpha on every
        // transition.
        Instance = this;
        m_overlay = UnityEx.FindChild(transform, "Overlay", true).GetComponent<UISprite>();
    }
    
    public override void Show(string param = null)
    {
        base.Show(param);
            
		// reset time scale
		Time.timeScale = 1f;

        // TRANSITION_IN shows the overlay fully opaque, and Update fades it to clear. That fade
        // relies on the time scale being reset just above, because m_timer advances by
        // Time.deltaTime.
        SetState(ScreenMap.State.TRANSITION_IN);

        UiCtrl.Instance.ShowAllBg(false, transform);

        // Tabs are refreshed before the highlight is placed, so GuanKaXuanZhong searches the
        // now-active tab's children for the selected battle.
        RefreshTab();
        GuanKaXuanZhong();
        m_panel.Refresh();

		GameManager.instance.m_music.Play(MusicManager.Track.STORE);
    }
    public override void Hide()
    {
        base.Hide();

        UiCtrl.Instance.DestoryAllBg();
    }
    public void Update()
    {
        base.Update();

        // m_timer is shared with SetState, which zeroes it on each state change, so every fade
        // starts from time zero.
        m_timer += Time.deltaTime;

        switch (m_state)
        {
            case State.IDLE: 
                // Escape only acts while idle, so it cannot interrupt a fade.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
					m_menuManager.SetScreen("ScreenWujiangjiemian", String.Empty, true);
                }
                break;

            case State.TRANSITION_IN:
                // Linear ease from opaque to clear; at m_timer 0.25 of the 0.5 duration the alpha
                // is half-way between the two.
                m_overlay.alpha = Easing.Apply(1f, 0f, m_timer, TRANSITION_IN_DURATION, EasingType.LINEAR);
                if (m_timer >= TRANSITION_IN_DURATION)
				{
					SetState(State.IDLE);
				}
                break;

            case State.TRANSITION_OUT:
                m_overlay.alpha = Easing.Apply(0f, 1f, m_timer, TRANSITION_OUT_DURATION, EasingType.LINEAR);
                if (m_timer >= TRANSITION_OUT_DURATION)
				{
					// Returning to IDLE first hides the overlay and resets its alpha before the
					// next screen or scene is requested.
					SetState(State.IDLE);
					
					// Example: MoveToGame(101) enters the game scene directly, while MoveToGame(4)
					// opens ScreenShiqi.
					if (m_battleToStart > 100)
					{
						GameManager.instance.EnterGameScene(m_battleToStart);
					}
					else 
					{
						m_menuManager.SetScreen("ScreenShiqi", null, false);
					}
				}
                break;
        }

    }
    public override void OnEnable()
    {
        // Subscribed only while enabled and removed again in OnDisable, so the purchase handler is
        // not attached after the screen is turned off.
        EventManager.OnShowBuySuccessOsf += OnShowBuySuccessOsf;
    }
    
    public override void OnDisable()
    {
        EventManager.OnShowBuySuccessOsf -= OnShowBuySuccessOsf;
    }
    
    /// <summary>
    /// Single place that changes state. It resets m_timer and sets the overlay's visibility and
    /// starting alpha to match the new state, so Update's easing always begins from a known value.
    /// </summary>
    private void SetState(State state)
    {
        m_state = state;
        m_timer = 0;


        switch (m_state)
        {
            case State.IDLE:
                m_overlay.gameObject.SetActive(false);
                m_overlay.alpha = 0f;
                break;

            case State.TRANSITION_IN:
                m_overlay.gameObject.SetActive(true);
                m_overlay.alpha = 1f;
                break;

            case State.TRANSITION_OUT:
                // Alpha is set to clear before activation, so the fade-out starts from
                // transparent.
                m_overlay.alpha = 0f;
                m_overlay.gameObject.SetActive(true);
                break;

        }
    }
    public override void OnClick(GameObject button)
    {
        // Clicks are ignored during the fade-out, so another action cannot override the pending
        // battle start.
        if (m_state != State.TRANSITION_OUT)
        {
            base.OnClick(button);

            if (button.name == "ButtonBack")
            {
                m_menuManager.SetScreen("ScreenWujiangjiemian", String.Empty, true);
            }           
            else if(button.name == "TopBarCrystalsButton")
            {
                MenuManager.instance.SetScreen("ScreenWujiangjiemian", null, false);
            }
            else if (button.name == "TopBarGoldButton")
            {
                MenuManager.instance.SetScreen("ScreenWujiangjiemian", null, false);
            }
            else if (button.name == "ButtonHome")
            {
                MenuManager.instance.SetScreen("ScreenFengmian", String.Empty, true);
            }
            else if (button.name == "ButtonArmory")
            {
                MenuManager.instance.SetScreen("ScreenWujiangjiemian", String.Empty, false);
            }
            else if (button.name == "ButtonMoreGames")
            {
                EventManager.RaiseOnUIMenuMainMenuButtonMoreGames();
            }
            else if (button.name == "ZuoJianTou")
            {
                if (m_SelectTab > 0)
                {
                    m_SelectTab--;
                    RefreshTab();
                    // Maps a tab to its first battle: tab 0 gives 1, tab 1 gives the special 101,
                    // and tab n of 2 or more gives 5n-4, e.g. tab 2 gives 6 and tab 3 gives 11.
                    XuanZeGuanKa = m_SelectTab == 0 ? 1 : m_SelectTab == 1 ? 101 : m_SelectTab * 5 - 4;
                    
                }
            }
            else if (button.name == "YouJianTou")
            {
                // Bounds keep m_SelectTab inside m_Tab; RefreshTab also hides the arrow at each
                // end.
                if (m_SelectTab < m_Tab.Count - 1)
                {
                    m_SelectTab++;
                    RefreshTab();
                    XuanZeGuanKa = m_SelectTab == 0 ? 1 : m_SelectTab == 1 ? 101 : m_SelectTab * 5 - 4;
                }
            }
            else if (button.name == "YinCangAnNiu")
            {
                m_JiangBeiIcon.SetActive(false);
                // Enters when the chapter is already unlocked or the count covers the chapter's
                // cost. The cost is subtracted whenever this branch runs, including when the
                // chapter was already unlocked.
                if (PlayerData.m_ZhangJieSuoDic[(m_SelectTab + 1).ToString()] || PlayerData.m_JiangBeiShu >= GlobalMethod.Instance.m_ZhangJieSuoXiaoHaoDic[(m_SelectTab + 1).ToString()])
                {
                    // The old and new counts are captured so GunDong receives both, with a 0.5
                    // duration and the top-bar label to update.
                    long tempinitGold = PlayerData.m_JiangBeiShu;
                    PlayerData.m_JiangBeiShu -= GlobalMethod.Instance.m_ZhangJieSuoXiaoHaoDic[(m_SelectTab + 1).ToString()];
                    long tempchangeGold = PlayerData.m_JiangBeiShu;
                    PlayerData.m_ZhangJieSuoDic[(m_SelectTab + 1).ToString()] = true;
                    GlobalMethod.Instance.GunDong(tempinitGold, tempchangeGold, 0.5f, UiCtrl.Instance.m_UIBgCtrl.JiangbeiLabel);
                    RefreshTab();
                    // After unlocking, the selection jumps to the tab's first battle, using the
                    // same mapping as the arrow buttons.
                    XuanZeGuanKa = m_SelectTab == 0 ? 1 : m_SelectTab == 1 ? 101 : m_SelectTab * 5 - 4;
                }
                else
                {
                    m_JiangBeiBuZuTiShi.ShowDialog();
                }
            }
            else if (button.name == "ButtonCancel")
            {
                // Cancel restores the icon that was hidden when the unlock button was pressed.
                m_JiangBeiIcon.SetActive(true);
                m_JiangBeiBuZuTiShi.HideDialog();
            }
            else if (button.name == "ButtonQueRen")
            {
                m_BuNengJinRuTiShi.HideDialog();
            }
            else if (button.name == "ButtonBuy")
            {
                m_menuManager.SetScreen("ScreenShangdian",null,false);
            }
            else if (button.name == "BtnReturn")
            {
                m_menuManager.SetScreen("ScreenWujiangjiemian", String.Empty, true);
            }
            else if (button.name == "BtnAddCoin")
            {
                m_menuManager.SetScreen("ScreenShangdian", null, false);
            }
            else if (button.name == "JiXuButton")
            {
                // Starts whatever XuanZeGuanKa holds. The button is only clickable while the
                // setter has left its collider enabled.
                MoveToGame(XuanZeGuanKa);
            }
        }
    }
    /// <summary>
    /// Reparents the highlight frame to the XiaoGuan or TeShuGuan under the current tab whose
    /// m_BattleNum equals the selection, and centres it there. If nothing matches, the frame stays
    /// where it was, and if both kinds match, the TeShuGuan wins because it is checked second.
    /// GetComponentsInChildren skips inactive objects here, so the tab must be active, which
    /// RefreshTab ensures.
    /// </summary>
    public void GuanKaXuanZhong()
    {
        XiaoGuan[] temp = m_Tab[m_SelectTab].GetComponentsInChildren<XiaoGuan>();
        for (int i = 0; i < temp.Length; i++)
        {
            if(temp[i].m_BattleNum == m_XuanZeGuaKa)
            {
                m_GXuanZhongWaiKuang.transform.parent = temp[i].transform;
                m_GXuanZhongWaiKuang.transform.localPosition = Vector3.zero;
            }
        }
 
        TeShuGuan[] temp2 = m_Tab[m_SelectTab].GetComponentsInChildren<TeShuGuan>();
        for (int i = 0; i < temp2.Length; i++)
        {
            if (temp2[i].m_BattleNum == m_XuanZeGuaKa)
            {
                m_GXuanZhongWaiKuang.transform.parent = temp2[i].transform;
                m_GXuanZhongWaiKuang.transform.localPosition = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// True only when the chapter key maps to true in PlayerData.m_ZhangJieSuoDic.
    /// </summary>
    public bool ZhangJieSuoPanDuan(string zhangJie)
    {
        if (!PlayerData.m_ZhangJieSuoDic[zhangJie])
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Activates only the selected tab and calls ChuShiHua on the XiaoGuan components it finds
    /// under each tab. It shows and flashes each arrow only if a neighbouring tab exists on that
    /// side. While the chapter is locked it covers the tab with the lock panel and its cost text,
    /// and it always hides the unlock and entry-denied prompts.
    /// </summary>
    public void RefreshTab()
    {
        UiCtrl.Instance.Destory3Dmoxing(true);
        for (int i = 0; i < m_Tab.Count; i++)
        {
            // Turning the whole tab hierarchy on first reactivates any hidden children before the
            // tab itself is set to match the selection.
            m_Tab[i].SetActiveRecursively(true);
            if (i == m_SelectTab)
            {
                m_Tab[i].SetActive(true);
            }
            else
            {
                m_Tab[i].SetActive(false);
            }
            XiaoGuan[] temp = m_Tab[i].GetComponentsInChildren<XiaoGuan>();
            for (int j = 0; j < temp.Length; j++)
            {
                temp[j].ChuShiHua();
            }            
        }
        if (m_SelectTab == 0)
        {
            m_ZuoJianTou.SetActive(false);
            ShanshuoCtrl.Instance.StopShanshuo(m_ZuoJianTou.transform.FindChild("Spriteguang").GetComponent<UISprite>());
        }
        else
        {
            m_ZuoJianTou.SetActive(true);
            ShanshuoCtrl.Instance.StartShanshuo(m_ZuoJianTou.transform.FindChild("Spriteguang").GetComponent<UISprite>());
        }
        if (m_SelectTab == m_Tab.Count - 1)
        {
            m_YouJianTou.SetActive(false);
            ShanshuoCtrl.Instance.StopShanshuo(m_YouJianTou.transform.FindChild("Spriteguang").GetComponent<UISprite>());
        }
        else
        {
            m_YouJianTou.SetActive(true);
            ShanshuoCtrl.Instance.StartShanshuo(m_YouJianTou.transform.FindChild("Spriteguang").GetComponent<UISprite>());
        }


        if (ZhangJieSuoPanDuan((m_SelectTab + 1).ToString()))
        {
            m_JiangBeiDangBan.SetActive(false);
        }
        else
        {
            m_JiangBeiDangBan.SetActiveRecursively(true);
            string tempStr = GlobalMethod.Instance.m_ZhangJieSuoXiaoHaoDic[(m_SelectTab + 1).ToString()].ToString();
            // NGUI colour markup shows the cost in red, e.g. a cost of 30 appears as a red 30
            // inside the unlock text.
            m_TiShiLabel.GetComponent<UILabel>().text = "解锁需要[ff0000]" + tempStr + "[-]个奖杯";
        }
        m_JiangBeiBuZuTiShi.gameObject.SetActive(false);
        m_BuNengJinRuDangBan.SetActive(false);

    }
    ///-----------------------------虚拟货币--------------------------
    private void OnShowBuySuccessOsf()
    {
        Purchase.Instance.CreatBuySuccessOsf(transform);
    }

  #region 小关卡，特殊关卡触摸事件
    /// <summary>
    /// OnPress and OnRelease keep m_buttonTouched in step, so IsButtonPressed reports whether a
    /// touch is being held.
    /// </summary>
    private void OnPress(GameObject button)
    {
        m_buttonTouched = true;
    }

    private void OnRelease(GameObject button)
    {
        m_buttonTouched = false;
    }
    
    public bool IsButtonPressed()
    {
        return m_buttonTouched;
    }
    
    /// <summary>
    /// Battles 101 and 102 must pass their gate checks first; a refusal shows the entry-denied
    /// prompt and stops here. Otherwise the gold counters are cleared, the overlay is shown clear,
    /// and TRANSITION_OUT starts after TRANSITION_OUT_DURATION, so the whole exit takes about one
    /// second.
    /// </summary>
    public void MoveToGame(int battleIndex)
    {
        m_battleToStart = battleIndex;
        Debug.Log("m_battleToStart:      " + m_battleToStart);

        if (m_battleToStart == 101)
        {

            if(!TeShuGuan1DaoJiShi.Instance.EntryGate())
            {
                m_BuNengJinRuDangBan.SetActive(true);
                m_BuNengJinRuTiShi.ShowDialog();
                return;
            }

        }
        else if (m_battleToStart == 102)
        {
           
            if(!TeShuGuan2DaoJiShi.Instance.EntryGate())
            {
                m_BuNengJinRuDangBan.SetActive(true);
                m_BuNengJinRuTiShi.ShowDialog();
                return;
            }
        }
        m_overlay.alpha = 0;
        m_overlay.gameObject.SetActive(true);
        PlayerData.m_TongJiGold = 0;
        PlayerData.m_LianShaGold = 0;
        // Invoke finds the method by its name string, so renaming SetTRANSITION_OUT would stop
        // this call from reaching it.
        Invoke("SetTRANSITION_OUT", TRANSITION_OUT_DURATION);
    }

    private void SetTRANSITION_OUT()
    {
        SetState(State.TRANSITION_OUT);
    }

    /// <summary>
    /// True during either fade and false only in IDLE.
    /// </summary>
    public bool IsTransition()
    {
        if (m_state == State.IDLE)
            return false;
        else
            return true;
    }
    public void Dispose()
    {
    }
    #endregion

    /// <summary>
    /// TRANSITION_IN is the default value, but Show sets the state explicitly anyway.
    /// </summary>
    private enum State
    {
        TRANSITION_IN,
        IDLE,
        TRANSITION_OUT
    }
}
