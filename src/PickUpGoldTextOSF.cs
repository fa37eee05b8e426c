/*
 * Shows a "+N" gold-pickup label for 1.7 s and then hides it. Show activates the object before it
 * sets the text, so on the first activation Awake has already cached the label. N is the permanent
 * pickup_gold property's modifier at the player's pickup-gold level, cast to int, so a modifier of
 * 12.8 shows "+12". Show then enters SHOWING, Update counts the shared timer up and calls Hide at
 * 1.7 s, and Hide deactivates the object and records DONE.
 */
using UnityEngine;

/// <summary>
/// Pickup gold text
/// </summary>
public class PickUpGoldTextOsf : Osf 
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
		/// Text showing
		/// </summary>
		SHOWING,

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
		1.7f,	//SHOWING,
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
	/// Gold pick up text
	/// </summary>
	private UILabel	m_label;
	#endregion
	#region Methods
	
	/// <summary>
	/// Awake
	/// </summary>
	public void Awake() 
	{
		//Cache widgets
		m_label = UnityEx.FindChild(transform, "Label", false ).GetComponent<UILabel>();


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
		// INITIAL is set only by Awake and waits for Show.
		case State.INITIAL:
			break;
			
		case State.SHOWING:

			//Check timer
			if (m_timer >= STATE_DURATION[(int)State.SHOWING])
			{
				// Deactivation stops Update, so nothing runs in DONE until the next Show resets
				// the timer.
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
		// Because the timer is zeroed here, a second Show while the label is still visible
		// restarts the full 1.7 s.
		m_state = state;
		
		switch (m_state)
		{
		case State.INITIAL:
			break;
			
		case State.SHOWING:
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

		//Set gold pickup text
		m_label.text = string.Format("+{0}", (int)PropertiesManager.m_permanent.GetProperty("pickup_gold").GetModifier(PlayerData.m_pickupGoldLevel));

		//Set new state
		SetState(State.SHOWING);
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
