using System;
using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when a wave starts
/// </summary>
public class TutorialTriggerWaveStart : TutorialTriggerBase
{
	/// <summary>
	/// Holds the position of the battle that will trigger the event.
	/// </summary>
	public int m_battleIndex;
	
	/// <summary>
	/// Holds the wave whose start will trigger the event.
	/// </summary>
	public string m_waveId;
	
	/// <summary>
	/// Holds the command to run when the trigger is raised.
	/// </summary>
	public TutorialCommand m_command;
	
	// the tutorial command list
	public enum TutorialCommand
	{
		FILL_MANA,				// fill the mana bar to the set ammount
		FILL_LIGHTNING,			// fill the lightning bar
		NONE					// do nothing at all
	}
	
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
		EventManager.OnWaveStarted += OnWaveStarted;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnWaveStarted -= OnWaveStarted;
	}
	
	/// <summary>
	/// Called when the wave starts.
	/// </summary>
	/// <param name="id">ID of the wave.</param>
	private void OnWaveStarted(String id)
	{
		if (m_state == State.ACTIVE && id == m_waveId)					//if the trigger is on and it's the wave we're expecting
		{
			if (m_delay > 0)										//and we have a delay set
			{
				m_timer = 0f;											//reset the timer
				m_state = State.DELAY;									//set the delay to delay
			}
			else													//if there is no delay, just fire away.
			{
				RaiseEvent();									
			}
		}
	}
	
	/// <summary>
	/// Raises when the trigger has something to output
	/// </summary>
	override protected void RaiseEvent()
	{
		base.RaiseEvent ();
		PlayerManager player = FindObjectOfType (typeof(PlayerManager)) as PlayerManager;
	}
}
