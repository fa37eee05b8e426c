using System;
using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when a wave ends
/// </summary>
public class TutorialTriggerWaveOver : TutorialTriggerBase
{
	/// <summary>
	/// Holds the position of the battle that will trigger the event.
	/// </summary>
	public int m_battleIndex;
	
	/// <summary>
	/// Holds the wave whose end will trigger the event.
	/// </summary>
	public string m_waveId;
	
	/// <summary>
	/// Holds the command to run when the trigger is raised.
	/// </summary>
	public TutorialCommand m_command;
	
	/// <summary>
	/// Holds the name of the next wave to be fired
	/// </summary>
	public string m_nextWaveId;
	
	// the tutorial command list
	public enum TutorialCommand
	{
		FILL_MANA,				// fill the mana bar to the set ammount
		FILL_LIGHTNING,			// fill the lightning bar
		NONE					// do nothing at all
	}
	
	/// <summary>
	/// Utility reference to the battle manager.
	/// </summary>
	private BattleManager m_battle;
	
	/// <summary>
	/// Defines what happens when the class awakes.
	/// </summary>
	override public void Awake () 
	{
		base.Awake();
		m_battle = FindObjectOfType(typeof(BattleManager)) as BattleManager;
	}
	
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
		EventManager.OnWaveEnded += OnWaveEnded;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnWaveEnded -= OnWaveEnded;
	}
	
	/// <summary>
	/// Called when the wave ends.
	/// </summary>
	/// <param name="id">ID of the wave.</param>
	private void OnWaveEnded(String id)
	{
		if (m_state == State.ACTIVE && id == m_waveId)		//if the trigger is on and it's the wave we're expecting
		{
			if (m_battle.m_currentBattle == m_battleIndex || m_battleIndex == 0)	//and we're on the battle we're expected to be in
			{
				if (m_delay > 0)										//and we have a delay set
				{
					m_timer = 0f;												//reset the timer
					m_state = State.DELAY;										//set the delay to delay
				}
				else													//if there is no delay, just fire away.
				{
					RaiseEvent();									
				}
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
		
		if (m_nextWaveId != null && m_nextWaveId != String.Empty)						//if we have a wave ID
		{
			(FindObjectOfType (typeof(BattleManager)) as BattleManager).m_spawner.SpawnWaveByID(m_nextWaveId); //spawn the wave we need
		}
	}
}
