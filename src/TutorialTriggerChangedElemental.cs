using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the elemental power changes.
/// </summary>
public class TutorialTriggerChangedElemental : TutorialTriggerBase
{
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
		EventManager.OnElementalChanged += OnElementalChanged;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnElementalChanged -= OnElementalChanged;
	}
	
	/// <summary>
	/// Runs whenver an elemental change event is raised, and the trigger is active
	/// </summary>
	private void OnElementalChanged()
	{
		if (m_state == State.ACTIVE)				//if the trigger is active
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
	}
}
