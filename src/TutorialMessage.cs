/*
 * Drives one tutorial message through its life by listening to three groups of trigger components
 * on child objects named ShowTriggers, HideTriggers and AbortTriggers. Awake gathers the triggers,
 * the optional TutorialFrame and an AudioSource, and OnEnable hooks each group's OnTriggerFired to
 * Show, Hide or Abort. SetState does the work. INITIAL resets the triggers and arms the show and
 * abort groups, and SHOWING swaps in the hide triggers and shows the frame and animations. HIDDEN
 * and DISABLED switch every trigger off. Profile resets, game loads and the end of the battle
 * numbered m_battleNum send the message back to INITIAL; Reset does the same unless the message is
 * DISABLED.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialMessage : MonoBehaviour
{
    private enum State
    {
        INITIAL,
        SHOWING,
        HIDDEN,
        DISABLED,
    }
    
    // Sound IDs
    public const string SOUND_ID_SHOW = "TUTORIAL_SHOW";
    public const string SOUND_ID_HIDE = "TUTORIAL_HIDE";

    private State m_state = State.INITIAL;

    /// <summary>
    /// Each list holds the trigger components from one named child. All three are created in Awake,
    /// may be empty and are never null afterwards.
    /// </summary>
    private List<TutorialTriggerBase> m_showTriggers;
    private List<TutorialTriggerBase> m_hideTriggers;
    private List<TutorialTriggerBase> m_abortTriggers;
    
    //  Animation
    private GameObject m_visual;
    
    /// <summary>
    /// Optional frame on this same GameObject; while it is null, SetState skips every frame call.
    /// </summary>
    TutorialFrame m_frame;
    
    // Visual 
    public List<GameObject> m_animation;
    
    //  Certain tutorials require the game to be paused while showing but still displaying a full screen message
    public bool m_pauseGame = false;
    public float m_pauseTimeScale;
    
    // When the battle with this number is over, the message is reset.
    public int m_battleNum;
    
    //When set, disables input to the battle UI
    public bool m_disableInput = false;
    //------------------------------------------------------------------------
    //--MonoBehavior functions------------------------------------------------
    //------------------------------------------------------------------------
    public void Awake()
    {
        Transform child = null;
        
        child = transform.FindChild("Visuals");
        if (child != null)
        {
            m_visual = child.gameObject;
            // The Visuals child and all its descendants are switched off at start.
            m_visual.SetActiveRecursively(false);
        }
        
        m_frame = gameObject.GetComponent( typeof(TutorialFrame) ) as TutorialFrame;
        
        m_showTriggers = new List<TutorialTriggerBase>();
        child = transform.FindChild("ShowTriggers");
        if (child != null)
        {
            // Only components on the named child itself are collected, not on its descendants; a
            // missing child leaves the list empty.
            m_showTriggers.AddRange( child.gameObject.GetComponents<TutorialTriggerBase>());
        }
        
        m_hideTriggers = new List<TutorialTriggerBase>();
        child = transform.FindChild("HideTriggers");
        if (child != null)
        {
            m_hideTriggers.AddRange( child.gameObject.GetComponents<TutorialTriggerBase>());
        }
        
        m_abortTriggers = new List<TutorialTriggerBase>();
        child = transform.FindChild("AbortTriggers");
        if (child != null)
        {
            m_abortTriggers.AddRange( child.gameObject.GetComponents<TutorialTriggerBase>());
        }
        
        // SetState plays sounds through this.audio, so an AudioSource is added when the object has
        // none.
        if (gameObject.GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
    }

    public void Start()
    {
    }

    public void OnEnable()
    {
        // Awake runs before OnEnable, so the lists exist here. OnDisable removes the same method
        // groups, which delegate equality matches.
        foreach(TutorialTriggerBase trigger in m_showTriggers)
        {
            trigger.OnTriggerFired += Show;
        }
        
        foreach(TutorialTriggerBase trigger in m_hideTriggers)
        {
            trigger.OnTriggerFired += Hide;
        }

        foreach(TutorialTriggerBase trigger in m_abortTriggers)
        {
            trigger.OnTriggerFired += Abort;
        }
        
        EventManager.OnResetProfile += new EventManager.ResetProfileEventHandler(OnResetProfile);
        EventManager.OnGameLoaded += new EventManager.GameLoadedEventHandler(OnGameLoaded);
        EventManager.OnBattleOver += new EventManager.BattleOverEventHandler(OnBattleOver);
    }
    
    public void OnDisable()
    {
        foreach(TutorialTriggerBase trigger in m_showTriggers)
        {
            trigger.OnTriggerFired -= Show;
        }
        
        foreach(TutorialTriggerBase trigger in m_hideTriggers)
        {
            trigger.OnTriggerFired -= Hide;
        }

        foreach(TutorialTriggerBase trigger in m_abortTriggers)
        {
            trigger.OnTriggerFired -= Abort;
        }
        
        EventManager.OnResetProfile -= new EventManager.ResetProfileEventHandler(OnResetProfile);
        EventManager.OnGameLoaded -= new EventManager.GameLoadedEventHandler(OnGameLoaded);
        EventManager.OnBattleOver -= new EventManager.BattleOverEventHandler(OnBattleOver);
    }
    
    /// <summary>
    /// Resets this tutorial message unless it has been disabled.
    /// </summary>
    public void Reset()
    {
        // Only this entry point respects DISABLED; the profile-reset, game-loaded and battle-over
        // handlers go to INITIAL without the check.
        if (m_state == State.DISABLED)
        {
            return;
        }
        SetState(State.INITIAL);
    }
    
    public void Update()
    {
    }
    
    //------------------------------------------------------------------------
    //--Event functions-------------------------------------------------------
    //------------------------------------------------------------------------
    public void Show(TutorialTriggerBase trigger)
    {
        // Show triggers count only from INITIAL, so firing again while showing or after hiding
        // does nothing.
        if (m_state == State.INITIAL)
        {
            SetState(State.SHOWING);
        }
    }
    
    public void Hide(TutorialTriggerBase trigger)
    {
        // Hide acts only while SHOWING, and HIDDEN then lasts until something returns the message
        // to INITIAL.
        if (m_state == State.SHOWING)
        {
            SetState(State.HIDDEN);
        }
    }
    
    public void Abort (TutorialTriggerBase trigger)
    {
        //Validate the state, as code path being triggers may be attempting to re-trigger an already disabled message
        if (m_state != State.DISABLED )
        {
            SetState(State.DISABLED);
            // The closed event is raised only on the first abort; entering DISABLED through
            // SetState raises nothing itself.
            EventManager.RaiseOnTutorialMessageClosed(this);
        }
    }

    public bool log
    {
        get
        {
            // True when Awake found a TutorialFrame on this object.
            return m_frame != null;
        }
    }
    
    //------------------------------------------------------------------------
    //--Private functions-----------------------------------------------------
    //------------------------------------------------------------------------    
    private void SetState(State state)
    {
        m_state = state;
        
        switch(m_state)
        {
        case State.INITIAL:
            // Show and abort triggers are re-armed, while hide triggers are only reset and wait
            // for SHOWING to activate them.
            foreach (TutorialTriggerBase trigger in m_showTriggers)
            {
                trigger.Reset();
                trigger.Activate();
            }
            
            foreach (TutorialTriggerBase trigger in m_hideTriggers)
            {
                trigger.Reset();
            }

            foreach (TutorialTriggerBase trigger in m_abortTriggers)
            {
                trigger.Reset();
                trigger.Activate();
            }
            
            if (m_frame)
            {
                // The frame eases out only if it is fully visible; otherwise it jumps straight to
                // DONE.
                m_frame.Hide();
            }
            
            if (m_animation != null)
            {
                // Each entry needs a TutorialAnimationBase component, since the cast result is
                // used without a null check.
                foreach (GameObject a in m_animation)
                {
                    (a.GetComponent(typeof(TutorialAnimationBase)) as TutorialAnimationBase).Hide();
                }
            }
            
            break;

        case State.SHOWING:
            // Show triggers are switched off so a repeat cannot restart the message. Abort
            // triggers stay armed from INITIAL, so the message can still be aborted while showing.
            foreach (TutorialTriggerBase trigger in m_showTriggers)
            {
                trigger.Deactivate();
            }
            
            foreach (TutorialTriggerBase trigger in m_hideTriggers)
            {
                trigger.Activate();
            }
            
            if (m_frame)
            {
                m_frame.Show();
            }
            // Plays through the AudioSource that Awake makes sure exists.
            SoundManager.PlaySound(this.audio, SOUND_ID_SHOW, false, false, 0f);
            
            if (m_animation != null)
            {
                foreach (GameObject a in m_animation)
                {
                    (a.GetComponent(typeof(TutorialAnimationBase)) as TutorialAnimationBase).Show();
                }
            }
            
            EventManager.RaiseOnTutorialMessageShown(this);
            break;
        
        case State.HIDDEN:
            // Every group is deactivated, so no show, hide or abort fires again until INITIAL
            // re-arms them.
            foreach (TutorialTriggerBase trigger in m_showTriggers)
            {
                trigger.Deactivate();
            }
            
            foreach (TutorialTriggerBase trigger in m_hideTriggers)
            {
                trigger.Deactivate();
            }

            foreach (TutorialTriggerBase trigger in m_abortTriggers)
            {
                trigger.Deactivate();
            }            
            if (m_frame)
            {
                m_frame.Hide();
            }
            SoundManager.PlaySound(this.audio, SOUND_ID_HIDE, false, false, 0f);
            
            if (m_animation != null)
            {
                foreach (GameObject a in m_animation)
                {
                    (a.GetComponent(typeof(TutorialAnimationBase)) as TutorialAnimationBase).Hide();
                }
            }
            
            EventManager.RaiseOnTutorialMessageHidden(this);
            break;
        // The same shutdown as HIDDEN but silent and without raising an event; Abort raises the
        // closed event itself.
        case State.DISABLED:
            foreach (TutorialTriggerBase trigger in m_showTriggers)
            {
                trigger.Deactivate();
            }
            
            foreach (TutorialTriggerBase trigger in m_hideTriggers)
            {
                trigger.Deactivate();
            }

            foreach (TutorialTriggerBase trigger in m_abortTriggers)
            {
                trigger.Deactivate();
            }
            
            if (m_frame)
            {
                m_frame.Hide();
            }
            
            if (m_animation != null)
            {
                foreach (GameObject a in m_animation)
                {
                    (a.GetComponent(typeof(TutorialAnimationBase)) as TutorialAnimationBase).Hide();
                }
            }
            break;
        }
    }
    
    //------------------------------------------------------------------------
    //--EventManager functions------------------------------------------------
    //------------------------------------------------------------------------
    private void OnResetProfile()
    {
        SetState(State.INITIAL);
    }
    
    private void OnGameLoaded()
    {
        // Animations reload their cached child references first, because the INITIAL below calls
        // Hide on them and TutorialAnimationTap's Awake does not load its components.
        if (m_animation != null)
        {
            foreach (GameObject a in m_animation)
            {
                (a.GetComponent(typeof(TutorialAnimationBase)) as TutorialAnimationBase).LoadComponents();
            }
        }
        
        SetState(State.INITIAL);
    }
    
    private void OnBattleOver(BattleManager battle)
    {
        // Only the end of the battle whose number matches m_battleNum resets this message, and it
        // does so even when the message is DISABLED.
        if (battle.m_currentBattle == m_battleNum)
        {
            SetState(State.INITIAL);
        }
    }

    /// <summary>
    /// m_frame is read before m_disableInput, so a TutorialFrame must be on this object whenever
    /// this is called.
    /// </summary>
    public bool HasButton() { return m_frame.m_showButton || m_disableInput; }
}
