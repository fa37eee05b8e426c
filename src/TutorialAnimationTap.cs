/*
 * Animates a hand sprite and its shadow tapping down onto a target and back up, in a loop. Show
 * resets the timers, enables both sprites at zero alpha and enters STAY_UP_START. Update then
 * steps through pausing up, moving down, pausing down, moving up, pausing up and waiting, after
 * which WAIT returns to STAY_UP_START and its SetState case resets every timer for the next loop.
 * Each step calls UpdateShared, which fades alpha in at the start and out near m_totalDuration.
 * LoadComponents must have run before Show because it caches the sprites and both positions; Awake
 * here does not call it, but TutorialMessage's game-loaded handler does.
 */
using UnityEngine;

public class TutorialAnimationTap : TutorialAnimationBase
{  
    private enum State
    {
        INACTIVE,
        STAY_UP_START,
        MOVE_DOWN,
        STAY_DOWN,
        MOVE_UP,
        STAY_UP_END,
        WAIT,
    }
    
    // Timing
    public float m_fadeDuration = 0.25f;
    public float m_waitDuration = 0.5f;
    /// <summary>
    /// Point by which the fade-out ends, measured on m_totalMovementTimer from the loop start. With
    /// the defaults the hand stays up until 0.4 s, moves down by 0.6 s, stays down until 0.9 s and
    /// is back up at 1.05 s. The fade-out therefore begins at 1.05 - 0.25 = 0.8 s and ends just as
    /// MOVE_UP finishes.
    /// </summary>
    public float m_totalDuration = 1.05f;
    public float m_stayUpDuration = 0.4f;
    public float m_moveDownDuration = 0.2f;
    public float m_stayDownDuration = 0.3f;
    public float m_moveUpDuration = 0.15f;
    
    // Easing
    public EasingType m_movementEasing = EasingType.LINEAR;
    
    private State m_state = State.INACTIVE;
    
    private UISprite m_hand;
    private UISprite m_shadow;
    /// <summary>
    /// m_startPosition is the hand's scene position when LoadComponents ran. m_endPosition is the
    /// local position of the HandTapTarget child.
    /// </summary>
    private Vector3 m_startPosition;
    private Vector3 m_endPosition;
    
    // Timing variables.
    private float m_movementTimer;
    /// <summary>
    /// Runs across every state of one loop, WAIT included, and selects the fade window; it is
    /// zeroed only by Reset.
    /// </summary>
    private float m_totalMovementTimer;
    private float m_fadeTimer;
    private float m_waitTimer;
    private float m_stateTimer;
    private float m_lastUpdate;
    private float m_dt;
    //------------------------------------------------------------------------
    //--MonoBehavior functions------------------------------------------------
    //------------------------------------------------------------------------
    public override void Awake() 
    {
        base.Awake();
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
        
        // Real-time delta, unaffected by Time.timeScale; it is refreshed in every state so dt
        // stays one frame long when Show starts the loop.
        m_dt = Time.realtimeSinceStartup - m_lastUpdate;
        m_lastUpdate = Time.realtimeSinceStartup;
        
        switch(m_state)
        {
            case State.INACTIVE:
                break;
            
            case State.STAY_UP_START:
                UpdateShared();
                // UpdateShared adds the delta before this strict comparison, so each step lasts
                // its duration plus up to one frame.
                if (m_movementTimer > m_stayUpDuration)
                {
                    SetState(State.MOVE_DOWN);
                }
                break;
            
            case State.MOVE_DOWN:
                UpdateShared();
                // Moves linearly from the scene position to HandTapTarget over m_moveDownDuration;
                // MOVE_UP runs the same path in reverse.
                m_hand.transform.localPosition = Easing.Apply(m_startPosition, m_endPosition, m_movementTimer, m_moveDownDuration, EasingType.LINEAR);
                if (m_movementTimer > m_moveDownDuration)
                {
                    SetState(State.STAY_DOWN);
                }
                break;
            
            case State.STAY_DOWN:
                UpdateShared();
                if (m_movementTimer > m_stayDownDuration)
                {
                    SetState(State.MOVE_UP);
                }
                break;
            
            case State.MOVE_UP:
                UpdateShared();
                m_hand.transform.localPosition = Easing.Apply(m_endPosition, m_startPosition, m_movementTimer, m_moveUpDuration, EasingType.LINEAR);
                if (m_movementTimer > m_moveUpDuration)
                {
                    SetState(State.STAY_UP_END);
                }
                break;
            
            case State.STAY_UP_END:
                UpdateShared();
                if (m_movementTimer > m_stayUpDuration)
                {
                    SetState(State.WAIT);
                }
                break;
            
            case State.WAIT:
                UpdateShared();
                // WAIT counts its own timer, but UpdateShared still advances the total timer, so
                // the alpha stays in its fade-out branch.
                m_waitTimer += m_dt;
                if (m_waitTimer >= m_waitDuration)
                {
                    // Entering STAY_UP_START runs Reset, which zeroes the total timer so the next
                    // loop fades in again.
                    SetState(State.STAY_UP_START);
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
        
        // Timers are zeroed before EnableVisuals sets alpha to 0, so the fade-in starts cleanly;
        // SetState(STAY_UP_START) then calls Reset again.
        Reset();
        EnableVisuals(true);
        
        SetState(State.STAY_UP_START);
    }

    public override void Hide()
    {
        base.Hide();

        EnableVisuals(false);
        // INACTIVE keeps Update from touching the sprites, which EnableVisuals(false) has just
        // disabled.
        SetState(State.INACTIVE);
    }
    
    //------------------------------------------------------------------------
    //--State functions-------------------------------------------------------
    //------------------------------------------------------------------------
    private void SetState(State state)
    {
        m_state = state;
        
        switch(m_state)
        {
            case State.INACTIVE:
                break;
            
            case State.STAY_UP_START:
                // Reset zeroes all four timers, not only the movement timer, which restarts the
                // fade-in on each loop.
                Reset();
                break;
            
            case State.MOVE_DOWN:
                m_movementTimer = 0;
                break;
            
            case State.STAY_DOWN:
                m_movementTimer = 0;
                break;
            
            case State.MOVE_UP:
                m_movementTimer = 0;
                break;
            
            case State.STAY_UP_END:
                m_movementTimer = 0;
                break;
            
            case State.WAIT:
                m_waitTimer = 0f;
                m_hand.transform.localPosition = m_startPosition; // make sure hand is in starting place when waiting
                break;
        }
    }

    //------------------------------------------------------------------------
    //--Visual functions------------------------------------------------------
    //------------------------------------------------------------------------
    public override void LoadComponents ()
    {
        base.LoadComponents ();

        // m_container is set here from the TutorialTap child of m_screen, and the two sprites and
        // the target are then searched for under it.
        m_container = UnityEx.FindChild(m_screen.transform, "TutorialTap", true).gameObject;
        m_hand = UnityEx.FindChild(m_container.transform, "HandTapSolid", true).GetComponent<UISprite>();
        m_shadow = UnityEx.FindChild(m_container.transform, "HandTapShadow", true).GetComponent<UISprite>();
        
        m_startPosition = m_hand.transform.localPosition;
        m_endPosition = UnityEx.FindChild(m_container.transform, "HandTapTarget", true).localPosition;
        
        // Both sprites start disabled; only EnableVisuals(true), called from Show, turns them on.
        m_hand.enabled = false;
        m_shadow.enabled = false;
    }

    public override void EnableVisuals(bool state)
    {
        base.EnableVisuals(state);
        
        m_shadow.enabled = state;
        m_hand.enabled = state;
        
        // Alpha is zeroed whether enabling or disabling, so a newly shown hand is invisible until
        // UpdateAlpha fades it in.
        m_shadow.alpha = 0.0f;
        m_hand.alpha = 0.0f;
    }

    /// <summary>
    /// Alpha is computed from the total timer before this frame's delta is added. The movement
    /// timer and the total timer then advance by the same delta.
    /// </summary>
    public void UpdateShared()
    {
        UpdateAlpha();
        m_movementTimer += m_dt;
        m_totalMovementTimer += m_dt;
    }
    
    private void UpdateAlpha()
    {
        // Three windows on the total timer: before m_fadeDuration it fades in, and after
        // m_totalDuration - m_fadeDuration it fades out. In between, m_fadeTimer is cleared once
        // so the fade-out ramps from zero. With the defaults that is a fade-in over 0 to 0.25 s,
        // steady alpha from 0.25 to 0.8 s and a fade-out from 0.8 s.
        if (m_totalMovementTimer < m_fadeDuration)
        {
            m_fadeTimer += m_dt;
            m_shadow.alpha = Easing.Apply(0f, 1f, m_fadeTimer, m_fadeDuration, EasingType.IN_OUT_QUADRATIC);
            m_hand.alpha = Easing.Apply(0f, 1f, m_fadeTimer, m_fadeDuration, EasingType.IN_OUT_QUADRATIC);
        }
        else if (m_totalMovementTimer > (m_totalDuration - m_fadeDuration))
        {
            m_fadeTimer += m_dt;
            m_shadow.alpha = Easing.Apply(1f, 0f, m_fadeTimer, m_fadeDuration, EasingType.IN_OUT_QUADRATIC);
            m_hand.alpha = Easing.Apply(1f, 0f, m_fadeTimer, m_fadeDuration, EasingType.IN_OUT_QUADRATIC);
        }
        else if (m_fadeTimer != 0f)
        {
            m_fadeTimer = 0f;
        }
    }

    public override void UpdateVisuals()
    {
        base.UpdateVisuals();
    }

    public override void Reset()
    {
        // Called from Show and on every entry to STAY_UP_START, so the base class's Reset also
        // runs once per loop.
        base.Reset();
        m_totalMovementTimer = 0f;
        m_movementTimer = 0f;
        m_fadeTimer = 0f;
        m_waitTimer = 0f;
    }
}
