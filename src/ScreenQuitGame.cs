/*
 * Confirmation dialog for leaving a running battle. Show's param picks the mode and stores it in
 * _messageIcon: 0 for "Wujiangjiemian", 1 for "Chongxinkaishi" and 2 for "Quite". Confirming then
 * returns to ScreenWujiangjiemian, restarts the battle selected on the map, or tears down the
 * battle effects and goes back to ScreenMap. Escape aborts the battle, restores the time scale and
 * loads ScreenFengmian in the menu scene.
 */
using Assets.Scripts.AddScripts;
using UnityEngine;
using System;

public class ScreenQuitGame : MenuScreen
{
	private	BattleManager m_session;
	private	Transform m_normalButtons;
    /// <summary>
    /// Starts at 0, and a null param returns early without changing it, so confirming repeats the
    /// last mode chosen.
    /// </summary>
    int _messageIcon = 0;
    private ScreenMap m_screen;
    
    /// <summary>
    ///  初始化
    /// </summary>
    public override void Awake()
	{
		base.Awake();
        m_screen = UnityEngine.Object.FindObjectOfType(typeof(ScreenMap)) as ScreenMap;
        m_normalButtons = UnityEx.FindChild(transform, "RegularButtons", true);
	}

    public override void Show(string param = null)
    {
        base.Show(param);

        // The current BattleManager is looked up on each show; Update and the "Quite" branch call
        // AbortBattle on it.
        m_session = FindObjectOfType(typeof(BattleManager)) as BattleManager;
        m_normalButtons.gameObject.SetActive(true);

        if (param == null)
        {
            return;
        }
        else if (param == "Wujiangjiemian")
        {
            _messageIcon = 0;
            UILabel l = transform.FindChild("Label1").GetComponent<UILabel>();
            l.text = "是否中途退出，当前进度将会丢失。";
        }
        else if (param == "Chongxinkaishi")
        {
            _messageIcon = 1;
            UILabel l = transform.FindChild("Label1").GetComponent<UILabel>();
            l.text = "是否重新开始，当前进度将会丢失。";
        }
        else if (param == "Quite")
        {
            _messageIcon = 2;
            UILabel l = transform.FindChild("Label1").GetComponent<UILabel>();
            // "Quite" shows the same text as "Chongxinkaishi", but confirming it returns to the
            // map instead of restarting.
            l.text = "是否重新开始，当前进度将会丢失。";
        }
    }

    private void Update()
    { 
		base.Update();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            m_session.AbortBattle();
            GameManager.instance.EnterMenuScene("ScreenFengmian", String.Empty);
            Time.timeScale = 1.0f;
		}
	}
		
	public override void OnClick(GameObject button)
	{
		base.OnClick(button);

        if (button.name == "ButtonQuit")
        {
            if (_messageIcon == 0)
            {
                OnWujiangjiemian();
            }
            else if (_messageIcon == 1)
            {
                OnChongxinkaishi();
            }
            else if (_messageIcon == 2)
            {
                // Teardown order: destroy the ScreenGame effect object, end DaJinBi, reset and
                // disable the camera parent's TweenPosition, abort the battle and restore the time
                // scale (which the pause screen set to zero), then show the map.
                if (ScreenGame.m_ShanDian)
                {
                    Destroy(ScreenGame.m_ShanDian);
                }
                DaJinBi.Instance.GameOver();

                TweenPosition tween = GameObject.Find("Main Camera").transform.parent.GetComponent<TweenPosition>();
                tween.Reset();
                tween.enabled = false;

                m_session.AbortBattle();
                Time.timeScale = 1.0f;
                m_menuManager.SetScreen("ScreenMap", null, false);
            }
        }
        else if (button.name == "ButtonResume")
        {
            m_menuManager.Back(null, false);
        }
        else if (button.name == "ButtonMoreGames")
        {
            EventManager.RaiseOnUIMenuMainMenuButtonMoreGames();
        }
    }

    private void OnChongxinkaishi()
    {
        UiCtrl.Instance.QuitGameToNewUI(m_menuManager, "ScreenShiqi", false);
        PlayerData.m_TongJiGold = 0;
        // Restarts the battle selected on ScreenMap after switching the UI to ScreenShiqi and
        // clearing the gold counter.
        GameManager.instance.EnterGameScene(m_screen.XuanZeGuanKa);
    }

    private void OnWujiangjiemian()
    {
        // Ends DaJinBi and clears the gold counter before handing the UI back to
        // ScreenWujiangjiemian.
        DaJinBi.Instance.GameOver();
        PlayerData.m_TongJiGold = 0;
        UiCtrl.Instance.QuitGameToNewUI(m_menuManager, "ScreenWujiangjiemian");
    }
}
