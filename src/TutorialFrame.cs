/*
 * Moves a tutorial text frame on the game screen between two heights. Its references are found
 * only when the ScreenGame menu is shown, through OnUIMenuShown, which also loads the text and
 * colour-codes it; until then m_containter is null and every visual step is skipped. Show enters
 * APPEARING, and Update eases the frame over half a second until it is VISIBLE. Hide either eases
 * it back through DISAPPEARING or jumps to DONE. SetState zeroes the timer and sets per-state
 * visibility of the background and OK button; a tutorial-reset event returns the frame to INITIAL,
 * which Update turns into HIDDEN.
 */
using UnityEngine;

public class TutorialFrame : MonoBehaviour
{
    private enum State
    {
        INITIAL,
        HIDDEN,
        APPEARING,
        VISIBLE,
        DISAPPEARING,
        DONE,
    }
    
    // Timing
    private const float APPEAR_DURATION = 0.5f;
    private const float DISAPPEAR_DURATION = 0.5f;
    
    // Positions
    private const float ANIMATION_X = 0.45f;
    private const float ANIMATION_Y_START = 0.82f;
    private const float ANIMATION_Y_END = -0.1f;
    
    // Colors
    private readonly Color TEXT_HIGHLIGHT_COLOR = new Color(200f / 255f, 1f, 68f / 255f);
    
    private State m_state = State.INITIAL;
    
    private float m_timer;
    private float m_lastUpdate;

    /// <summary>
    /// Null until OnUIMenuShown sees ScreenGame; each place that moves or toggles parts of the
    /// frame checks it first.
    /// </summary>
    private GameObject m_containter;
    private UILabel m_label;
    private UISprite m_background; 
    private UIImageButton m_okButton;
    
    // Parameters
    public bool m_showButton = false;
    /// <summary>
    /// String key looked up through StringManager when ScreenGame is shown; while it is null or
    /// empty, m_text stays empty.
    /// </summary>
    public string m_textID = string.Empty;
    public bool m_showBackground = true;

    private string m_text = string.Empty;
    private Camera m_GUICamera;
    private Transform m_screen;
    //------------------------------------------------------------------------
    //--MonoBehavior functions------------------------------------------------
    //------------------------------------------------------------------------
    public void Awake()
    {
    }

    public void Start()
    {
    }

    public void OnDestroy()
    {
        // HIDDEN stops Update from moving the frame, and if the references were found the frame
        // goes back to height 0.
        m_state = State.HIDDEN;
        
        if (m_containter != null)
        {
            SetAnimationHeight(0f);
        }
    }

    public void OnEnable()
    {
        EventManager.OnUIMenuShown += new EventManager.UIMenuShownEventHandler(OnUIMenuShown);
        EventManager.OnResetTutorialTriggers += new EventManager.ResetTutorialTriggersEventHandler(OnResetTutorialTriggers);
    }
    
    public void OnDisable()
    {
        EventManager.OnUIMenuShown -= new EventManager.UIMenuShownEventHandler(OnUIMenuShown);
        EventManager.OnResetTutorialTriggers -= new EventManager.ResetTutorialTriggersEventHandler(OnResetTutorialTriggers);
    }
    
    public void Update()
    {
        // Update runs in every state, so m_lastUpdate stays current and dt is one frame long once
        // APPEARING starts.
        float dt = Time.realtimeSinceStartup - m_lastUpdate;
        m_lastUpdate = Time.realtimeSinceStartup;
        
        switch(m_state)
        {
        case State.INITIAL:
            SetState(State.HIDDEN);
            break;

        case State.HIDDEN:
            break;
        
        case State.APPEARING:
            m_timer += dt;
            
            if (m_containter != null)
            {
                // The eased value runs from 0 to 1 over APPEAR_DURATION, and SetAnimationHeight
                // turns it into a screen height.
                SetAnimationHeight(Easing.Apply(0f, 1f, m_timer, APPEAR_DURATION, EasingType.OUT_QUADRATIC));
            }
            
            // The last eased height is applied before switching, and VISIBLE then leaves the frame
            // where it is.
            if(m_timer >= APPEAR_DURATION)
            {
                SetState(State.VISIBLE);
            }
            break;
        
        case State.VISIBLE:
            break;
        
        case State.DISAPPEARING:
            m_timer += dt;

            if (m_containter != null)
            {
                // IN_QUADRATIC here, against OUT_QUADRATIC for appearing, running the height value
                // back from 1 to 0.
                SetAnimationHeight(Easing.Apply(1f, 0f, m_timer, DISAPPEAR_DURATION, EasingType.IN_QUADRATIC));
            }
            
            if(m_timer >= DISAPPEAR_DURATION)
            {
                SetState(State.DONE);
            }
            break;

        case State.DONE:
            break;
        }
    }
    
    //------------------------------------------------------------------------
    //--Event functions-------------------------------------------------------
    //------------------------------------------------------------------------
    public void Show()
    {
        // Restarts APPEARING from any state, VISIBLE included, and SetState puts the frame back at
        // height 0 if the references were found.
        SetState(State.APPEARING);
    }
    
    public void Hide()
    {
        // Only a fully shown frame eases out; during APPEARING or any other state it jumps to
        // DONE, which resets the height without animation.
        if(m_state == State.VISIBLE)
        {
            SetState(State.DISAPPEARING);
        }
        else
        {
            SetState(State.DONE);
        }
    }
    
    //------------------------------------------------------------------------
    //--Private functions-----------------------------------------------------
    //------------------------------------------------------------------------
    private void SetAnimationHeight(float y)
    {
        // Maps 0 to 82% and 1 to -10% of Screen.height, at 45% of Screen.width; on a
        // 1080-pixel-tall screen, 0 gives 885.6, 0.5 gives 388.8 and 1 gives -108.
        y = Mathf.Lerp(Screen.height * ANIMATION_Y_START, Screen.height * ANIMATION_Y_END, y);
        // The container's current local z is used as the depth, and the converted point is written
        // back as a local position; m_GUICamera must already be set by OnUIMenuShown.
        Vector3 position = m_GUICamera.ScreenToWorldPoint(new Vector3(ANIMATION_X * Screen.width, y, m_containter.transform.localPosition.z));
        // Ignore scale of parents
        position.x /= m_GUICamera.transform.parent.localScale.x;
        position.y /= m_GUICamera.transform.parent.localScale.y;
        m_containter.transform.localPosition = position;
    }
    
    private void SetState(State state)
    {
        m_state = state;
        // Every transition restarts the timer, so APPEARING and DISAPPEARING each time their own
        // half second.
        m_timer = 0.0f;

        switch(m_state)
        {
        case State.INITIAL:
            break;

        case State.HIDDEN:
            break;
        
        case State.APPEARING:
            if (m_containter != null)
            {
                // Text is applied on every APPEARING, so text loaded by OnUIMenuShown appears the
                // next time the frame is shown.
                m_label.text = m_text;
                I18NManager.instance.LocalizeLabel(m_label);
                SetAnimationHeight(0f);

                // Unwanted parts stay hidden for the whole showing: DONE reactivates the
                // background, and only VISIBLE with m_showButton set brings the button back.
                if(!m_showBackground)
                {
                    NGUITools.SetActive(m_background.gameObject, false);
                }

                if(!m_showButton)
                {
                    NGUITools.SetActive(m_okButton.gameObject, false);
                }
            }
            break;
        
        case State.VISIBLE:
            if(m_showButton && m_containter != null)
            {
                NGUITools.SetActive(m_okButton.gameObject, true);
            }
            break;
        
        case State.DISAPPEARING:
            if (m_containter != null)
            {
                // The button goes as soon as the frame starts easing out, whatever m_showButton
                // is.
                NGUITools.SetActive(m_okButton.gameObject, false);
            }
            break;

        case State.DONE:
            if (m_containter != null)
            {
                SetAnimationHeight(0f);

                // Undoes the background hiding done on entering APPEARING.
                if(!m_showBackground)
                {
                    NGUITools.SetActive(m_background.gameObject, true);
                }
                
                if(!m_showButton)
                {
                    NGUITools.SetActive(m_okButton.gameObject, false);
                }
            }
            break;
        }
    }

    //------------------------------------------------------------------------
    //--EventManager functions------------------------------------------------
    //------------------------------------------------------------------------
    private void OnUIMenuShown(MenuScreen newScreen)
    {
        // Game screen shown
        if (newScreen.name == "ScreenGame")
        {
            MenuManager menuManager = MenuManager.instance;
            if (menuManager == null) return;
            MenuScreen screenGame = menuManager.GetScreen("ScreenGame");
            m_screen = screenGame.transform;

            m_containter = UnityEx.FindGameObject( m_screen.transform, "TutorialFrame", true );
            m_label = UnityEx.FindGameObject(m_containter.transform, "TutorialText", true).GetComponent<UILabel>();
            
            //  We know there is only one uisprite in the tutorial frame. In the future, if a child
            //  must be added, it will be necessary to improve this code.
            m_background = m_containter.GetComponentInChildren<UISprite>();
            
            if (m_textID != null && m_textID.Length > 0) 
            {
                m_text = StringManager.Instance.GetString(m_textID);
                
                // Braces mark highlighted text. The opening brace becomes an NGUI colour tag built
                // from TEXT_HIGHLIGHT_COLOR, and the closing brace becomes [-], which ends the
                // colour. For example, "Tap {here}" shows "here" in that colour.
                m_text = m_text.Replace("{", "[" + NGUITools.EncodeColor(TEXT_HIGHLIGHT_COLOR) + "]");
                m_text = m_text.Replace("}", "[-]");
            }
            
            // Camera that renders the NGUI layer, used by SetAnimationHeight to convert screen
            // points.
            m_GUICamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));

            // Button
            m_okButton = UnityEx.FindChild(m_screen.transform, "TutorialButton", true).GetComponent<UIImageButton>();
            // The OK button sits under the screen, not the frame, and stays inactive until VISIBLE
            // is entered with m_showButton set.
            NGUITools.SetActive(m_okButton.gameObject, false);

        }
    }

    private void OnResetTutorialTriggers()
    {
        // INITIAL only makes Update switch to HIDDEN on its next call; the frame's position and
        // parts stay as they are.
        SetState(State.INITIAL);
    }
}
