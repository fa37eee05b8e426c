/*
 * Flying coin icon spawned by GlobalMethod.ShengChengJinBi that replays its scale, position and
 * alpha tweens on every activation. When it goes inactive, directly or through the
 * OnHideJinBiSprite event, it first raises OnUpdateLabel with its coin count.
 */
using UnityEngine;

public class JinBiSprite : GameEntity
{
    public TweenScale m_TS_JinBi;
    public TweenPosition m_TP_JinBi;
    public TweenAlpha m_TA_JinBi;
    public int m_JinBiShu;
	
	private void OnEnable ()
    {
        EventManager.OnHideJinBiSprite += new EventManager.HideJinBiSpriteEventHandler(this.SetInactive);
    }
	
   private void OnDisable()
   {
        EventManager.OnHideJinBiSprite -= new EventManager.HideJinBiSpriteEventHandler(this.SetInactive);
    }
	
    public override void SetActive ()
    {
        base.SetActive ();
        m_TS_JinBi.Reset();
        m_TS_JinBi.enabled = true;

        m_TP_JinBi.Reset();
        m_TP_JinBi.enabled = true;

        m_TA_JinBi.Reset();
        m_TA_JinBi.enabled = true;
    }
    public override void SetInactive()
    {
        EventManager.RaiseOnUpdateLabel(m_JinBiShu);
        base.SetInactive();
    }
}
