/*
 * Plays the victory animation as a timed state machine run from Update. The victory text's parent
 * scales up to 2.0 and settles at 0.8, then the rays fade in to 0.6 alpha and keep spinning until
 * Hide. Show resets the widgets through SetState(INITIAL), and every SetState call zeroes the
 * shared timer that Update advances and compares with STATE_DURATION. That table is indexed by the
 * State value cast to int, so its entries must stay in enum order.
 */
using UnityEngine;

/// <summary>
/// Victory onscreen feedback
/// </summary>
public class BattleEndVictoryOsf : Osf 
{
	//----------------------------------------------------------------------------------------------------------------
	#region Constants

	/// <summary>
	/// Victory text max scale
	/// </summary>
	private const float TEXT_MAX_SCALE = 2.0f;

	/// <summary>
	/// Victory text min scale
	/// </summary>
	private const float TEXT_MIN_SCALE = 0.8f;

	/// <summary>
	/// Rays spin speed
	/// </summary>
	private const float ROTATION_SPEED = 1.0f;

	#endregion
	#region Structures

	/// <summary>
	/// OSF states
	/// </summary>
	private enum State : int
	{
		/// <summary>
		/// Initial state
		/// </summary>
		INITIAL	= 0,

		/// <summary>
		/// Scale up victory text
		/// </summary>
		TEXT_SCALE_UP,

		/// <summary>
		/// Scale down victory text
		/// </summary>
		TEXT_SCALE_DOWN,

		/// <summary>
		/// Fade in victory rays
		/// </summary>
		RAYS_FADE_IN,

		/// <summary>
		/// Spin victory rays
		/// </summary>
		RAYS_SPIN,

		/// <summary>
		/// Done state
		/// </summary>
		DONE,
	}

	/// <summary>
	/// State duration
	/// </summary>
	private static readonly float[] STATE_DURATION = new float[]
	{
		0.0f,	//INITIAL	= 0,
		0.5f,	//TEXT_SCALE_UP,
		0.25f,	//TEXT_SCALE_DOWN,
		0.25f,	//RAYS_FADE_IN,
		1.5f,	//RAYS_SPIN,
		0.0f,	//DONE,
	};

	#endregion
	#region Members

	/// <summary>
	/// Current state
	/// </summary>
	private State		m_state;

	/// <summary>
	/// State timer
	/// </summary>
	private float		m_timer;

	/// <summary>
	/// Victory text sprite
	/// </summary>
	private UISprite	m_VictorySprite;

	/// <summary>
	/// Victory rays sprite
	/// </summary>
	private UISprite	m_beamOne;

	#endregion
	#region Methods

	/// <summary>
	/// Awake
	/// </summary>
	public void Awake()
	{
		//Cache widgets
		m_VictorySprite	= UnityEx.FindChild(transform, "VictorySprite", false).GetComponent<UISprite>();
		m_beamOne		= UnityEx.FindChild(transform, "BeamOne", false).GetComponent<UISprite>();
	}

	/// <summary>
	/// Update
	/// </summary>
	public void Update() 
	{
		//Update timer
		m_timer += Time.deltaTime;

		//Update current state
		switch (m_state)
		{
		case State.INITIAL:
			// INITIAL draws nothing and is left on the first Update after Show, so the hidden,
			// shrunken setup from SetState lasts one frame and the scale-up starts from a timer of
			// zero.
			SetState(State.TEXT_SCALE_UP);
			break;

		// Scale is written to the sprite's parent, so everything under that parent grows with the
		// text, from 0 to TEXT_MAX_SCALE over 0.5 s.
		case State.TEXT_SCALE_UP:

			//scale victory text up
			m_VictorySprite.transform.parent.localScale = Vector3.one * Easing.Apply(0.0f, TEXT_MAX_SCALE, m_timer, STATE_DURATION[(int)m_state], EasingType.IN_OUT_CUBIC);

			if (m_timer >= STATE_DURATION[(int)m_state])
			{
				// SetState zeroes the timer, so any overshoot is dropped: a timer of 0.52 s here
				// starts the next state at 0, not 0.02.
				SetState(State.TEXT_SCALE_DOWN);
			}
			break;

		// Shrinks from 2.0 to 0.8 over 0.25 s. No later state touches the scale, so 0.8 is the
		// text's resting size.
		case State.TEXT_SCALE_DOWN:

			//scale victory text down
			m_VictorySprite.transform.parent.localScale = Vector3.one * Easing.Apply(TEXT_MAX_SCALE, TEXT_MIN_SCALE, m_timer, STATE_DURATION[(int)m_state], EasingType.IN_OUT_CUBIC);

			if (m_timer >= STATE_DURATION[(int)m_state])
			{
				SetState(State.RAYS_FADE_IN);
			}
			break;

		// The rays fade from 0 to 0.6 alpha over 0.25 s and already rotate 1 degree about z each
		// frame, so the spin starts together with the fade.
		case State.RAYS_FADE_IN:

			//fade in beam
			m_beamOne.alpha	= Easing.Apply(0.0f, 0.6f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);

			//spin beam
			m_beamOne.transform.Rotate(new Vector3(0.0f, 0.0f, ROTATION_SPEED));

			if (m_timer >= STATE_DURATION[(int)m_state])
			{
				SetState(State.RAYS_SPIN);
			}
			break;

		// There is no exit check here: the rays spin until Hide moves the machine to DONE.
		case State.RAYS_SPIN:

			//spin beam
			m_beamOne.transform.Rotate(new Vector3(0.0f, 0.0f, ROTATION_SPEED));
			break;

		case State.DONE:
			break;
		}
	}

	/// <summary>
	/// Set OSF state.
	/// </summary>
	/// <param name="state">New state.</param>
	private void SetState(State state)
	{
		//Set new state
		m_state = state;
		m_timer = 0.0f;

		switch (m_state)
		{
		// Hides both sprites and shrinks the text parent to 0.001, so nothing is visible before
		// the scale-up writes its first value.
		case State.INITIAL:
			//Initiate diplay variables
			m_beamOne.alpha	= 0.0f;
			m_VictorySprite.alpha = 0.0f;
			m_VictorySprite.transform.parent.localScale = new Vector3(0.001f, 0.001f, 0.001f);
			break;

		case State.TEXT_SCALE_UP:
			m_VictorySprite.alpha = 1.0f;
			break;

		case State.TEXT_SCALE_DOWN:
			m_VictorySprite.alpha = 1.0f;
			break;

		case State.RAYS_FADE_IN:
			break;

		case State.RAYS_SPIN:
			// Pins the rays to exactly the fade's end value, whatever the last fade frame wrote.
			m_beamOne.alpha	= 0.6f;
			break;

		case State.DONE:
			break;
		}
	}

	/// <summary>
	/// Show OSF
	/// </summary>
	public override void Show()
	{
		//Call base implementation
		base.Show();

		//Set new state
		SetState(State.INITIAL);
	}

	/// <summary>
	/// Hide OSF
	/// </summary>
	public override void Hide()
	{
		//Call base implementation
		base.Hide();

		//Set new state
		SetState(State.DONE);
	}

	#endregion
}
