/*
 * Fires a tutorial trigger when the menu button named BigLightningButton is pressed. OnEnable
 * subscribes the handler and OnDisable removes it. A press counts only while the base state is
 * ACTIVE. It then either raises the event and goes straight to DONE, or, when m_delay is positive,
 * zeroes the timer and enters DELAY.
 */
using UnityEngine;

public class TutorialFangDaZhao : TutorialTriggerBase
{
    public override void Awake()
    {
        base.Awake();
    }
    
    public override void OnEnable()
    {
        base.OnEnable();
    
        EventManager.OnUIMenuButton += new EventManager.UIMenuButtonEventHandler(OnUIMenuButton);
    }
    
    public override void OnDisable()
    {
        base.OnDisable();
    
        EventManager.OnUIMenuButton -= new EventManager.UIMenuButtonEventHandler(OnUIMenuButton);
    }
    
    private void OnUIMenuButton(MenuScreen screen, string buttonName)
    {
        if (buttonName == "BigLightningButton")
        {
            if (m_state == State.ACTIVE)
            {
                if (m_delay > 0.0f)
                {
                    m_timer = 0.0f;
                    m_state = State.DELAY;
                }
                else
                {
                    RaiseEvent();
                    m_state = State.DONE;
                }
            }
        }
    }
}
