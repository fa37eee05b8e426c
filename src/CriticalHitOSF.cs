/*
 * Pops up critical-hit text. Show activates the object and enters SCALING, where Update grows the
 * label from 35 to 70 with an out-cubic ease over 0.4 s. FADE_OUT then lowers its alpha from 1 to
 * 0 over 0.2 s and calls Hide. Hide first enters DONE, which restores scale 35 and alpha 1 for the
 * next Show, and then deactivates the object. A battle-over event also hides the popup, through a
 * handler that is registered only while the object is enabled.
 */
using UnityEngine;

/// <summary>
/// Critical hit onscreen feedback
/// </summary>
public class CriticalHitOsf : Osf 
{
	//----------------------------------------------------------------------------------------------------------------
	#region Constants
	
	/// <summary>
	/// Label min size
	/// </summary>
	private const float LABEL_MIN_SIZE = 35.0f;

	/// <summary>
	/// Label max size
	/// </summary>
	private const float LABEL_MAX_SIZE = 70.0f;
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
		/// Scaling state
		/// </summary>
		SCALING,
		
		/// <summary>
		/// Fading state
		/// </summary>
		FADE_OUT,
		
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
		0.4f,	//SCALING	= 1,
		0.2f,	//FADE_OUT,
		0.0f,	//DONE,
	};
	
	#endregion
	#region Members
	
	/// <summary>
	/// Current state
	/// </summary>
	private State	m_state;
	
	/// <summary>
	/// State timer
	/// </summary>
	private float	m_timer;
	
	/// <summary>
	/// Label widget
	/// </summary>
	private UILabel	m_labelFront;
	
	#endregion
	#region Methods
	
	/// <summary>
	/// Awake
	/// </summary>
	public void Awake() 
	{
		//Cache widgets
		m_labelFront	= UnityEx.FindChild(transform, "Label", false ).GetComponent<UILabel>();
		
		//Set OSF inital state
		SetState(State.INITIAL);
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start() 
	{
		
	}
	
	public void OnEnable()
	{
		// The handler is registered only while enabled. Hide deactivates the object, so OnDisable
		// removes the handler and a battle end reaches only a visible popup.
		EventManager.OnBattleOver += OnBattleOver;
	}
	
	public void OnDisable()
	{
		EventManager.OnBattleOver -= OnBattleOver;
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
			break;
			
		case State.SCALING:
			//Scale effect
			if (m_timer >= STATE_DURATION[(int)m_state])
			{
				// On the frame the timer passes 0.4 s the scale is not written, so the label keeps
				// the previous frame's scale.
				SetState(State.FADE_OUT);
			}
			// Animate scale
			else
			{
				m_labelFront.transform.localScale = (Vector3.one * Easing.Apply(LABEL_MIN_SIZE, LABEL_MAX_SIZE, m_timer, STATE_DURATION[(int)m_state], EasingType.OUT_CUBIC));
			}
			break;
			
		case State.FADE_OUT:
			//Fade effect
			if (m_timer >= STATE_DURATION[(int)m_state])
			{
				// The final alpha frame is likewise skipped, and Hide then resets alpha to 1
				// through DONE.
				Hide();
			}
			else
			{
				m_labelFront.alpha	= Easing.Apply(1.0f, 0.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);
			}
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
		m_timer = 0.0f;
		m_state = state;
		
		//Take action on new state
		switch (m_state)
		{
		case State.INITIAL:
			break;
			
		case State.SCALING:
			break;
			
		case State.FADE_OUT:
			break;
			
		case State.DONE:
			// SCALING and FADE_OUT set nothing on entry, so the next popup relies on this reset to
			// start opaque at size 35.
			m_labelFront.transform.localScale = Vector3.one * LABEL_MIN_SIZE;
			m_labelFront.alpha = 1.0f;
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
		SetState(State.SCALING);
	}
	
	/// <summary>
	/// Hide OSF
	/// </summary>
	public override void Hide()
	{
		//Set new state
		SetState(State.DONE);
		
		//Call base implementation
		base.Hide();
	}
	
	
	public void OnBattleOver(BattleManager battle)
	{
		// Ending a battle removes the popup at once and skips any remaining scale or fade.
		Hide ();
	}
	#endregion
}
