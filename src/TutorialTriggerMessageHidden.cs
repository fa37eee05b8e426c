using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when a message frame is hidden
/// </summary>
public class TutorialTriggerMessageHidden : TutorialTriggerBase
{
	/// <summary>
	/// Reference to the message that has to be fired to raise this event
	/// </summary>
	public TutorialMessage m_message;
	
	/// <summary>
	/// Holds the command to run when the trigger is raised.
	/// </summary>
	public TutorialCommand m_command;
	
	// the tutorial command list
	public enum TutorialCommand
	{
		FILL_MANA,				// fill the mana bar to the set ammount
		FILL_LIGHTNING,			// fill the lightning bar
		FILL_DAZHAO,			// allow the special attack and charge it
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
		EventManager.OnTutorialMessageHidden += OnMessageHidden;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnTutorialMessageHidden -= OnMessageHidden;
	}
	
	/// <summary>
	/// Whenever a tutorial message is hidden 
	/// </summary>
	/// <param name="message">TutorialMessage reference that has been hidden.</param>
	private void OnMessageHidden(TutorialMessage message)
	{
		if (m_state == State.ACTIVE && m_message != null && m_message == message)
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
		
		switch (m_command)			//check which command we have set
		{
		case TutorialCommand.FILL_DAZHAO: //fill up the spellcaster bar (dazhao)
			PlayerData.m_CanUseDaZhao = true;
			EventManager.RaiseOnChongNeng(true);
			break;
		}
	}
}
