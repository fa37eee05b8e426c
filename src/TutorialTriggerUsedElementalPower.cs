using System;
using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the user taps the screen to use the elemental power.
/// </summary>
public class TutorialTriggerUsedElementalPower : TutorialTriggerBase
{
	/// <summary>
	/// Holds the position of the battle that will trigger the event.
	/// </summary>
	public int m_battleIndex;
	
	/// <summary>
	/// Holds the ID for the wave to fire if the wave needs to be spawned manually.
	/// </summary>
	public string m_nextWaveId;
	
	/// <summary>
	/// Holds the command to run when the trigger is raised.
	/// </summary>
	public TutorialCommand m_command;
	
	// the tutorial command list
	public enum TutorialCommand
	{
		FILL_MANA,				// fill the mana bar to the set ammount
		FILL_LIGHTNING,			// fill the lightning bar
		NONE,					// do nothing at all
		SPAWN_WAVE				// spawns the wave with the tutorial ID;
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
		EventManager.OnInputTwoVector += OnInputTwoVector;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnInputTwoVector -= OnInputTwoVector;
	}
	
	/// <summary>
	/// Listens to the input two vector player input, to know when the user has used the elemental power
	/// </summary>
	/// <param name="start">Start position of the input</param>
	/// <param name="end">End position of the input</param>
	private void OnInputTwoVector(Vector3 start, Vector3 end)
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
		
		switch (m_command)															//check which command we have set
		{
		case TutorialCommand.SPAWN_WAVE: 											//if we need to spawn a wave
			if (m_nextWaveId != null && m_nextWaveId != String.Empty)						//and we have a wave ID
			{
				(FindObjectOfType (typeof(BattleManager)) as BattleManager).m_spawner.SpawnWaveByID(m_nextWaveId); //spawn the wave we need
			}
			break;
		}
	}
}
