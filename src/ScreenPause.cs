/*
 * Pause menu. Showing it freezes time and, while PlayerData.m_TutorialState is below 2, hides
 * m_ButtonWuJiang and m_ButtonRestart and centres the resume button. With param "pause" it also
 * flags ScreenGameCtrl as paused and raises the paused event. Resume restores the time scale, goes
 * back and raises the unpaused event, and quit opens ScreenQuitGame with a mode chosen from the
 * map's selected battle.
 */
using Assets.Scripts.AddScripts;
using UnityEngine;

public class ScreenPause : MenuScreen
{
    public override void Show(string param = null)
    {
        base.Show(param);

        Time.timeScale = 0f;

        if (PlayerData.m_TutorialState < 2)
        {
            m_ButtonWuJiang.SetActive(false);
            m_ButtonRestart.SetActive(false);
            m_ButtonJiXu.transform.localPosition = new Vector3(0, -115, 0);
        }
        else
        {
            m_ButtonWuJiang.SetActive(true);
            m_ButtonRestart.SetActive(true);
            m_ButtonJiXu.transform.localPosition = new Vector3(200, -115, 0);
        }

        if(param == "pause")
        {
            ScreenGameCtrl.Instance.IsPause = true;
            EventManager.RaiseOnGamePaused(true);
        }
    }

    public void Update()
    {
        // Checked every frame, so any music that starts while paused is paused again.
        if (GameManager.instance.m_music.IsPlaying())
        {
            GameManager.instance.m_music.Pause();
        }

        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_menuManager.SetScreen("ScreenQuitGame",null,false);
        }
    }

    public override void OnClick(GameObject button)
    {
        base.OnClick(button);

        // pressing resume button?
        if (button.name == "ButtonResume")
            ReturnToGame();
        else if (button.name == "ButtonOptions")
        {
            m_menuManager.SetScreen("ScreenQuitGame", "Wujiangjiemian", false);
        }
        // pressing exit button?
        else if (button.name == "ButtonQuit")
        {
            // Special battles, numbered above 100, confirm with "Quite", which returns to the map;
            // all others use "Chongxinkaishi", which restarts the battle.
            if (m_screen.XuanZeGuanKa > 100)
            {
                m_menuManager.SetScreen("ScreenQuitGame", "Quite", false);
            }
            else
            {
                m_menuManager.SetScreen("ScreenQuitGame", "Chongxinkaishi", false);
            }
        }
        else if(button.name == "BtnLingqu")
        {            
            ConnectEclipseCtrl.Instance.BuyThings(11, 1, 3, false);
        }
    }

    private void ReturnToGame()
    {
        Time.timeScale = 1.0f;
        m_menuManager.Back("pause", false);
        EventManager.RaiseOnGamePaused(false);
    }
    public GameObject m_ButtonWuJiang;
    public GameObject m_ButtonJiXu;
    public GameObject m_ButtonRestart;

    private ScreenMap m_screen;
    public override void Start()
    {
        base.Start();
        // Looked up once at start; an active ScreenMap must exist by then for the quit choice to
        // read its selection.
        m_screen = FindObjectOfType(typeof(ScreenMap)) as ScreenMap;
    }
}
