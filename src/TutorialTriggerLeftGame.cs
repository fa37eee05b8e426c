using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the player died.
/// </summary>
public class TutorialTriggerLeftGame : TutorialTriggerBase
{
	/// <summary>
	/// Holds the position of the battle that will trigger the event.
	/// </summary>
	public int m_battleIndex;
	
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
		EventManager.OnPlayerDied += OnPlayerDied;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnPlayerDied -= OnPlayerDied;
	}
	
	/// <summary>
	/// Called whenever the player has died in battle.
	/// </summary>
	private void OnPlayerDied()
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
