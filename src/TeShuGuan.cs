/*
 * Level-select entry. The first click selects this battle on the ScreenMap found at Start, and a
 * click on the already selected entry enters it.
 */
using UnityEngine;

public class TeShuGuan : MonoBehaviour {
	public int m_BattleNum;
	private ScreenMap m_screen;
	void Start()
	{
		m_screen=GameObject.FindObjectOfType(typeof(ScreenMap))as ScreenMap;
	}

	public void ChuShiHua(){
	}

	public void OnClick()
	{
        if (m_screen.XuanZeGuanKa != m_BattleNum)
        {
            m_screen.XuanZeGuanKa = m_BattleNum;
        }
        else
        {
            m_screen.MoveToGame(m_BattleNum);
        }
	}
}
