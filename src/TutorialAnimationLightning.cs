/*
 * Plays a looping press gesture: a hand sprite drops 80 units onto its layout position and holds
 * there. The hand and a shadow sprite fade in at the start of each cycle and out near its end.
 * Update walks a chain of timed states, STAY_UP, MOVE_DOWN, STAY_DOWN, MOVE, STAY_END and WAIT,
 * and SetState zeroes the timer of the state being entered. UpdateShared runs in every active
 * state and drives alpha from one cycle-wide timer, which Reset clears whenever STAY_UP is
 * entered. Show starts the loop with both sprites visible at zero alpha, and Hide parks it at
 * INACTIVE.
 */
using UnityEngine;


/// <summary>
/// The animation represents a hand and its shadow moving down, staying and fading in and out continuously.
/// </summary>
public class TutorialAnimationLightning : TutorialAnimationBase 
{
	//---------------------------------------------- ATTRIBUTES ----------------------------------------------/
	private State m_state = State.INACTIVE;
	private UISprite m_hand = null;
	private UISprite m_shadow = null;
	private Vector3 m_handStartPosition = Vector3.zero;
	private Vector3 m_shadowStartPosition = Vector3.zero;
	private Vector3 m_handEndPosition = Vector3.zero;
	private Vector3 m_shadowEndPosition = Vector3.zero;

	/// <summary>
	/// Time since the current cycle began, summed across all active states. UpdateAlpha uses it to
	/// pick fade-in, hold or fade-out.
	/// </summary>
	private float m_totalMovementTimer = 0f;
	private float m_movementTimer = 0f;
	private float m_fadeTimer = 0f;
	private float m_waitTimer = 0f;
	private float m_downTimer = 0f;
	private float m_stayDownTimer = 0f;
	private float m_stayUpTimer = 0f;
	private float m_stayEndTimer = 0f;

	private float m_lastUpdate = 0f;
	private float m_dt;

	/// <summary>
	/// Fade windows are measured on m_totalMovementTimer: fade-in covers the first 0.25 s of a
	/// cycle, and fade-out starts once the timer passes 3.5 − 0.25 = 3.25 s.
	/// </summary>
	private float m_fadeDuration = 0.25f;
	private float m_waitDuration = 0.25f;
	private float m_totalDuration = 3.5f;

	private EasingType m_movementEasing = EasingType.LINEAR;
	/// <summary>
	/// Phase lengths in seconds. STAY_UP 0.5 + MOVE_DOWN 0.5 + STAY_DOWN 1 puts the hand down at
	/// about 2 s, so the 3.25 s fade-out begins only after STAY_DOWN.
	/// </summary>
	private float m_downMovementDuration = 0.5f;
	/// <summary>
	/// Added to the start y to get the raised pose from which the hand drops.
	/// </summary>
	private float m_downMovementDelta = 80f;
	private float m_stayDownDuration = 1f;
	private float m_stayUpDuration = 0.5f;
	private float m_stayEndDuration = 2f;
	private float m_movementXDelta = -200f;
	private float m_movementApplitude = 2f;
	private float m_movementDuration;
	private int m_movementSinMultiplier = 4;


	//---------------------------------------------- METHODS ----------------------------------------------/

	// MonoBehaviours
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

		// Unscaled real time, so the gesture keeps playing when Time.timeScale is zero.
		m_dt = Time.realtimeSinceStartup - m_lastUpdate;
		m_lastUpdate = Time.realtimeSinceStartup;

		// FSM
		switch (m_state)
		{
		case State.INACTIVE:
		{
			// Do nothing
			break;
		}

		case State.STAY_UP:
			{
				// UpdateShared runs before the state's own timer, so every active state keeps
				// fading and counting cycle time.
				UpdateShared();

				m_stayUpTimer += m_dt;

				if (m_stayUpTimer > m_stayUpDuration)
				{
					SetState(TutorialAnimationLightning.State.MOVE_DOWN);
				}

				break;
			}

		case State.MOVE_DOWN:
			{
				UpdateShared();

				float xPosition = m_handStartPosition.x;
				// Eases from the raised pose down to the cached start with x unchanged.
				// m_downTimer is advanced after this call, so the first frame uses time zero and
				// draws the hand fully raised.
				m_hand.transform.localPosition = Easing.Apply(new Vector3(xPosition, m_handStartPosition.y + m_downMovementDelta, m_handStartPosition.z), m_handStartPosition, m_downTimer, m_downMovementDuration, m_movementEasing);

				m_downTimer += m_dt;

				if (m_downTimer > m_downMovementDuration)
				{
					SetState(TutorialAnimationLightning.State.STAY_DOWN);
				}

				break;
			}

		case State.STAY_DOWN:
			{
				UpdateShared();
				m_stayDownTimer += m_dt;

				if (m_stayDownTimer > m_stayDownDuration)
				{
					SetState(TutorialAnimationLightning.State.MOVE);
				}

				break;
			}

		case State.MOVE:
			{
				UpdateShared();
				m_movementTimer += m_dt;

				if (m_movementTimer > m_movementDuration)
				{
					SetState(TutorialAnimationLightning.State.STAY_END);
				}

				break;
			}

		case State.STAY_END:
			{
				UpdateShared();
				m_stayEndTimer += m_dt;

				if (m_stayEndTimer > m_stayEndDuration)
				{
					SetState(TutorialAnimationLightning.State.WAIT);
				}

				break;
			}

		case State.WAIT:
			{
				UpdateShared();
				m_waitTimer += m_dt;

				if (m_waitTimer >= m_waitDuration)
				{
					// Returning to STAY_UP resets every timer and raises the hand again, so the
					// next cycle fades in from zero.
					SetState(TutorialAnimationLightning.State.STAY_UP);
				}

				break;
			}

		}
	}

	// Animations
	public override void Show()
	{
		base.Show();
		Reset();

		// EnableVisuals also forces both alphas to 0, so the sprites appear through the fade-in
		// instead of popping on.
		EnableVisuals(true);
		SetState(TutorialAnimationLightning.State.STAY_UP);
	}
	public override void Hide()
	{
		base.Hide();
		EnableVisuals(false);

		SetState(TutorialAnimationLightning.State.INACTIVE);
	}

	//State
	private void SetState(State state)
	{
		m_state = state;

		switch(m_state)
		{
		case State.INACTIVE:
			{
				break;
			}

		case State.STAY_UP:
			{
				// Clearing m_totalMovementTimer here restarts the fade-in on every loop, not only
				// after Show.
				Reset();
				float xPosition = m_handStartPosition.x;
				// Raised pose: the start position plus m_downMovementDelta on y. MOVE_DOWN eases
				// from this same point.
				m_hand.transform.localPosition = new Vector3(xPosition, m_handStartPosition.y + m_downMovementDelta, m_handStartPosition.z);
				break;
			}

		case State.MOVE_DOWN:
			{
				m_downTimer = 0f;
				break;
			}

		case State.STAY_DOWN:
			{
				m_stayDownTimer = 0f;
				break;
			}

		case State.MOVE:
			{
				m_movementTimer = 0f;
				break;
			}

		case State.STAY_END:
			{
				m_stayEndTimer = 0f;
				break;
			}

		case State.WAIT:
			{
				m_waitTimer = 0f;
				// Both sprites snap to their cached starts for the pause. The hand is raised again
				// on the next STAY_UP entry.
				m_hand.transform.localPosition = m_handStartPosition;
				m_shadow.transform.localPosition = m_shadowStartPosition;
				break;
			}
		}
	}
		
	// Layout
	public override void LoadComponents()
	{
		base.LoadComponents();

		m_container = UnityEx.FindChild(m_screen.transform, "TutorialLightning", true).gameObject;
		m_hand = UnityEx.FindChild(m_container.transform, "HandLightningSolid", true).GetComponent<UISprite>();
		m_shadow = UnityEx.FindChild(m_container.transform, "HandLightningShadow", true).GetComponent<UISprite>();
		m_handStartPosition = m_hand.transform.localPosition;
		m_shadowStartPosition = m_shadow.transform.localPosition;
		m_handEndPosition = new Vector3(m_handStartPosition.x + m_movementXDelta, m_handStartPosition.y, m_handStartPosition.z);
		m_shadowEndPosition = new Vector3(m_shadowStartPosition.x + m_movementXDelta, m_shadowStartPosition.y, m_shadowStartPosition.z);

		// Both sprites stay hidden until Show calls EnableVisuals(true).
		m_hand.enabled = false;
		m_shadow.enabled = false;
	}

	public override void EnableVisuals(bool state)
	{
		base.EnableVisuals(state);



		m_shadow.enabled = state;
		m_hand.enabled = state;

		// Alpha is zeroed whether showing or hiding, so a fresh Show always begins transparent.
		m_shadow.alpha = 0f;
		m_hand.alpha = 0f;
	}

	public void UpdateShared()
	{
		// Update alpha
		UpdateAlpha();

		// Incremented after UpdateAlpha, so alpha is chosen from the cycle time as of the previous
		// frame.
		m_totalMovementTimer += m_dt;
	}

	private void UpdateAlpha()
	{
		// Example with defaults: at 0.1 s both sprites are fading in. Between 0.25 and 3.25 s the
		// hold branch clears m_fadeTimer, and after 3.25 s the fade-out runs from that cleared
		// timer. Both sprites always receive the same alpha.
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

	public override void Reset()
	{
		base.Reset();

		// Zeroes every phase and fade timer but leaves positions, alpha and state to the callers.
		m_movementTimer = 0;
		m_stayUpTimer = 0f;
		m_stayEndTimer = 0f;
		m_totalMovementTimer = 0;
		m_downTimer = 0f;
		m_stayDownTimer = 0f;
		m_fadeTimer = 0f;
		m_waitTimer = 0f;
	}

	//---------------------------------------------- ATTRIBUTE TYPES ----------------------------------------------/
	private enum State 
	{
		INACTIVE,
		STAY_UP,
		MOVE_DOWN,
		STAY_DOWN,
		MOVE,
		STAY_END,
		WAIT
	}

}
