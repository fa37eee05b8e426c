/*
 * Drives one arrow sprite, found by an inspector-set child name, through a looping slide-and-pause
 * cycle timed in unscaled real time. Show clears the timers and enters MOVING. Update then
 * advances the current phase each frame, and SetState zeroes the phase timer and shows or hides
 * the sprite. Each cycle eases the arrow 20 units right of its cached start over 0.5 s and holds
 * it for 0.5 s. An overall timer ends the loop in DONE, and Hide enters DONE at once.
 */
using UnityEngine;

/// <summary>
/// The animation represents an arrow sliding sideways and back continuously.
/// </summary>
public class TutorialAnimationChangeElementalArrow : TutorialAnimationBase 
{
	//---------------------------------------------- ATTRIBUTES ----------------------------------------------/
	private const float ARROW_MOVEMENT_DELTA = 20f;
	/// <summary>
	/// Cap in seconds on combined MOVING and WAIT time. At 0.5 s + 0.5 s per cycle, this allows
	/// about 100 slides.
	/// </summary>
	private const float ANIMATION_DURATION = 100f;

	private const float MOVING_DURATION = 0.5f;
	private const float WAIT_DURATION = 0.5f;

	private State m_state = State.INACTIVE;
	private UISprite m_arrow = null;


	private Vector3 m_arrowInitialPos = Vector3.zero;

	private float m_animationOverallTimer = 0f;
	private float m_timer = 0f;
	private float m_lastUpdate = 0f;

	/// <summary>
	/// Child name looked up under m_screen. It must be set before Awake, because Awake loads
	/// components immediately.
	/// </summary>
	public string m_arrowSpriteName;

	private float m_dt;

	//---------------------------------------------- METHODS ----------------------------------------------/

	// MonoBehaviours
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

	// FSM
	public override void Update()
	{
		base.Update();

		// realtimeSinceStartup ignores Time.timeScale, so the arrow keeps moving while the game is
		// paused or slowed.
		m_dt = Time.realtimeSinceStartup - m_lastUpdate;
		m_lastUpdate = Time.realtimeSinceStartup;

		switch (m_state)
		{
		case State.INACTIVE:
		{
			// Do nothing
			break;
		}
			
		case State.INITIAL:
			{
				SetState(TutorialAnimationChangeElementalArrow.State.HIDDEN);

				break;
			}
			
		case State.HIDDEN:
			{
				break;
			}


		case State.MOVING:
			{
				// The cap is checked before this frame's time is added, so DONE is entered on the
				// frame after the overall timer crosses it.
				if (m_animationOverallTimer >= ANIMATION_DURATION)
				{
					SetState(TutorialAnimationChangeElementalArrow.State.DONE);	
				}

				m_animationOverallTimer += m_dt;
				m_timer += m_dt;
				m_arrow.transform.localPosition = Easing.Apply(m_arrowInitialPos, new Vector3(m_arrowInitialPos.x + ARROW_MOVEMENT_DELTA, m_arrowInitialPos.y, m_arrowInitialPos.z), m_timer, MOVING_DURATION, EasingType.LINEAR);

				// SetState zeroes m_timer and WAIT writes no position, so the arrow rests where
				// this slide ended for WAIT_DURATION.
				if (m_timer >= MOVING_DURATION)
				{
					SetState(TutorialAnimationChangeElementalArrow.State.WAIT);	
				}

				break;
			}


		case State.WAIT:
			{
				if (m_animationOverallTimer >= ANIMATION_DURATION)
				{
					SetState(TutorialAnimationChangeElementalArrow.State.DONE);	
				}

				m_animationOverallTimer += m_dt;
				m_timer += m_dt;

				if (m_timer >= WAIT_DURATION)
				{
					// Re-entering MOVING zeroes m_timer, so the next eased position is back near
					// the start and the arrow jumps back rather than sliding back.
					SetState(TutorialAnimationChangeElementalArrow.State.MOVING);	
				}

				break;
			}
		}
	}
		
	// Animations
	public override void Show()
	{
		base.Show();

		m_animationOverallTimer = 0f;
		m_timer = 0f;

		SetState(TutorialAnimationChangeElementalArrow.State.MOVING);

	}

	public override void Hide()
	{
		base.Hide();

		SetState(TutorialAnimationChangeElementalArrow.State.DONE);
	}
		
	//State
	private void SetState(State state)
	{
		m_state = state;
		// Zeroing on every transition gives each MOVING and WAIT phase its own clock starting at
		// zero.
		m_timer = 0f;

		switch(m_state)
		{
		case State.INACTIVE:
			{
				break;
			}

		case State.INITIAL:
			{
				SetState(TutorialAnimationChangeElementalArrow.State.HIDDEN);

				break;
			}


		case State.HIDDEN:
			{
				break;
			}


		case State.MOVING:
			{
				EnableVisuals(true);

				break;
			}


		case State.WAIT:
			{
				break;
			}

		case State.DONE:
			{
				EnableVisuals(false);

				break;
			}
		}
	}
		

	// Layout
	public override void LoadComponents()
	{
		base.LoadComponents();
		m_arrow = UnityEx.FindChild(m_screen.transform, m_arrowSpriteName, true).GetComponent<UISprite>();
		m_arrowInitialPos = m_arrow.transform.localPosition;
	}

	public override void EnableVisuals(bool state)
	{
		base.EnableVisuals(state);

		m_arrow.enabled = state;
	}
		
	//---------------------------------------------- ATTRIBUTE TYPES ----------------------------------------------/
	private enum State 
	{
		INACTIVE,
		INITIAL,
		HIDDEN,
		MOVING,
		WAIT,
		DONE
	}

}
