/*
 * A level button on the map. ChuShiHua shows the trophies earned out of the total, places a 3D
 * preview of the level's new enemy, and hides the button if the level is not yet unlocked. OnClick
 * needs two clicks: the first selects this level on the map screen, and a second click while it is
 * selected enters the game.
 */
using UnityEngine;
using Assets.Scripts.AddScripts;

public class XiaoGuan : MonoBehaviour
{
    public int m_BattleNum;//关卡的名字
    public UILabel m_JiangBeiShu;//奖杯数
    private ScreenMap m_screen;

    void Start()
    {
        // This lookup happens once in Start, and OnClick depends on it.
        m_screen = FindObjectOfType(typeof(ScreenMap)) as ScreenMap;
    }

    public void ChuShiHua()
    {
        GuanKaShuoMing temp = GlobalMethod.Instance.GetJiangBei(m_BattleNum);
        int totalJiangBei = temp.m_BiShaJiangLi + temp.m_ComboJiangLi + temp.m_CompeleteJiangLi + temp.m_WuShangJiangLi;

        // Each of the four trophies is a flag keyed "<level>_Combo", "_WuShang", "_Compelete" or
        // "_BiSha". For example, with each reward worth 1 and only Combo and Compelete earned, the
        // label reads "2/4".
        int huoDeJiangBei = (PlayerData.m_JiangBeiHuoDeDic[m_BattleNum.ToString() + "_Combo"] ? temp.m_ComboJiangLi : 0) +
                (PlayerData.m_JiangBeiHuoDeDic[m_BattleNum.ToString() + "_WuShang"] ? temp.m_WuShangJiangLi : 0) +
                (PlayerData.m_JiangBeiHuoDeDic[m_BattleNum.ToString() + "_Compelete"] ? temp.m_CompeleteJiangLi : 0) +
                (PlayerData.m_JiangBeiHuoDeDic[m_BattleNum.ToString() + "_BiSha"] ? temp.m_BiShaJiangLi : 0);
        string s = huoDeJiangBei.ToString() + "/" + totalJiangBei.ToString();
        m_JiangBeiShu.text = s;

        GuanKaShuoMing jiangbei = GlobalMethod.Instance.GetJiangBei(m_BattleNum);
        // The enemy name selects per-enemy position and scale entries. When an entry is missing,
        // the position falls back to (0,-15,-200) and the scale to zero.
        UiCtrl.Instance.Set3Dmoxing(true, this.transform,
            jiangbei.m_NewEnemy, UiCtrl.Instance._mapEnemyPosition.ContainsKey(jiangbei.m_NewEnemy) ?
            UiCtrl.Instance._mapEnemyPosition[jiangbei.m_NewEnemy] : new Vector3(0, -15, -200), UiCtrl.Instance._mapEnemyScale.ContainsKey(jiangbei.m_NewEnemy) ?
            UiCtrl.Instance._mapEnemyScale[jiangbei.m_NewEnemy] : new Vector3(0, 0, 0),
            new Vector3(25, 25, 25));

        // Levels up to and including m_currentBattle are shown; later levels are hidden.
        if (m_BattleNum <= PlayerData.m_currentBattle)//关卡解锁判断
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        if (m_screen.XuanZeGuanKa == m_BattleNum)
        {
            m_screen.MoveToGame(m_BattleNum);
        }
        else
        {
            m_screen.XuanZeGuanKa = m_BattleNum;
        }
    }
}
