/*
 * Slides one arrow sprite from its layout position to the ManaTutorialArrowDest marker, repeating
 * a 0.5 s slide and a 0.5 s pause in unscaled real time. Awake caches the sprite and both
 * endpoints before any Show. Show clears the timers and enters MOVING, Update alternates MOVING
 * and WAIT, and SetState zeroes the phase timer and toggles visibility on entry. The loop ends in
 * DONE when the overall timer reaches ANIMATION_DURATION, or at once when Hide is called.
 */
using UnityEngine;

/// <summary>
/// The animation represents an arrow moving towards the manabar continuously.
/// </summary>
public class TutorialAnimationManaBarArrow : TutorialAnimationBase
{
	//---------------------------------------------- ATTRIBUTES ----------------------------------------------/
	private const float ANIMATION_DURATION = 100f;

	/// <summary>
	/// Begins INACTIVE, where Update does nothing, so the arrow is idle until Show.
	/// </summary>
	private TutorialAnimationManaBarArrow.State m_state = TutorialAnimationManaBarArrow.State.INACTIVE;
	private UISprite m_arrow = null;

	private Vector3 m_arrowInitialPos = Vector3.zero;
	private Vector3 m_arrowDestinationPos = Vector3.zero;

	private float m_animationOverallTimer = 0f;

	private const float MOVING_DURATION = 0.5f;
	private const float WAIT_DURATION = 0.5f;

	private float m_timer = 0f;
	private float m_lastUpdate = 0f;

	private float m_dt;

	//---------------------------------------------- METHODS ----------------------------------------------/

	// MonoBehaviours
	public override void Awake() 
	{
		base.Awake();

		// Loading here caches the arrow and both endpoints before Show or Update touches them.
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

		// Time.realtimeSinceStartup ignores Time.timeScale, so the arrow keeps sliding while
		// gameplay is paused.
		m_dt = Time.realtimeSinceStartup - m_lastUpdate;
		m_lastUpdate = Time.realtimeSinceStartup;

		switch (m_state)
		{
		case TutorialAnimationManaBarArrow.State.INACTIVE:
		{
			// Do nothing
			break;
		}
			
		case TutorialAnimationManaBarArrow.State.INITIAL:
			{
				SetState(TutorialAnimationManaBarArrow.State.HIDDEN);

				break;
			}
			
		case TutorialAnimationManaBarArrow.State.HIDDEN:
			{
				break;
			}


		case TutorialAnimationManaBarArrow.State.MOVING:
			{
				// The cap check precedes the time increment, so DONE is entered on the frame after
				// the overall timer crosses ANIMATION_DURATION.
				if (m_animationOverallTimer >= ANIMATION_DURATION)
				{
					SetState(TutorialAnimationManaBarArrow.State.DONE);	
				}

				m_animationOverallTimer += m_dt;

				m_timer += m_dt;
				// Eased from the cached start toward the marker position, with m_timer already
				// including this frame.
				m_arrow.transform.localPosition = Easing.Apply(m_arrowInitialPos, m_arrowDestinationPos, m_timer, MOVING_DURATION, EasingType.LINEAR);

				if (m_timer >= MOVING_DURATION)
				{
					SetState(TutorialAnimationManaBarArrow.State.WAIT);	
				}

				break;
			}


		case TutorialAnimationManaBarArrow.State.WAIT:
			{
				if (m_animationOverallTimer >= ANIMATION_DURATION)
				{
					SetState(TutorialAnimationManaBarArrow.State.DONE);	
				}

				m_animationOverallTimer += m_dt;

				m_timer += m_dt;

				if (m_timer >= WAIT_DURATION)
				{
					// Entering MOVING zeroes m_timer, so the arrow jumps back to its start and the
					// slide repeats.
					SetState(TutorialAnimationManaBarArrow.State.MOVING);	
				}

				break;
			}
		}
	}

	// Animations
	public override void Show()
	{
		base.Show();
		// Both timers are cleared, so a re-shown arrow gets a fresh 100 s allowance and begins a
		// new slide.
		m_animationOverallTimer = 0f;
		m_timer = 0f;

		SetState(TutorialAnimationManaBarArrow.State.MOVING);
	}

	public override void Hide()
	{
		base.Hide();

		SetState(TutorialAnimationManaBarArrow.State.DONE);
	}
		
	//State
	private void SetState(TutorialAnimationManaBarArrow.State state)
	{
		m_state = state;
		// Zeroed on every transition, so each MOVING and WAIT phase measures only its own time.
		m_timer = 0f;

		switch(m_state)
		{
		case TutorialAnimationManaBarArrow.State.INACTIVE:
			{
				break;
			}
			
		case TutorialAnimationManaBarArrow.State.INITIAL:
			{
				// INITIAL never persists: entering it immediately re-enters SetState with HIDDEN.
				SetState(TutorialAnimationManaBarArrow.State.HIDDEN);

				break;
			}
			
			
		case TutorialAnimationManaBarArrow.State.HIDDEN:
			{
				break;
			}


		case TutorialAnimationManaBarArrow.State.MOVING:
			{
				EnableVisuals(true);

				break;
			}


		case TutorialAnimationManaBarArrow.State.WAIT:
			{
				break;
			}

		case TutorialAnimationManaBarArrow.State.DONE:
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

		m_arrow = UnityEx.FindChild(m_screen.transform, "ManaTutorialArrow", true).GetComponent<UISprite>();
		m_arrowInitialPos = m_arrow.transform.localPosition;
		// Only the marker's local position is kept, read once, so later layout changes to the
		// marker are not followed.
		m_arrowDestinationPos = UnityEx.FindChild(m_screen.transform, "ManaTutorialArrowDest", true).transform.localPosition;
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
