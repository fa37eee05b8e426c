/*
 * Entity that deactivates itself about one second after each SetActive, which restarts the timer.
 */
using UnityEngine;

public class YuanBao : GameEntity 
{
    private float m_Timer = 1f;

    public override void SetActive()
    {
        base.SetActive();
        m_Timer = 1f;
    }
    void Update()
    {
        if (m_Timer > 0f)
        {
            m_Timer -= Time.deltaTime;
        }
        else
        {
            SetInactive();
        }
    }
}
