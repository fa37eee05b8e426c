/*
 * Fills a 9x9 grid with pooled objects of randomly chosen tiers and, while a round runs, replaces
 * them every five seconds. GameStart turns the loop on and fills the grid at once, Update counts
 * the timer down, and GameOver stops the loop and deactivates everything. m_JinBiList keeps every
 * spawned object so ClearJinBi can deactivate them before the next fill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DaJinBi : MonoBehaviour
{
	public JinBiEntity[,] m_JinBiGroup;
	public List<JinBiEntity> m_JinBiList;

	private Dictionary<int, String> m_Lv1ChanceDic;
	private int[] m_Lv1Chance;
	private Dictionary<int, String> m_Lv2ChanceDic;
	private int[] m_Lv2Chance;


	public bool m_GameStart;
	private float m_Timer;
	public static DaJinBi Instance;
	
	public DaJinBi ()
	{
		m_JinBiGroup = new JinBiEntity[9, 9];
		m_JinBiList = new List<JinBiEntity> ();
		m_Lv1ChanceDic = new Dictionary<int, String> () {
			{ 40, "Enemies/JinBi_LV1" },
			{ 70, "Enemies/JinBi_LV2" },
			{ 100, "Enemies/JinBi_LV3" }
		};
		m_Lv1Chance = new int[] { 40, 70, 100 };

		m_Lv2ChanceDic = new Dictionary<int, String> () {
			{ 40, "Enemies/JinBi_LV3" },
			{ 70, "Enemies/JinBi_LV4" },
			{ 100, "Enemies/JinBi_LV5" }
		};
		m_Lv2Chance = new int[] { 40, 70, 100 };
		m_Timer = 5;
	}

	void Awake ()
	{
		Instance = this;
	}

	void OnDisable () 
	{
	}

    private void Update()
    {
		if (!m_GameStart)
			return;
    	if (m_Timer > 0)
    	{
    		m_Timer -= Time.deltaTime;
    	}
    	else
    	{
		    RefreshJinBi ();
			// The timer is added to rather than reset, so any overshoot carries over: a timer at
			// -0.02 becomes 4.98.
			m_Timer+=5;
    	}
    }

	public void RefreshJinBi ()
	{
		ClearJinBi ();
		ShengChengJinBi ();
	}

	public void ClearJinBi ()
	{
		for (int i = 0; i < m_JinBiList.Count; ++i)
		{
			m_JinBiList[i].SetInactive ();
		}
		m_JinBiList.Clear ();
	}

	public void GameOver ()
	{
		m_GameStart = false;
		ClearJinBi ();
	}

	public void GameStart ()
	{
		Instance.m_GameStart = true;
		m_Timer = 5;
		RefreshJinBi ();
	}

    public void ShengChengJinBi ()
    {
    	for (int i = 0; i < m_JinBiGroup.GetLength(0); ++i)
		{
			for (int j = 0; j < m_JinBiGroup.GetLongLength(1); ++j)
			{
				// Range excludes 100, so rolls of 0-39, 40-69 and 70-99 become keys 40, 70 and
				// 100, giving chances of 40, 30 and 30 percent.
				int value = UnityEngine.Random.Range (0, 100);
				for (int n = 0; n < m_Lv2Chance.Length; ++n)
				{
		            if (value < m_Lv2Chance[n])
		            {
				         value = m_Lv2Chance[n];
				         break;
				    }
				}
	            // Level 101 takes paths from the first dictionary and any other value from the
	            // second; both are keyed by the same 40/70/100 thresholds.
	            if (ScreenMap.Instance.XuanZeGuanKa == 101)
	            {
	            	m_JinBiGroup [i,j] = (JinBiEntity) ResourcePool.GetResource (m_Lv1ChanceDic[value], null);
				}
				else
				{
					m_JinBiGroup [i,j] = (JinBiEntity) ResourcePool.GetResource (m_Lv2ChanceDic[value], null);
		        }
	            m_JinBiGroup[i,j].transform.parent = GlobalMethod.Instance.m_enemies_organizer;
                // Columns step 2 units from x=-8 to 8 and rows step 5 units from z=20 to 60, so
                // cell (2,3) lands at (-2, 0, 30).
                m_JinBiGroup[i,j].transform.localPosition = new Vector3(-8 + j*2, 0f, 20 + i*5);
                m_JinBiList.Add(m_JinBiGroup[i, j]);
			}
		}
    }
}
