/*
 * Handles snap changes one frame later. OnSnapChanged only records a pending state, and Update
 * acts on it and returns to IDLE. On SNAP_OUT it pauses the current screen when its name is
 * "ScreenGame", saves the player's sound and music settings, and mutes both. On SNAP_IN it
 * restores the saved settings.
 */
using UnityEngine;

public class Win8SnapManager : MonoBehaviour {
	
	State m_state;
	/// <summary>
	/// These are set only when SNAP_OUT is handled; a SNAP_IN without one before it restores false,
	/// the default.
	/// </summary>
	bool m_savedSoundState;
	bool m_savedMusicState;
	
	#region Monobehaviours
	
	public void Awake()
	{
		m_state = State.IDLE;
	}
	
	public void Start () 
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		switch(m_state)
        {
            case State.IDLE:
                break;

			case State.SNAP_IN:
				m_state  = State.IDLE;
				SoundManager.TurnSound(m_savedSoundState, true);
				GameManager.instance.m_music.ActivateMusic(m_savedMusicState);
				break;

			case State.SNAP_OUT:
				m_state = State.IDLE;
				if(MenuManager.instance.GetCurrentScreen().name == "ScreenGame")
					((MenuManager.instance.GetCurrentScreen()) as ScreenGame).OnApplicationPause(true);
				m_savedSoundState = PlayerData.sound;
				m_savedMusicState = PlayerData.music;
				SoundManager.TurnSound(false, true);
				GameManager.instance.m_music.ActivateMusic(false);

				break;
		}
	}
	
	public void OnEnable()
	{
	}
	
	public void OnDisable()
	{ 
	}
	
	private void OnSnapChanged( bool snap )
	{
		if( snap )
		{
			m_state = State.SNAP_OUT;
		}
		else
		{
			m_state = State.SNAP_IN;
		}
	}
	
	#endregion
	
	enum State
	{
		IDLE,
		SNAP_IN,  
		SNAP_OUT 
	}
}

public class EveryPlayManager : MonoBehaviour {
}
