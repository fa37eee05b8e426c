/*
 * Popup dialog. Show activates the dialog and replays the scale-in tween. Hide replays the
 * scale-out tween. HideGameObject deactivates m_GenJieDian.
 */
using UnityEngine;

public class TanChuKuang : MonoBehaviour {
	public TweenScale m_TS_Show;
	public TweenScale m_TS_Hide;
	public GameObject m_GenJieDian;

	public void ShowDialog()
	{
		gameObject.SetActive(true);
		// Reset rewinds the tween so it plays from the start each time.
		m_TS_Show.Reset();
		m_TS_Show.enabled=true;
	}
	public void HideDialog()
	{
		m_TS_Hide.Reset();
		m_TS_Hide.enabled=true;
	}
	public void HideGameObject()
	{
		m_GenJieDian.SetActive(false);
	}
}
