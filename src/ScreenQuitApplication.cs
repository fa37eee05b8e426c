/*
 * Quit-application dialog. On show it displays the PlayHaven button group, hides the regular group
 * and goes IDLE. Quitting, by button or by Escape, enters QUITTING, which disables every button
 * collider so nothing else can be pressed. After QUIT_DURATION, Update moves to INACTIVE, and
 * entering that state calls Application.Quit.
 */
using Assets.Scripts.AddScripts;
using UnityEngine;

public class ScreenQuitApplication : MenuScreen
{
	/// <summary>
	/// Short 0.1 second gap between disabling the buttons and quitting.
	/// </summary>
	private const float QUIT_DURATION = 0.1f;
	
	private	Transform m_playHavenButtons;
	private	Transform m_normalButtons;
	
	private UIImageButton m_quitButtonNormal;
	private UIImageButton m_resumeButtonNormal;

	private UIImageButton m_quitButtonPH;
	private UIImageButton m_resumeButtonPH;
	private UIImageButton m_moreGamesButtonPH;
	
	private float m_timer;

	private State m_state;
	
	public override void Show (string param = null) 
	{
		base.Show(param);

		m_playHavenButtons.gameObject.SetActive(true);
		m_normalButtons.gameObject.SetActive(false);

		SetState(State.IDLE);
	}
	
	public override void Awake()
	{
		base.Awake();

		m_playHavenButtons = UnityEx.FindChild(transform, "PlayhavenButtons", true);
		m_normalButtons = UnityEx.FindChild(transform, "RegularButtons", true);
		
		// All five buttons are cached here because SetState toggles every collider on each state
		// change, whichever group is visible.
		m_quitButtonNormal = UnityEx.FindChild(m_normalButtons, "ButtonQuit", true).GetComponent<UIImageButton>();
		m_resumeButtonNormal = UnityEx.FindChild(m_normalButtons, "ButtonResume", true).GetComponent<UIImageButton>();
	
		m_quitButtonPH = UnityEx.FindChild(m_playHavenButtons, "ButtonQuit", true).GetComponent<UIImageButton>();
		m_resumeButtonPH = UnityEx.FindChild(m_playHavenButtons, "ButtonResume", true).GetComponent<UIImageButton>();
		m_moreGamesButtonPH = UnityEx.FindChild(m_playHavenButtons, "ButtonMoreGames", true).GetComponent<UIImageButton>();
	}
	
	private void SetState(State state)
	{
		m_state = state;
		// Resetting the timer makes the QUITTING delay count from the moment that state is
		// entered.
		m_timer = 0;
		
		switch (m_state)
		{
		case State.IDLE:
			m_quitButtonNormal.collider.enabled = true;
			m_resumeButtonNormal.collider.enabled = true;
			m_quitButtonPH.collider.enabled = true;
			m_resumeButtonPH.collider.enabled = true;
			m_moreGamesButtonPH.collider.enabled = true;
			break;
		case State.QUITTING:
			m_quitButtonNormal.collider.enabled = false;
			m_resumeButtonNormal.collider.enabled = false;
			m_quitButtonPH.collider.enabled = false;
			m_resumeButtonPH.collider.enabled = false;
			m_moreGamesButtonPH.collider.enabled = false;
			break;
		case State.INACTIVE:
			Application.Quit();
			break;
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		m_timer += Time.deltaTime;
		
		switch (m_state)
		{
		case State.IDLE:
			// quit if pressing back button on Android
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				SetState(State.QUITTING);
			}
			break;
		case State.QUITTING:
			// Example: at 60 frames per second, about six frames pass before the quit.
			if (m_timer >= QUIT_DURATION)
			{
				SetState(State.INACTIVE);
			}
			break;
		}
	}
		
	public override void OnClick(GameObject button)
	{
		base.OnClick(button);

		if (button.name == "ButtonQuit")
		{
			SetState(State.QUITTING);
		}
		else if (button.name == "ButtonResume")
		{
            // Resume returns to the previous screen without changing state.
            m_menuManager.Back(null, false);
		}
		else if (button.name == "ButtonMoreGames")
		{
			EventManager.RaiseOnUIMenuMainMenuButtonMoreGames();
		}
	}

	private enum State
	{
		IDLE,
		QUITTING,
		INACTIVE
	}
}
