/*
 * Runs the first-run tutorial by reacting to EventManager events according to
 * PlayerData.m_TutorialState. In state 1, the cover screen spawns the intro, a hint appears 4.5 s
 * into battle, and the first movement input hides it. In state 2, a gift is added and the state
 * becomes 3. In state 3, a hint shows on ScreenShiqi when level 2 is selected, and the ChuangGuan
 * button hides it. In state 4, a hint shows 3.5 s into battle, and the lightning button hides it
 * and sets state 5.
 */
using UnityEngine;
using Assets.Scripts.AddScripts;

public class Tutorial_Main : MonoBehaviour {

    private void OnEnable()
    {
        EventManager.OnUIMenuShown += OnUIMenuShown;
        EventManager.OnUIMenuButton += OnUIMenuButton;
		EventManager.OnBattleStarted += OnBattleStarted;
        EventManager.OnInputOneVector += OnInputOneVector;
    }

    /// <summary>
    /// Unsubscribing here keeps the handlers from firing while this object is disabled.
    /// </summary>
    private void OnDisable()
    {
        EventManager.OnUIMenuShown -= OnUIMenuShown;
        EventManager.OnUIMenuButton -= OnUIMenuButton;
		EventManager.OnBattleStarted -= OnBattleStarted;
        EventManager.OnInputOneVector -= OnInputOneVector;
    }

    /// <summary>
    /// CanShowTutorial and Timer together form a one-shot delay armed by OnBattleStarted.
    /// </summary>
    bool CanShowTutorial;
    float Timer = 4.5f;

    void Update()
    {
        if (CanShowTutorial)
        {
            if (Timer > 0)
            {
                // Time.deltaTime is scaled, so the delay does not advance while Time.timeScale is
                // 0.
                Timer -= Time.deltaTime;
            }
            else
            {
                ShowTutorial();
                CanShowTutorial = false;
			}
		}
    }

    void OnUIMenuShown(MenuScreen screen)
    {
        if (screen.name == "ScreenFengmian")
        {
			if (PlayerData.m_TutorialState == 1)
			{
				GameObject kaichang = Instantiate(Resources.Load("Tutorials/KaiChang")) as GameObject;
				kaichang.transform.parent = screen.transform.parent;
				kaichang.transform.localPosition = new Vector3(0, 0, -100);
                kaichang.transform.localScale = new Vector3(1.75f, 1.75f, 1.75f);
            }
			else if (PlayerData.m_TutorialState == 2)
			{
				((ScreenFengmianCtrl)screen).AddXinsoulibao();

				// The state is advanced right after adding the gift, so later visits to the cover
				// screen do not add it again.
				PlayerData.m_TutorialState = 3;
			}
        }

        if (screen.name == "ScreenShiqi")
        {
            if (((ScreenShiqiCtrl)screen).m_screen.XuanZeGuanKa == 2)
            {
                if (PlayerData.m_TutorialState == 3)
                {
                    EventManager.RaiseOnShowTutorial(PlayerData.m_TutorialState);
                }
            }
        }
    }

    void OnUIMenuButton(MenuScreen screen,string button)
    {
		// Button presses are ignored unless GlobalMethod reports a tutorial in progress.
		if (GlobalMethod.Instance.m_JiaoChengZhong == false) { return; }

        if (screen.name == "ScreenShiqi" && button == "AnNiu_ChuangGuan")
		{
            // Hides step 3 without changing m_TutorialState here.
            EventManager.RaiseOnHideTutorial(3);			
		}

        if (screen.name == "ScreenGame")
        {
			if (button == "BigLightningButton")
			{
				EventManager.RaiseOnHideTutorial(4);
				// Pressing the lightning button ends step 4 and moves the tutorial to state 5.
				PlayerData.m_TutorialState = 5;
			}
        }
    }

    void OnInputOneVector(Vector3 pos)
    {
		if (PlayerData.m_TutorialState == 1 && GlobalMethod.Instance.m_JiaoChengZhong)
        {
            EventManager.RaiseOnHideTutorial(PlayerData.m_TutorialState);
        }
    }

    void OnBattleStarted(BattleManager battle)
    {
        if (PlayerData.m_TutorialState == 1)
        {
            CanShowTutorial = true;
            // Each battle start re-arms the delay. For example, in state 1 the hint appears about
            // 4.5 s after the battle begins.
            Timer = 4.5f;
        }
        else if (PlayerData.m_TutorialState == 4)
        {
            CanShowTutorial = true;
            Timer = 3.5f;
        }
    }

    void ShowTutorial()
    {
        // Uses the state at the moment the delay expires, not the state at battle start.
        EventManager.RaiseOnShowTutorial(PlayerData.m_TutorialState);
    }
}
