using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the user uses the lightning tool.
/// </summary>
public class TutorialTriggerUsedLightning : TutorialTriggerBase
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
		EventManager.OnInputThreeVector += OnInputThreeVector;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnInputThreeVector -= OnInputThreeVector;
	}
	
	/// <summary>
	/// Listens to the input three vector player input, to know when the user has used the lightning
	/// </summary>
	/// <param name="point">Position of the input</param>
	private void OnInputThreeVector(Vector3 point)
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
