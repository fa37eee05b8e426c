/*
 * Pulses the alpha of the mana bar overlay sprite up and down. Show zeroes the timers and enters
 * MOVING, which raises alpha to 1 over half a second. FADE_OUT then lowers it again, and the two
 * states alternate, each entry through SetState zeroing the pulse timer. Both states add each
 * frame's real-time delta to an overall timer. Once that timer reaches ANIMATION_DURATION the
 * state becomes DONE and the overlay sprite is disabled; Hide jumps straight to DONE.
 */
using UnityEngine;

public class TutorialAnimationManaGlow : TutorialAnimationBase
{ 
    private enum State
    {
        INACTIVE,
        INITIAL,
        HIDDEN,
        MOVING,
        FADE_OUT,
        DONE,
    }
    
    // Timing
    private const float ANIMATION_DURATION = 100.0f;
    /// <summary>
    /// One half-pulse, up or down, so a full cycle takes 1 second and the 100 second
    /// ANIMATION_DURATION allows about 100 cycles before DONE.
    /// </summary>
    private const float PULSE_DURATION = 0.5f;
    
    private State m_state = State.INACTIVE;
    private UISprite m_manaBarOverlay;
    /// <summary>
    /// Low end of the pulse: MOVING eases from this value up to 1, and FADE_OUT eases from 1 back
    /// down to it.
    /// </summary>
    private float m_overlayLowestAlpha;
    
    // Timing variables.
    private float m_animationOverallTimer;
    private float m_pulseTimer;
    private float m_lastUpdate;
    private float m_dt;
    //------------------------------------------------------------------------
    //--MonoBehavior functions------------------------------------------------
    //------------------------------------------------------------------------
    public override void Awake() 
    {
        base.Awake();
        LoadComponents();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void OnDestroy()
    {        
        base.OnDestroy();
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }
    
    public override void OnDisable()
    {
        base.OnDisable();
    }
    
    public override void Update()
    {
        base.Update();
        
        // realtimeSinceStartup ignores Time.timeScale, so the pulse keeps its speed when game time
        // is scaled. The timestamp is refreshed in every state, which keeps dt one frame long when
        // Show switches into MOVING.
        m_dt = Time.realtimeSinceStartup - m_lastUpdate;
        m_lastUpdate = Time.realtimeSinceStartup;
        
        switch(m_state)
        {
            case State.INACTIVE:
                break;
            // INITIAL passes straight to HIDDEN, which then waits for Show.
            case State.INITIAL:
                SetState(State.HIDDEN);
                break;
            
            case State.HIDDEN:
                break;
            
            case State.MOVING:
                // The limit is checked before this frame's delta is added, so DONE comes one frame
                // after the timer passes 100 seconds. The rest of this case still runs that frame,
                // starting from the pulse timer SetState just zeroed.
                if(m_animationOverallTimer >= ANIMATION_DURATION)
                {
                    SetState(State.DONE);
                }
                
                m_animationOverallTimer += m_dt;
                m_pulseTimer += m_dt;
                m_manaBarOverlay.alpha = Easing.Apply(m_overlayLowestAlpha, 1.0f,
                                                      m_pulseTimer, PULSE_DURATION,
                                                      EasingType.OUT_QUADRATIC);
                // SetState zeroes m_pulseTimer, so FADE_OUT starts its half-pulse at alpha 1 and
                // time zero.
                if(m_pulseTimer >= PULSE_DURATION)
                {
                    SetState(State.FADE_OUT);
                }
                
                break;
            
            case State.FADE_OUT:
                if(m_animationOverallTimer >= ANIMATION_DURATION)
                {
                    SetState(State.DONE);
                }
                
                m_animationOverallTimer += m_dt;
                m_pulseTimer += m_dt;
                m_manaBarOverlay.alpha = Easing.Apply(1.0f, m_overlayLowestAlpha,
                                                      m_pulseTimer, PULSE_DURATION,
                                                      EasingType.OUT_QUADRATIC);
                
                if(m_pulseTimer >= PULSE_DURATION)
                {
                    SetState(State.MOVING);
                }
                break;
        }
    }

    //------------------------------------------------------------------------
    //--Event functions-------------------------------------------------------
    //------------------------------------------------------------------------
    public override void Show()
    {
        base.Show();
        
        // Reset animation variables.
        m_animationOverallTimer = 0.0f;
        m_pulseTimer = 0.0f;
        
        // Timers are zeroed first so the 100 second limit counts from this call.
        SetState(State.MOVING);
    }

    public override void Hide()
    {
        base.Hide();
        
        // DONE has no case in Update, so nothing changes until the next Show.
        SetState(State.DONE);
    }
    
    //------------------------------------------------------------------------
    //--State functions-------------------------------------------------------
    //------------------------------------------------------------------------
    private void SetState(State state)
    {
        m_state = state;
        // Every transition restarts the half-pulse, which gives MOVING and FADE_OUT a fresh 0.5
        // second run each time they alternate.
        m_pulseTimer = 0.0f;
        
        switch(m_state)
        {
            case State.INACTIVE:
                break;
            
            case State.INITIAL:
                SetState(State.HIDDEN);
                break;

            case State.HIDDEN:
                break;

            case State.MOVING:
                // Entering MOVING on every pulse re-enables the overlay, and DONE disables it; no
                // other state changes visibility.
                EnableVisuals(true);
                break;
            
            case State.FADE_OUT:
                break;

            case State.DONE:
                EnableVisuals(false);
                break;
        }
    }

    //------------------------------------------------------------------------
    //--Visual functions------------------------------------------------------
    //------------------------------------------------------------------------
    public override void LoadComponents ()
    {
        base.LoadComponents ();
        
        // The search runs under m_screen after the base class's LoadComponents. Awake calls this,
        // so the overlay is cached before Update or Show uses it.
        m_manaBarOverlay = UnityEx.FindChild(m_screen.transform, "ManaTutorialOverlay", true).GetComponent<UISprite>();
    }

    public override void EnableVisuals(bool state)
    {
        base.EnableVisuals(state);
        
        m_manaBarOverlay.enabled = state;
    }
}
