/*
 * Plays a one-shot effect by rewinding its scale and alpha tweens before showing it; Reset stops
 * both tweens and hides it.
 */
using UnityEngine;

public class DuangTeXiao : MonoBehaviour
{
	public TweenScale m_TS_Duang;
	public TweenAlpha m_TA_Duang;

	public void Reset()
	{
		m_TS_Duang.enabled = false;
		m_TA_Duang.enabled = false;
		gameObject.SetActive(false);
	}

	public void Play()
	{
		m_TS_Duang.Reset();
		m_TA_Duang.Reset();
		gameObject.SetActive(true);
		m_TS_Duang.enabled = true;
		m_TA_Duang.enabled = true;
	}
}
