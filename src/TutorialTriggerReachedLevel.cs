using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the player reaches a certain battle level
/// </summary>
public class TutorialTriggerReachedLevel : TutorialTriggerBase
{
	/// <summary>
	/// Holds the command to run when the trigger is raised.
	/// </summary>
	public TutorialCommand m_command;
	
	/// <summary>
	/// Battle level required, if it's zero, no battle level required
	/// </summary>
	public int m_requiredLevel;
	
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
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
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
