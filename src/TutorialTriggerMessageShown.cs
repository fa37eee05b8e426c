using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when a message frame is shown.
/// </summary>
public class TutorialTriggerMessageShown : TutorialTriggerBase
{
	/// <summary>
	/// Reference to the message that has to be fired to raise this event
	/// </summary>
	public TutorialMessage m_message;
	
	/// <summary>
	/// Defines what happens when the class awakes.
	/// </summary>
	override public void Awake () {base.Awake();}
	
	/// <summary>
	/// Defines what happens when the class starts.
	/// </summary>
	override public void Start () {base.Start();}
	
	/// <summary>
	/// Defines what happens when the class is enabled.
	/// </summary>
	override public void OnEnable () 
	{
		base.OnEnable();
		EventManager.OnTutorialMessageShown += OnMessageShown;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnTutorialMessageShown -= OnMessageShown;
	}
	
	/// <summary>
	/// Whenever a tutorial message is shown 
	/// </summary>
	/// <param name="message">TutorialMessage reference that has been shown.</param>
	private void OnMessageShown(TutorialMessage message)
	{
		if (m_state == State.ACTIVE && m_message != null && m_message == message)	//if the trigger is active and its message was shown
		{
			if (m_delay > 0)						//and we have a delay set
			{
				m_timer = 0f;							//reset the timer
				m_state = State.DELAY;					//set the delay to delay
			}
			else									//if there is no delay, just fire away.
			{
				RaiseEvent();										
			}
		}
	}
}
