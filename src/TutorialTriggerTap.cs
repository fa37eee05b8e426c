using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the user has tapped somewhere
/// </summary>
public class TutorialTriggerTap : TutorialTriggerBase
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
		EventManager.OnInputOneVector += OnInputOneVector;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnInputOneVector -= OnInputOneVector;
	}
	
	/// <summary>
	/// Listens to the input one vector player input, to know when the user's done tapping
	/// </summary>
	/// <param name="pos">Position of the tap</param>
	private void OnInputOneVector(Vector3 pos)
	{
		if (m_state == State.ACTIVE)						//if the trigger state is active
		{
			if (m_delay > 0)									//and we have a delay set
			{
				m_timer = 0f;										//reset the timer
				m_state = State.DELAY;								//set the delay to delay
			}
			else												//if there is no delay, just fire away.
			{
				RaiseEvent();				
				m_state = State.DONE;						
			}
		}
	}
}
