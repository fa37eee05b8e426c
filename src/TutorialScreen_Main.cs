/*
 * Base tutorial panel. Show activates the panel and replays the hint slide-in tween from its
 * start. Hide deactivates the panel.
 */
using UnityEngine;

public class TutorialScreen_Main : MonoBehaviour {

    public TweenPosition m_TP_ShowTiShi;


    public virtual void Show()
    {
        gameObject.SetActive(true);
        m_TP_ShowTiShi.Reset();
        m_TP_ShowTiShi.enabled = true;
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

	public float m_TutorialStateNum;
}
