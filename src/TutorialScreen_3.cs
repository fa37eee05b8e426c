/*
 * Timed hint sequence chained by Invoke. State1 resets the four icons. After 1.5 s, State2 slides
 * in the hint. After 2 s, State3 lights the icons. After 2 s more, State4 swaps the panels and
 * makes the ChuangGuan button clickable.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialScreen_3 : TutorialScreen_Main {

    public GameObject m_JianTou;
    public GameObject m_ChuangGuan;
    public GameObject m_State1;
    public GameObject m_State2;

    public List<GameObject> m_XuanZhongIconList = new List<GameObject>();
    public List<UISprite> m_ShouZhiList = new List<UISprite>();
    public List<UISprite> m_XuanZhongQuanList = new List<UISprite>();


    void State1()
    {
        // All three lists must hold at least four entries, or indexing throws.
        for (int i = 0; i < 4; i++)
        {
            m_XuanZhongIconList[i].SetActive(false);
            m_ShouZhiList[i].enabled = true;
            m_XuanZhongQuanList[i].spriteName = "UI_sanguo_jiachengan01";
        }
        m_State1.SetActive(true);
        m_State2.SetActive(false);
        // Invoke runs on scaled time, so this sequence only advances while Time.timeScale is above
        // zero.
        Invoke("State2", 1.5f);
    }

    void State2()
    {
        m_TP_ShowTiShi.enabled = true;
        Invoke("State3", 2);
    }
    void State3()
    {
        for (int i = 0; i < 4; i++)
        {
            m_XuanZhongIconList[i].SetActive(true);
            m_ShouZhiList[i].enabled = false;
            m_XuanZhongQuanList[i].spriteName = "UI_sanguo_jiachengliang01";
        }
        Invoke("State4",2);
    }
    void State4()
    {
        m_State1.SetActive(false);
        m_State2.SetActive(true);
        // The button's collider is enabled only here, so it cannot be pressed before the sequence
        // finishes.
        m_ChuangGuan.GetComponent<BoxCollider>().enabled = true;
    }

 
    public override void Show()
    {
        gameObject.SetActive(true);
        // This Show replaces the base one: it rewinds the hint tween without enabling it, so the
        // hint only slides in at State2.
        m_TP_ShowTiShi.Reset();
        State1();
    }

    public override void Hide()
    {
        CancelInvoke();
        base.Hide();
    }
}
