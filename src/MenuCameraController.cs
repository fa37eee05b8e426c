/*
 * Moves the main camera between a menu pose and a game pose, and while in the menu tilts this
 * object's local rotation from the device accelerometer. Awake finds both cameras by name and
 * starts in the menu pose. After that, EventManager's screen-shown event switches modes by screen
 * name. Update advances a timer that SetState resets, so the transition to the game pose eases
 * camera rotation, camera position and this object's rotation over two seconds. It then snaps to
 * the game pose. Tilt stays within plus or minus MAX_X and MAX_Y degrees, and arrow keys can nudge
 * it when GameManager.DEBUG_ENABLED is set.
 */
using UnityEngine;

/// <summary>
/// 菜单摄像机控制
/// 1 菜单动画
/// 2 菜单内陀螺仪摄影机
/// </summary>
public class MenuCameraController : MonoBehaviour
{
	/// <summary>
	/// 摄像机状态
	/// </summary>
	private enum State
	{
		INITIAL,
		MENU,
		GAME,
		TRANSITION_TO_GAME
	}

    private State m_state;

    private float m_timer;
	public static Camera m_mainCamera;
	private Camera m_backdropCamera;
    /// <summary>
    /// This object's Euler angles when the transition starts, wrapped to signed degrees and then
    /// eased back to zero.
    /// </summary>
    private Vector3 m_parentRotationBeforeAnimation;

    private const float DEBUG_INPUT_ROTATION_DELTA = 0.04f;

    private const float TRANSITION_DURATION = 2.0f;
    private static readonly Vector3 GAME_ROTATION = new Vector3(14, 0, 0);
    private static readonly Vector3 MENU_ROTATION = new Vector3(8, 0, 0);
    /// <summary>
    /// Added to the filtered accelerometer reading, so a reading of zero still yields a pitch step
    /// of -0.5 before scaling.
    /// </summary>
    public static readonly Vector3 ACCELEROMETER_AXIS = new Vector3(-0.5f, 0, 0);
    private static readonly Vector3 GAME_PISITION = new Vector3(0, 15.37279f, -24.67482f);
    private static readonly Vector3 MENU_POSITION = new Vector3(0, 15.37279f, -22);
    private static readonly Vector3 PARENT_DEFAULT_ROTATION = new Vector3(0, 0, 0);

    /// <summary>
    /// Tilt limit in degrees for this object's pitch in the menu; it is also the cut-off above
    /// which a raw Euler angle is treated as negative.
    /// </summary>
    public static float MAX_X = 1.25f;
    /// <summary>
    /// Beyond this pitch the accelerometer step is damped by THRESHOLD_X / |pitch|; at 1.0 degree,
    /// for example, the step is halved.
    /// </summary>
    public static float THRESHOLD_X = 0.5f;

    public static float MAX_Y = 1.25f;
    public static float THRESHOLD_Y = 0.5f;

    public static float ACCELEROMETER_SPEED = 10.0f;
    private bool m_accelerometerEnabled = true;
    private Vector3 m_accelerometerInputLowPass = Vector3.zero;
    private float m_accelerometerLowPassFilterFactor = 0.5f;


    public void Awake()
    {
        // Both objects must be active in the scene at Awake, because GameObject.Find skips
        // inactive objects and returns null.
        m_mainCamera = GameObject.Find("Main Camera").camera;
        m_backdropCamera = GameObject.Find("Backdrop Camera").camera;

        SetState(State.INITIAL);

        float targetAspectRatio = 1.6f;
		float screenAspectRatio = (float)Screen.width / (float)Screen.height;

        // A 1920x1080 screen gives 1.78 and turns tilt off, which also blocks the debug arrow
        // keys; 1280x800 gives exactly 1.6 and keeps tilt on.
        if (screenAspectRatio > targetAspectRatio)
        {
            m_accelerometerEnabled = false;
        }
    }

    private void SetState(State state)
    {
        m_state = state;
        m_timer = 0.0f;

        switch (m_state)
        {
            case State.INITIAL:
                SetState(State.MENU);
                break;
            case State.MENU:
                m_mainCamera.transform.localRotation = Quaternion.Euler(MENU_ROTATION);
                m_mainCamera.transform.localPosition = MENU_POSITION;
                break;
            case State.GAME:
                m_mainCamera.transform.localRotation = Quaternion.Euler(GAME_ROTATION);
                m_mainCamera.transform.localPosition = GAME_PISITION;
                transform.localRotation = Quaternion.Euler(PARENT_DEFAULT_ROTATION);
                break;
            case State.TRANSITION_TO_GAME:

                // eulerAngles are reported in 0..360, so a slight negative tilt reads as, say,
                // 359.2. Wrapping it to -0.8 makes the easing return by 0.8 degrees instead of
                // sweeping nearly a full turn.
                m_parentRotationBeforeAnimation = transform.localRotation.eulerAngles;

                if (m_parentRotationBeforeAnimation.y > MAX_Y)
                {
                    m_parentRotationBeforeAnimation.y -= 360;
                }
                else if (m_parentRotationBeforeAnimation.y < -MAX_Y)
                {
                    m_parentRotationBeforeAnimation.y += 360;
                }

                if (m_parentRotationBeforeAnimation.x > MAX_X)
                {
                    m_parentRotationBeforeAnimation.x -= 360;
                }
                else if (m_parentRotationBeforeAnimation.x < -MAX_X)
                {
                    m_parentRotationBeforeAnimation.x += 360;
                }

                break;
            default:
                break;
        }
    }

    public void OnEnable()
    {
        EventManager.OnUIMenuButton += OnUiMenuButton;
        EventManager.OnUIMenuShown += OnUIMenuShown;
    }

    public void OnDisable()
    {
        EventManager.OnUIMenuButton -= OnUiMenuButton;
        EventManager.OnUIMenuShown -= OnUIMenuShown;
    }

    public void Update()
    {
        m_timer += Time.deltaTime;

        switch (m_state)
        {
            case State.MENU:
                Vector3 currentRotation = transform.localRotation.eulerAngles;
                if (currentRotation.y > MAX_Y)
                {
                    currentRotation.y -= 360;
                }
                if (currentRotation.x > MAX_X)
                {
                    currentRotation.x -= 360;
                }

                if (m_accelerometerEnabled)
                {
                    // The debug keys below start from currentRotation as read before this line, so
                    // a key press replaces this frame's accelerometer step rather than adding to
                    // it.
                    transform.localRotation = Quaternion.Euler(HandleAccelerometerInput(currentRotation));
                }

                // Only one arrow key is honoured per frame; each moves 0.04 degrees, and a move
                // that would reach the limit is skipped.
                if (GameManager.DEBUG_ENABLED && Input.anyKey && m_accelerometerEnabled)
                {
                    if (Input.GetKey(KeyCode.RightArrow))
                    {
                        if (currentRotation.y + DEBUG_INPUT_ROTATION_DELTA < MAX_Y)
                        {
                            currentRotation.y += DEBUG_INPUT_ROTATION_DELTA;
                            transform.localRotation = Quaternion.Euler(currentRotation);
                        }
                    }
                    else if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        if (currentRotation.y - DEBUG_INPUT_ROTATION_DELTA > -MAX_Y)
                        {
                            currentRotation.y -= DEBUG_INPUT_ROTATION_DELTA;
                            transform.localRotation = Quaternion.Euler(currentRotation);
                        }
                    }
                    else if (Input.GetKey(KeyCode.UpArrow))
                    {
                        if (currentRotation.x + DEBUG_INPUT_ROTATION_DELTA < MAX_X)
                        {
                            currentRotation.x += DEBUG_INPUT_ROTATION_DELTA;
                            transform.localRotation = Quaternion.Euler(currentRotation);
                        }
                    }
                    else if (Input.GetKey(KeyCode.DownArrow))
                    {
                        if (currentRotation.x - DEBUG_INPUT_ROTATION_DELTA > -MAX_X)
                        {
                            currentRotation.x -= DEBUG_INPUT_ROTATION_DELTA;
                            transform.localRotation = Quaternion.Euler(currentRotation);
                        }
                    }
                }

                break;
            case State.GAME:
                break;
            case State.TRANSITION_TO_GAME:
                m_mainCamera.transform.localRotation = Quaternion.Euler(Easing.Apply(MENU_ROTATION, GAME_ROTATION, m_timer, TRANSITION_DURATION, EasingType.IN_OUT_CUBIC));
                m_mainCamera.transform.localPosition = (Easing.Apply(MENU_POSITION, GAME_PISITION, m_timer, TRANSITION_DURATION, EasingType.IN_OUT_CUBIC));
                transform.localRotation = Quaternion.Euler(Easing.Apply(m_parentRotationBeforeAnimation, PARENT_DEFAULT_ROTATION, m_timer, TRANSITION_DURATION, EasingType.IN_OUT_CUBIC));
                // Once two seconds have passed, SetState snaps the camera and this object to the
                // exact game pose, whatever the last eased frame produced.
                if (m_timer >= TRANSITION_DURATION)
                {
                    SetState(State.GAME);
                }
                break;
        }
    }

    /// <summary>
    /// Returns the next menu tilt: accelerometer x drives yaw and negated y drives pitch. The pair
    /// is shortened to unit length if longer, then scaled to at most 12.5 degrees per second per
    /// axis (1.25 × 10), about 0.21 degrees per frame at 60 frames per second.
    /// </summary>
    public Vector3 HandleAccelerometerInput(Vector3 previousRotation)
    {
        m_accelerometerInputLowPass = Input.acceleration * m_accelerometerLowPassFilterFactor + m_accelerometerInputLowPass * (1 - m_accelerometerLowPassFilterFactor);

        Vector3 rotation = ACCELEROMETER_AXIS;
        rotation.x += -m_accelerometerInputLowPass.y;
        rotation.y += m_accelerometerInputLowPass.x;

        if (rotation.sqrMagnitude > 1.0f)
        {
            rotation.Normalize();
        }

        rotation.x *= MAX_X * ACCELEROMETER_SPEED;
        rotation.y *= MAX_Y * ACCELEROMETER_SPEED;
        rotation *= Time.deltaTime;

        // Damping near the limit: a pitch of 0.25 gives 2, which is capped to 1, while a pitch of
        // 1.0 gives 0.5. A pitch of exactly zero divides to infinity, which Min also caps to 1.
        rotation.x *= Mathf.Min(1.0f, Mathf.Abs(THRESHOLD_X / previousRotation.x));
        rotation.y *= Mathf.Min(1.0f, Mathf.Abs(THRESHOLD_Y / previousRotation.y));

        // Each direction is applied only if the result stays within the limit; otherwise the axis
        // keeps its value for this frame instead of being clamped to the limit.
        if (previousRotation.y + rotation.y > MAX_Y)
        {
        }
        else if (rotation.y > 0)
        {
            previousRotation.y += rotation.y;
        }

        if (previousRotation.y + rotation.y < -MAX_Y)
        {
        }
        else if (rotation.y < 0)
        {
            previousRotation.y += rotation.y;
        }


        if (previousRotation.x + rotation.x > MAX_X)
        {
        }
        else if (rotation.x > 0)
        {
            previousRotation.x += rotation.x;
        }

        if (previousRotation.x + rotation.x < -MAX_X)
        {
        }
        else if (rotation.x < 0)
        {
            previousRotation.x += rotation.x;
        }

        return previousRotation;
    }

    public void OnUiMenuButton(MenuScreen screen, string button)
    {
    }

    /// <summary>
    /// Screens are matched by GameObject name, the same key MenuManager uses. The game screen snaps
    /// straight to the game pose without easing, and the map screen turns both cameras off. Any
    /// other screen leaves mode and cameras unchanged.
    /// </summary>
    public void OnUIMenuShown(MenuScreen screen)
    {
        if (screen.name == "ScreenGameOver" || screen.name == "ScreenFengmian")
        {
            SetState(State.MENU);

            m_mainCamera.gameObject.SetActive(true);
            m_backdropCamera.gameObject.SetActive(true);

        }
        else if (screen.name == "ScreenGame")
        {

            SetState(State.GAME);

            m_mainCamera.gameObject.SetActive(true);
            m_backdropCamera.gameObject.SetActive(true);
        }
        else if (screen.name == "ScreenMap")
        {
            m_mainCamera.gameObject.SetActive(false);
            m_backdropCamera.gameObject.SetActive(false);
        }
    }
}
