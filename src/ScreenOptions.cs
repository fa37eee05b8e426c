/*
 * Options screen that toggles the sound and music flags in PlayerData and draws each one as a
 * sliding knob with a coloured sprite. Show records whether the screen was opened from a paused
 * game, marked by Constants.gamePauseState. That flag is passed to the music and sound toggles and
 * forwarded to the credits and about screens, so they can return here still paused. Background art
 * is shown on enable and destroyed on disable, except during the first enable and disable, which
 * _isFirst tracks.
 */
using UnityEngine;

public class ScreenOptions : MenuScreen 
{
	private bool m_pauseState;

	private Transform m_soundButtonTran;
	private Transform m_musicButtonTran;

    private UIImageButton m_facebookLogout;
    private UIImageButton m_twitterLogout;
    private UIImageButton m_googleLogout;
	private UIImageButton m_restoreButton;

    /// <summary>
    /// Stays true until the first OnDisable, so the first enable and disable skip the background
    /// calls.
    /// </summary>
    private bool _isFirst = true;

    public override void Awake()
    {
        base.Awake();

        m_soundButtonTran = UnityEx.FindChild(transform, "SpriteSound", false);
		m_musicButtonTran = UnityEx.FindChild(transform, "SpriteMusic", false);	
    }

    public override void Start()
    {
        base.Start();
        SetDynamicLabels();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        if (!_isFirst)
        {
            Assets.Scripts.AddScripts.UiCtrl.Instance.ShowAllBg(false, transform);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (!_isFirst)
        {
            Assets.Scripts.AddScripts.UiCtrl.Instance.DestoryAllBg();
        }
        else
        {
            _isFirst = false;
        }
    }

	public override void Show (string param = null) 
	{
		base.Show(param);
		
		if (param == Constants.gamePauseState)
		{
			m_pauseState = true;
		}
		else 
		{
			// Any other param, including null, means an ordinary menu visit.
			m_pauseState = false;
		}

		SetDynamicLabels();
	}
	
	public override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_menuManager.Back(null, false); 
        } 
    }
    
    /// <summary>
    /// Each switch puts its knob at x -22 with the _lu sprite when on, and at x 22 with the _hong
    /// sprite when off.
    /// </summary>
    private void SetDynamicLabels()
    {
        // menu option sound
        if(PlayerData.sound)
        {
			m_soundButtonTran.localPosition = new Vector3(-22, 0, 0);
			m_soundButtonTran.GetComponent<UISprite>().spriteName="UI_sanguo_anjiankai01_lu";
        }
        else
        {
			m_soundButtonTran.localPosition = new Vector3(22, 0, 0);
			m_soundButtonTran.GetComponent<UISprite>().spriteName="UI_sanguo_anjiankai01_hong";
        }
        
        if(PlayerData.music)
        {
			m_musicButtonTran.localPosition = new Vector3(-22, 0, 0);
			m_musicButtonTran.GetComponent<UISprite>().spriteName="UI_sanguo_anjiankai01_lu";
        }
        else
        {
			m_musicButtonTran.localPosition = new Vector3(22, 0, 0);
			m_musicButtonTran.GetComponent<UISprite>().spriteName="UI_sanguo_anjiankai01_hong";
        }
    }

    public override void OnClick(GameObject button)
	{
        base.OnClick(button);

        // pressing back button?
		if (button.name == "BtnReturn")
        {
            m_menuManager.Back(null, false);
		}
		else if (button.name == "BtnAddCoin")
        {
            m_menuManager.SetScreen("ScreenShangdian",null,false); 
        } 
        // music button pushed?
        else if(button.name == "ButtonMusic")
		{
			// The flag is flipped first so TurnMusic and the redraw both see the new value;
			// !m_pauseState tells the music side whether the game is running.
			PlayerData.music = !PlayerData.music;
			GameManager.instance.m_music.TurnMusic(!m_pauseState);
						
            // refresh button labels
            SetDynamicLabels();

            EventManager.RaiseOnUIMenuScreenOptionsButtonMusic(!m_pauseState);
        }
        // sound button pushed?
        else if (button.name == "ButtonSound")
		{
			// Flipped before TurnSound so it receives the new state; the click sound below then
			// plays only when sound has just been switched on.
			PlayerData.sound = !PlayerData.sound;

			SoundManager.TurnSound(PlayerData.sound, !m_pauseState);

            // refresh button labels
            SetDynamicLabels();

            // play a click sound if we just turned on the sound
            if (PlayerData.sound)
            {
                NGUITools.PlaySound(button.GetComponent<UIButtonSound>().audioClip);
            }

            EventManager.RaiseOnUIMenuScreenOptionsButtonSound(!m_pauseState);
		}
        // credits?
		else if (button.name == "ButtonCredits")
		{
            // when we're paused we need to remember to come back here to unpause
            if (!m_pauseState)
            {
                m_menuManager.SetScreen("ScreenCredits", null, false);
            } 
            else
            {
                m_menuManager.SetScreen("ScreenCredits", Constants.gamePauseState, false);
            }
		}
        // about?
		else if (button.name == "ButtonAbout")
		{
            // when we're paused we need to remember to come back here to unpause
            if (!m_pauseState)
            {
                m_menuManager.SetScreen("ScreenAbout", null, false);
            }
            else
            {
                m_menuManager.SetScreen("ScreenAbout", Constants.gamePauseState, false);
            }
		}
		else if (button.name == "ButtonShop")
		{
            // The shop button opens ScreenWujiangjiemian with param "Crystals" and raises a
            // store-opened event tagged with this screen's type name.
            m_menuManager.SetScreen("ScreenWujiangjiemian", "Crystals", false);
            EventManager.RaiseOnOpenedStore(this.GetType().ToString());
		}
		else if (button.name == "ButtonBack")
		{
            m_menuManager.Back(null, false);
		}
		else if (button.name == "ButtonRestore")
		{       
			GameManager.instance.m_storeManager.Restore();
		}
    }

    /// <summary>
    /// A logout button appears only when asked to and when PlayerData.m_socialNetworksEnabled is
    /// set. The Google button is hidden whatever show is.
    /// </summary>
    public void ShowFacebookButton(bool show)
    {
        NGUITools.SetActive(m_facebookLogout.gameObject, (show && PlayerData.m_socialNetworksEnabled));
    }

    public void ShowTwitterButton(bool show)
    {
        NGUITools.SetActive(m_twitterLogout.gameObject, (show && PlayerData.m_socialNetworksEnabled));
    }

    public void ShowGoogleButton(bool show)
    {
        NGUITools.SetActive(m_googleLogout.gameObject, false);
    }
}
