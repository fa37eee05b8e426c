/*
 * Restarts the label's position tween on every enable, so each reuse replays it.
 */
using UnityEngine;

public class JiZhongTeXiao : GameEntity
{
    public TweenPosition m_TP_Label;
    public UILabel m_Label;

    void OnEnable ()
    {
        m_TP_Label.Reset();
        m_TP_Label.enabled = true;
	}
}
