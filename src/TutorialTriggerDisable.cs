using System.Linq;
using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the player disables the tutorials. Differs from the frame closed one because this one needs a very different ruintine to work
/// </summary>
public class TutorialTriggerDisable : TutorialTriggerBase
{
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
		EventManager.OnDisableTutorials += OnDisableTutorials;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnDisableTutorials -= OnDisableTutorials;
	}
	
	/// <summary>
	/// Fires if the player has the tutorials disabled, then if the tutorial is active.
	/// </summary>
	private void OnDisableTutorials()
	{
		if (m_state == State.ACTIVE)			//if the trigger is active
		{
			if (m_delay > 0)						//and we have a delay set
			{
				m_timer = 0f;							//reset the timer
				m_state = State.DELAY;					//set the delay to delay
			}
			else									//if there is no delay, just fire away.
			{
				RaiseEvent();									
				m_state = State.DONE;
			}
		}
	}
}
