/*
 * Shows the battle-start banner with the current battle number by fading it in, holding it and
 * fading it out. Show(BattleManager) stores the manager and then activates the object; the first
 * activation runs Awake, which caches the widgets before SetState(FADE_IN) uses them. Update
 * advances the shared timer through SHOWING and FADE_OUT and then calls Hide, whose DONE state
 * zeroes both alphas. Only this Show overload starts the sequence; the parameterless Osf.Show only
 * activates the object and leaves the state unchanged.
 */
using UnityEngine;

/// <summary>
/// Battle start OSF
/// </summary>
public class BattleStartOsf : Osf 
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
		/// Battle start text front fade in
		/// </summary>
		FADE_IN,

		/// <summary>
		/// Battle start text front and text back showing
		/// </summary>
		SHOWING,

		/// <summary>
		/// Battle start text front fade out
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
	/// Battle index text front
	/// </summary>
	private UILabel m_battleIndexFront;

	/// <summary>
	/// Battle start text front
	/// </summary>
	private UISprite	m_battleStartFront;
	
	/// <summary>
	/// Battle manager reference
	/// </summary>
	private BattleManager m_battleManager;
	
	#endregion
	#region Methods
	
	/// <summary>
	/// Awake
	/// </summary>
	public void Awake() 
	{
		//Cache widgets
		m_battleIndexFront	= UnityEx.FindChild(transform, "BattleIndexFrontLabel", false ).GetComponent<UILabel>();
		m_battleStartFront	= UnityEx.FindChild(transform, "BattleStartFrontLabel", false ).GetComponent<UISprite>();
		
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
		// INITIAL waits for Show; nothing in Update advances it.
		case State.INITIAL:
			break;
			
		case State.FADE_IN:
			//Fade in text front
			m_battleIndexFront.alpha = Easing.Apply(0.0f, 1.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);
			m_battleStartFront.alpha = Easing.Apply(0.0f, 1.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);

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
			
		case State.FADE_OUT:
			//Fade out text front
			m_battleIndexFront.alpha = Easing.Apply(1.0f, 0.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);
			m_battleStartFront.alpha = Easing.Apply(1.0f, 0.0f, m_timer, STATE_DURATION[(int)m_state], EasingType.LINEAR);
			
			//Check timer
			if (m_timer >= STATE_DURATION[(int)State.FADE_OUT])
			{
				// Hide deactivates the object, which stops Update, and enters DONE.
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
		// Awake enters INITIAL, so both widgets stay transparent until FADE_IN raises them.
		case State.INITIAL:
			//Initiate labels
			m_battleIndexFront.alpha = 0.0f;
			m_battleStartFront.alpha = 0.0f;
			break;
			
		case State.FADE_IN:
			// The text is the localized BATTLE string followed by the number, so battle 7 gives
			// that string plus " 7". This reads m_battleManager, so Show must store the manager
			// before entering FADE_IN.
			m_battleIndexFront.text = string.Format("{0} {1}", StringManager.Instance.GetString("BATTLE"), m_battleManager.m_currentBattle.ToString());
			I18NManager.instance.LocalizeLabel(m_battleIndexFront);


			// From battle 100 upward the number label is hidden and only the battle-start sprite
			// fades. Below 100 the label is set active again, because SetActive(false) would
			// otherwise persist into later battles.
			if(m_battleManager.m_currentBattle >= 100)
			{
				m_battleIndexFront.gameObject.SetActive(false);
			}
			else
			{
				m_battleIndexFront.gameObject.SetActive(true);
			}

			break;
			
		case State.SHOWING:
			break;
			
		case State.FADE_OUT:
			break;
			
		// DONE zeroes both alphas, so a later FADE_IN starts from transparent whatever FADE_OUT's
		// last frame wrote.
		case State.DONE:
			//Initiate labels
			m_battleIndexFront.alpha = 0.0f;
			m_battleStartFront.alpha = 0.0f;
			break;
		}
	}
	
	/// <summary>
	/// Show OSF
	/// </summary>
	public override void Show( BattleManager battle)
	{
		//Store reference
		m_battleManager = battle;
		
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
