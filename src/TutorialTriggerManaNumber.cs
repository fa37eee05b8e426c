using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the player has a certain amount of mana.
/// </summary>
public class TutorialTriggerManaNumber : TutorialTriggerBase
{
	/// <summary>
	/// Holds the position of the battle that will trigger the event.
	/// </summary>
	public int m_battleIndex;
	
	/// <summary>
	/// Utility reference to the battle manager.
	/// </summary>
	private BattleManager m_battle;
	
	/// <summary>
	/// Amount of mana the player needs to have to fire this event.
	/// </summary>
	public float m_manaValue = 1f;
	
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
		EventManager.OnPlayerManaValue += HandlePlayerMana;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnPlayerManaValue -= HandlePlayerMana;
	}
	
	/// <summary>
	/// Handles the player mana value, used to check for this trigger
	/// </summary>
	/// <param name="mana">Mana percentage the player has in the bar.</param>
	private void HandlePlayerMana(float mana)
	{
		if (m_state == State.ACTIVE && mana >= m_manaValue && m_battleIndex == m_battle.m_currentBattle)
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
