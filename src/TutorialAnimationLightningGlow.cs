/*
 * Pulses the alpha of one overlay sprite between m_overlayLowestAlpha and 1. MOVING raises it over
 * PULSE_DURATION, and FADE_OUT lowers it over the same span, both with OUT_QUADRATIC easing. Show
 * zeroes the timers and enters MOVING, which enables the sprite. Update then alternates the two
 * phases, while SetState zeroes m_pulseTimer on every transition so each ramp starts at its own
 * beginning. An overall real-time cap, or Hide, leads to DONE, which disables the sprite.
 */
using UnityEngine;

/// <summary>
/// The animation represents the lightning bar overlay pulsing continuously.
/// </summary>
public class TutorialAnimationLightningGlow : TutorialAnimationBase 
{
	//---------------------------------------------- ATTRIBUTES ----------------------------------------------/
	private const float ANIMATION_DURATION = 100f;
	/// <summary>
	/// One full pulse is 2 × 0.5 = 1 s, so the 100 s cap allows about 100 pulses.
	/// </summary>
	private const float PULSE_DURATION = 0.5f;

	private State m_state = State.INACTIVE;
	private UISprite m_lightningBarOverlay = null;

	/// <summary>
	/// Floor of each pulse. At 0, the overlay fully vanishes between peaks.
	/// </summary>
	private float m_overlayLowestAlpha = 0f;


	private float m_animationOverallTimer = 0f;
	private float m_pulseTimer = 0f;
	private float m_lastUpdate = 0f;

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

		// Unscaled real time keeps the pulse running while Time.timeScale is zero.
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
				SetState(TutorialAnimationLightningGlow.State.HIDDEN);

				break;
			}
			
		case State.HIDDEN:
			{
				break;
			}


		case State.MOVING:
			{
				// Checked before this frame's time is added, so DONE is entered one frame after
				// the overall timer crosses the cap.
				if (m_animationOverallTimer >= ANIMATION_DURATION)
				{
					SetState(TutorialAnimationLightningGlow.State.DONE);	
				}

				m_animationOverallTimer += m_dt;

				m_pulseTimer += m_dt;
				// The timer advances before easing, so the first MOVING frame already sits
				// slightly above the floor.
				m_lightningBarOverlay.alpha = Easing.Apply(m_overlayLowestAlpha, 1f, m_pulseTimer, PULSE_DURATION, EasingType.OUT_QUADRATIC);
				
				if (m_pulseTimer >= PULSE_DURATION)
				{
					// FADE_OUT starts with m_pulseTimer at zero, so the fall begins at 1, where
					// the rise ended.
					SetState(TutorialAnimationLightningGlow.State.FADE_OUT);	
				}

				break;
			}


		case State.FADE_OUT:
			{
				if (m_animationOverallTimer >= ANIMATION_DURATION)
				{
					SetState(TutorialAnimationLightningGlow.State.DONE);	
				}

				m_animationOverallTimer += m_dt;

				m_pulseTimer += m_dt;
				// Mirror of the rise with the endpoints swapped.
				m_lightningBarOverlay.alpha = Easing.Apply(1f, m_overlayLowestAlpha, m_pulseTimer, PULSE_DURATION, EasingType.OUT_QUADRATIC);

				if (m_pulseTimer >= PULSE_DURATION)
				{
					// MOVING restarts from the floor, matching where FADE_OUT finished, so the
					// pulse stays continuous.
					SetState(TutorialAnimationLightningGlow.State.MOVING);	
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
		m_pulseTimer = 0f;

		SetState(TutorialAnimationLightningGlow.State.MOVING);
	}

	public override void Hide()
	{
		base.Hide();

		// Update has no DONE branch, so the overlay stays disabled until Show runs again.
		SetState(TutorialAnimationLightningGlow.State.DONE);
	}
		
	//State
	private void SetState(State state)
	{
		m_state = state;
		m_pulseTimer = 0f;

		switch(m_state)
		{
		case State.INACTIVE:
			{
				break;
			}
			
		case State.INITIAL:
			{
				SetState(TutorialAnimationLightningGlow.State.HIDDEN);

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


		case State.FADE_OUT:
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

		// Runs from Awake after base.LoadComponents, so m_screen must already be usable at that
		// point.
		m_lightningBarOverlay = UnityEx.FindChild(m_screen.transform, "LightningTutorialOverlay", true).GetComponent<UISprite>();
	}

	public override void EnableVisuals(bool state)
	{
		base.EnableVisuals(state);
		m_lightningBarOverlay.enabled = state;
	}
		
	//---------------------------------------------- ATTRIBUTE TYPES ----------------------------------------------/
	private enum State 
	{
		INACTIVE,
		INITIAL,
		HIDDEN,
		MOVING,
		FADE_OUT,
		DONE
	}
}
