/*
 * Moves a hand sprite from its layout position to a target marker while fading it in and out, then
 * pauses and repeats until hidden. A companion arrow sprite is only shown or hidden along with it.
 * LoadComponents caches both sprites and both endpoints, and Show clears the timers and enters
 * ANIMATING. Update then alternates ANIMATING and WAIT in unscaled real time. The durations and
 * easing are public fields, so they can be tuned per component.
 */
using UnityEngine;

/// <summary>
/// The animation represents an hand pressing a manabar continuously.
/// </summary>
public class TutorialAnimationElemental : TutorialAnimationBase 
{
	//---------------------------------------------- ATTRIBUTES ----------------------------------------------/
	private State m_state = State.INACTIVE;
	private UISprite m_hand = null;
	private UISprite m_arrow = null;
	private Vector3 m_startPosition = Vector3.zero;
	private Vector3 m_endPosition = Vector3.zero;

	private float m_movementTimer = 0f;
	/// <summary>
	/// Progress within the current fade-in or fade-out. UpdateAlpha clears it in the hold band
	/// between the two.
	/// </summary>
	private float m_fadeTimer = 0f;
	private float m_waitTimer = 0f;

	private float m_lastUpdate = 0f;
	private float m_dt;

	/// <summary>
	/// With these defaults a cycle is 1 s of movement plus 0.25 s of wait. The hand fades in over
	/// the first 0.25 s and fades out once the movement timer passes 0.75 s.
	/// </summary>
	public float m_fadeDuration = 0.25f;
	public float m_waitDuration = 0.25f;
	public float m_totalDuration = 1f;

	public EasingType m_movementEasing = EasingType.LINEAR;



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

	// FSM
	public override void Update()
	{
		base.Update();

		m_dt = Time.realtimeSinceStartup - m_lastUpdate;
		m_lastUpdate = Time.realtimeSinceStartup;

		switch (m_state)
		{
		case State.INACTIVE:
		{
			// Do nothing
			break;
		}

		case State.ANIMATING:
			{
				// Alpha is chosen from m_movementTimer before UpdateMovement advances it, so the
				// fade windows trail the movement by one frame.
				UpdateAlpha();
				UpdateMovement();

				// The test is strict and comes after UpdateMovement, so the last position written
				// in a cycle uses a time past m_totalDuration.
				if (m_movementTimer > m_totalDuration)
				{
					SetState(TutorialAnimationElemental.State.WAIT);	
				}

				break;
			}

		case State.WAIT:
			{
				m_waitTimer += m_dt;

				if (m_waitTimer >= m_waitDuration)
				{
					SetState(TutorialAnimationElemental.State.ANIMATING);	
				}

				break;
			}
		}
	}

	// Animations
	public override void Show()
	{
		base.Show();

		// Reset zeroes all three timers before the visuals appear, so each Show starts a fresh
		// fade-in.
		Reset();
		EnableVisuals(true);
		SetState(TutorialAnimationElemental.State.ANIMATING);
	}

	public override void Hide()
	{
		base.Hide();
	
		EnableVisuals(false);
		SetState(TutorialAnimationElemental.State.INACTIVE);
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

		case State.ANIMATING:
			{
				m_movementTimer = 0;
				break;
			}

		case State.WAIT:
			{
				m_waitTimer = 0;
				// Snaps the hand back to its start for the pause. Alpha is not touched here.
				m_hand.transform.localPosition = m_startPosition;
				break;
			}
		}
	}
		
	
	// Layout
	public override void LoadComponents()
	{
		base.LoadComponents();

		// Assigns the base class's m_container, which scopes the next three lookups to the
		// TutorialElemental branch.
		m_container = UnityEx.FindChild(m_screen.transform, "TutorialElemental", true).gameObject;
		m_hand = UnityEx.FindChild(m_container.transform, "HandManaOneFinger", true).GetComponent<UISprite>();
		m_arrow = UnityEx.FindChild(m_container.transform, "ArrowManaOneFinger", true).GetComponent<UISprite>();
		m_startPosition = m_hand.transform.localPosition;
		m_endPosition = UnityEx.FindChild(m_container.transform, "HandManaTarget", true).localPosition;

		m_hand.enabled = false;
		m_arrow.enabled = false;
	}

	public override void EnableVisuals(bool state)
	{
		base.EnableVisuals(state);

		m_arrow.enabled = state;
		m_hand.enabled = state;
	}

	public override void UpdateMovement()
	{
		base.UpdateMovement();

		m_movementTimer += m_dt;

		m_hand.transform.localPosition = Easing.Apply(m_startPosition, m_endPosition, m_movementTimer, m_totalDuration, m_movementEasing);	
	}

	private void UpdateAlpha()
	{
		// The branches are tested in order, so if twice m_fadeDuration exceeds m_totalDuration,
		// the fade-in wins in the overlap. Example with defaults: at a timer of 0.1 s the hand
		// fades in, 0.5 s falls in the hold band, and 0.8 s fades out.
		if (m_movementTimer < m_fadeDuration)
		{
			m_fadeTimer += m_dt;
			m_hand.alpha = Easing.Apply(0f, 1f, m_fadeTimer, m_fadeDuration, EasingType.IN_OUT_QUADRATIC);
		}
		else if (m_movementTimer > (m_totalDuration - m_fadeDuration))
		{
			m_fadeTimer += m_dt;
			m_hand.alpha = Easing.Apply(1f, 0f, m_fadeTimer, m_fadeDuration, EasingType.IN_OUT_QUADRATIC);
		}
		else if (m_fadeTimer != 0f)
		{
			// Clearing here makes the fade-out begin from zero rather than from where the fade-in
			// stopped.
			m_fadeTimer = 0f;
		}
	}

	public override void UpdateVisuals()
	{
		base.UpdateVisuals();
	}

	public override void Reset()
	{
		base.Reset();

		m_movementTimer = 0;
		m_fadeTimer = 0f;
		m_waitTimer = 0f;
	}

	//---------------------------------------------- ATTRIBUTE TYPES ----------------------------------------------/
	private enum State
	{
		INACTIVE,
		ANIMATING,
		WAIT
	}

}
