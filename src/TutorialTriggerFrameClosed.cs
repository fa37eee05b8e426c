using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when a tutorial frame is closed.
/// </summary>
public class TutorialTriggerFrameClosed : TutorialTriggerBase
{
	/// <summary>
	/// Holds the command to run when the trigger is raised.
	/// </summary>
	public TutorialCommand m_command;
	
	// the tutorial command list
	public enum TutorialCommand
	{
		FILL_MANA,					// fill the mana bar to the set ammount
		FILL_LIGHTNING,				// fill the lightning bar
		LIGHTNING_UNLIMITED,		// set it so the player can use unlimited lightnings
		MANA_UNILIMITED,			// set it so the player can use unlimited mana
		NONE						// do nothing at all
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
		EventManager.OnTutorialOkPressed += OnTutorialOkPressed;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnTutorialOkPressed -= OnTutorialOkPressed;
	}
	
	/// <summary>
	/// Runs when a tutorial ok button has been pressed
	/// </summary>
	private void OnTutorialOkPressed()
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
	
	/// <summary>
	/// Raises when the trigger has something to output
	/// </summary>
	override protected void RaiseEvent()
	{
		base.RaiseEvent ();
		PlayerManager player = FindObjectOfType (typeof(PlayerManager)) as PlayerManager;
		
		switch (m_command)						//check which command we have set
		{
		case TutorialCommand.LIGHTNING_UNLIMITED:	//set that the player can now use unlimited lightning
			EventManager.RaiseOnLightningUnlimited();
			break;
		case TutorialCommand.MANA_UNILIMITED:		//set that the player can now use unlimited mana
			EventManager.RaiseOnManaUnlimited();
			break;
		}
	}
}
