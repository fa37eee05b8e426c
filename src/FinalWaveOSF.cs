/*
 * Shows the final-wave text, a front and a back label, by fading both in, holding, and fading both
 * out. Show activates the object, and the first activation runs Awake, which caches the labels and
 * zeroes their alphas; Show then enters FADE_IN. Update advances the shared timer, which every
 * SetState call zeroes, through SHOWING and FADE_OUT until Hide deactivates the object and records
 * DONE. STATE_DURATION is indexed by the State value cast to int, so its entries follow enum
 * order.
 */
using UnityEngine;

/// <summary>
/// final wave OSF
/// </summary>
public class FinalWaveOsf : Osf 
{
	//----------------------------------------------------------------------------------------------------------------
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
		/// final wave text front fade in
		/// </summary>
		FADE_IN,
		
		/// <summary>
		/// final wave text front and text back showing
		/// </summary>
		SHOWING,
		
		/// <summary>
		/// final wave text front fade out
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
		0.5f,	//FADE_IN,
		1.0f,	//SHOWING,
		0.5f,	//FADE_OUT,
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
	/// final wave text front
	/// </summary>
	private UILabel	m_labelFront;
	
	/// <summary>
	/// final wave text back
	/// </summary>
	private UILabel	m_labelBack;
	
	#endregion
	#region Methods
	
	/// <summary>
	/// Awake
	/// </summary>
	public void Awake() 
	{
		//Cache widgets
		m_labelFront	= UnityEx.FindChild(transform, "FrontLabel", false ).GetComponent<UILabel>();
		m_labelBack		= UnityEx.FindChild(transform, "BackLabel", false ).GetComponent<UILabel>();
		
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
		
	}
	
	public void OnDisable()
	{
		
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
		// INITIAL waits for Show.
		case State.INITIAL:
			break;
			
		// Both labels get the same alpha every frame, rising from 0 to 1 over the FADE_IN
		// duration.
		case State.FADE_IN:
			
			//Fade in text front
			m_labelFront.alpha	= Easing.Apply(0.0f, 1.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);
			m_labelBack.alpha	= Easing.Apply(0.0f, 1.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);
			
			//Check timer
			if (m_timer >= STATE_DURATION[(int)State.FADE_IN])
			{
				SetState(State.SHOWING);
			}
			break;
			
		case State.SHOWING:
			
			//Check timer
			if (m_timer >= STATE_DURATION[(int)State.SHOWING])
			{
				SetState(State.FADE_OUT);
			}
			break;
			
		// Both labels fall from 1 to 0 together.
		case State.FADE_OUT:
			
			//Fade out text front
			m_labelFront.alpha	= Easing.Apply(1.0f, 0.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);
			m_labelBack.alpha	= Easing.Apply(1.0f, 0.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);
			
			//Check timer
			if (m_timer >= STATE_DURATION[(int)State.FADE_OUT])
			{
				// Hide deactivates the object, which stops Update, and enters DONE. DONE resets
				// nothing, so the labels keep their last faded alpha until the next FADE_IN writes
				// over it.
				Hide();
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
		
		switch (m_state)
		{
		// Only Awake enters INITIAL; later Shows rely on FADE_IN's first frame to set the alpha.
		case State.INITIAL:
			
			//Initiate labels
			m_labelBack.alpha	= 0.0f;
			m_labelFront.alpha	= 0.0f;
			break;
			
		case State.FADE_IN:
			break;
			
		case State.SHOWING:
			break;
			
		case State.FADE_OUT:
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
		SetState(State.FADE_IN);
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
