/*
 * Tutorial step that freezes game time while shown and restores normal speed on Hide. The arrow
 * starts hidden, and SetActiveTrue shows it.
 */
using UnityEngine;

public class TutorialScreen_1 : TutorialScreen_Main {

    public GameObject m_JianTou;

    public override void Show()
    {
        base.Show();
        Time.timeScale = 0;
        m_JianTou.SetActive(false);
    }

    void SetActiveTrue()
    {
        m_JianTou.SetActive(true);
    }

    public override void Hide()
    {
        Time.timeScale = 1;
        base.Hide();
    }
}
