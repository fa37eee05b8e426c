/*
 * Adds a separately animated shield image to the pickup indicator. Every override first runs the
 * BasePickupOSF step and then, if a "Shield" component exists, drives that component. Enter fades
 * it in and pulses its scale, Signal dips its alpha, Hide fades it out, and HideImmidiately hides
 * it at once. Update finishes the exit: once the HIDE sequence has run for the exit time, it hides
 * the shield and sets the sequence to NONE.
 */
using UnityEngine;

/// <summary>
/// Pickup OSF shield
/// </summary>
public class PickupOSFShield : BasePickupOSF 
{
	//----------------------------------------------------------------------------------------------------------------
	#region Constants
	
	// Shield enter constants

	/// <summary>
	/// Shield enter alpha start
	/// </summary>
	private const float SHIELD_ENTER_ALPHA_START	= 0.0f;

	/// <summary>
	/// Shield enter alpha end
	/// </summary>
	private const float SHIELD_ENTER_ALPHA_END		= 1.0f;

	/// <summary>
	/// Shield enter alpha time
	/// </summary>
	private const float SHIELD_ENTER_ALPHA_TIME		= 0.5f;

	/// <summary>
	/// Shield enter alpha delay
	/// </summary>
	private const float SHIELD_ENTER_ALPHA_DELAY	= 0.15f;

	/// <summary>
	/// Shield enter easing
	/// </summary>
	private const EasingType SHIELD_ENTER_EASING	= EasingType.LINEAR;

	// Shield pulse constants

	/// <summary>
	/// Shield pulse scale
	/// </summary>
	private const float SHIELD_PULSE_SCALE = 1.1f;

	/// <summary>
	/// Shield pulse time
	/// </summary>
	private const float SHIELD_PULSE_TIME = 0.75f;

	/// <summary>
	/// Shield pulse delay
	/// </summary>
	private const float SHIELD_PULSE_DELAY = 0.15f;

	/// <summary>
	/// Shield pulse easing
	/// </summary>
	private const EasingType SHIELD_PULSE_EASING = EasingType.IN_OUT_SINE;

	// Shield signal constants

	/// <summary>
	/// Shield signal time
	/// </summary>
	private const float SHIELD_SIGNAL_TIME = 0.167f;

	/// <summary>
	/// Shield signal easing
	/// </summary>
	private const EasingType SHIELD_SIGNAL_EASING = EasingType.LINEAR;

	// Shield exit constants

	/// <summary>
	/// Shield exit time
	/// </summary>
	private const float SHIELD_EXIT_TIME = 0.25f;

	/// <summary>
	/// Shield exit easing
	/// </summary>
	private const EasingType SHIELD_EXIT_EASING = EasingType.LINEAR;

	#endregion

	#region Methods

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start () 
	{
		base.Start();

		// The id is assigned after base.Start, so this value is the one in effect afterwards.
		m_osf_id = "OSFPickupShield";
	}

	/// <summary>
	/// Enter this osf
	/// </summary>
	protected override void ShowEnter()
	{
		base.ShowEnter();

		//With pickup shield, there are no down or up labels, only the image of the shield. Must animate separately.
		if( this.m_osf_components.ContainsKey("Shield"))
		{
			//Fade in shield and pulse its scale
			m_osf_components["Shield"].Fade(SHIELD_ENTER_ALPHA_START, SHIELD_ENTER_ALPHA_END, SHIELD_ENTER_ALPHA_TIME, SHIELD_ENTER_ALPHA_DELAY, SHIELD_ENTER_EASING);
			// The scale runs from the component's start scale to 1.1 times that value over 0.75 s
			// with a sine ease, so a start scale of 2 reaches 2.2. The scale waits 0.15 s, as the
			// fade does.
			m_osf_components["Shield"].Scale(m_osf_components["Shield"].m_start_scale, m_osf_components["Shield"].m_start_scale * SHIELD_PULSE_SCALE, SHIELD_PULSE_TIME, SHIELD_PULSE_DELAY, SHIELD_PULSE_EASING, 0, true);
		}
	}

	/// <summary>
	/// Signal this osf
	/// </summary>
	public override void Signal()
	{
		//Call basee Signal
		base.Signal ();

		//Children of PickupShield must implement their own signal function
		if( this.m_osf_components.ContainsKey("Shield"))
		{
			// Signal lowers the alpha from 1 to 0.5 over 0.167 s.
			m_osf_components["Shield"].Fade(	1.0f, 0.5f, SHIELD_SIGNAL_TIME, 0.0f, SHIELD_SIGNAL_EASING, 0, true );
		}
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide()
	{
		//Call base Hide function
		base.Hide();

		//Children of PickupShield  must implement their own hide function
		if( this.m_osf_components.ContainsKey("Shield"))
		{
			// Starting from the widget's current alpha avoids a jump: after a Signal that left it
			// at 0.5, the fade runs from 0.5 to 0 over 0.25 s.
			m_osf_components["Shield"].Fade(this.m_osf_components["Shield"].m_widget.alpha, 0.0f, SHIELD_EXIT_TIME, 0.0f, SHIELD_EXIT_EASING);
		}
	}	

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	public override void OnEnable()
	{
		//Parent method
		base.OnEnable();

	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	public override void OnDisable()
	{
		//Parent method
		base.OnDisable();


	}	

	/// <summary>
	/// Hide osf immediately
	/// </summary>
	public override void HideImmidiately()
	{
		//Call base method
		base.HideImmidiately();

		//Hide shield element
		if( this.m_osf_components.ContainsKey("Shield"))
		{
			// Hides the shield with no fade.
			m_osf_components["Shield"].Hide();
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		// Call parent implementation
		base.Update();

		// Check if new state is needed
		if( this.m_sequence == PickupOSFSequence.HIDE )
		{
			// Shield give an extra bit of buffer to fade out
			if( Time.time > this.m_sequence_start_time + SHIELD_EXIT_TIME )
			{
				//Hide shield after L/R osf's are done with their OSF's
				if( this.m_osf_components.ContainsKey("Shield"))
				{
					// Waits until SHIELD_EXIT_TIME (0.25 s, the length of the exit fade) after
					// m_sequence_start_time, so a sequence that started at 10.0 s hides the shield
					// after 10.25 s. Setting NONE afterwards stops this check from firing on later
					// frames.
					this.m_osf_components["Shield"].Hide();
				}
				
				// Reset state to None
				this.m_sequence = PickupOSFSequence.NONE;
			}
		}
	}

	#endregion
}
