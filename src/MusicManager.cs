/*
 * Plays one looping background track at a time through the required AudioSource via SoundManager,
 * keyed by the three SOUND_ID strings. Play records the requested track even when PlayerData.music
 * is off, so TurnMusic and ActivateMusic can replay it later. Starting a track also restarts the
 * TweenVolume found in Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    public const string SOUND_ID_MENU_MUSIC = "MENU_MUSIC";
    public const string SOUND_ID_GAME_MUSIC = "GAME_MUSIC";
    public const string SOUND_ID_STORE_MUSIC = "STORE_MUSIC";

    public enum Track
    {
        NONE = -1,
        MENU,
        GAME,
        STORE
    }
    
    /// <summary>
    /// NONE until the first Play; playing NONE only stops the current sound.
    /// </summary>
    private Track m_currentTrack = Track.NONE;
    private  TweenVolume  m_TweenVolue = null ;
    
    public void Awake()
    {
    }
    
    public void Start()
    {
        m_TweenVolue = GetComponent<TweenVolume>();
    } 

    public void OnEnable() 
    {
    }

    public void OnDisable()
    {
    }
    
    public void Update()
    {
    }
    
    public void Play( Track track) 
    {
        // If the same track is already playing, it is not restarted.
        if (m_currentTrack == track && SoundManager.IsPlaying (audio)) 
        {
            return;
        }
        
        m_currentTrack = track;

        // With music off, the track is remembered but not played.
        if( !PlayerData.music)
            return;

        SoundManager.StopSound( audio );
        // Restarts the volume tween from its beginning for each new track, which requires that
        // Start has already run.
        m_TweenVolue.Reset();
        m_TweenVolue.enabled = true ;

        switch (m_currentTrack) 
        {
            case Track.MENU:
                SoundManager.PlaySound( audio, SOUND_ID_MENU_MUSIC, true, true ,0);
                break;
            case Track.GAME:
                SoundManager.PlaySound( audio, SOUND_ID_GAME_MUSIC, true, true ,0);
                break;
            case Track.STORE:
                SoundManager.PlaySound( audio, SOUND_ID_STORE_MUSIC, true, true ,0);
                break;
        }
    }
    
    public void Stop()
    {
        SoundManager.StopSound( audio );
    }
    
    public void Pause()
    {
        SoundManager.PauseSound( audio );
    }
    
    /// <summary>
    /// True if either SoundManager or the AudioSource itself reports playback.
    /// </summary>
    public bool IsPlaying()
    {
        if (SoundManager.IsPlaying (audio)) 
        {
            return true;
        }
        
        if (audio.isPlaying) 
        {
            return true;
        }
        
        return false;
    }


    /// <summary>
    /// Turns the music off, or back on. 
    /// </summary>
    /// <param name="turnOn">If set to <c>true</c> back to whatever the current track was before, instead of leaving it off.</param>
    public void TurnMusic(bool turnOn = true)
    {
        if (!PlayerData.music)
        {
            SoundManager.StopSound(audio);
        }
        else if (turnOn)
        {
            Play( m_currentTrack );
        }        
    }

    /// <summary>
    /// Activates the music. 
    /// </summary>
    /// <param name="turnOn">If set to <c>true</c> turn on.</param>
    public void ActivateMusic(bool turnOn)
    {
        // Turning on still goes through Play, which plays nothing while PlayerData.music is off.
        if (turnOn)
        {
            Play(m_currentTrack );
        }
        else
        {
            SoundManager.StopSound(audio);
        }        
    }
}
