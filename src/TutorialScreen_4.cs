/*
 * Tutorial step that freezes game time, hides the arrow and makes the lightning button clickable.
 * Hide restores normal speed.
 */
using UnityEngine;

public class TutorialScreen_4 : TutorialScreen_Main {

    public GameObject m_JianTou;
    public GameObject m_ShanDianButton;

    public override void Show()
    {
        base.Show();
        Time.timeScale = 0;
        m_JianTou.SetActive(false);
        m_ShanDianButton.GetComponent<BoxCollider>().enabled = true;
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
