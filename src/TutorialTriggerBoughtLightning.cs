using System.Linq;
using UnityEngine;

/// <summary>
/// Tutorial trigger that fires when the player buys the lightning powerup from the shop
/// </summary>
public class TutorialTriggerBoughtLightning : TutorialTriggerBase
{
	private const string SOUND_ID_LIGHTNING_RECHARGE = "LIGHTNING_RECHARGE";
	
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
		EventManager.OnUIMenuButton += OnUIMenuButton;
	}
	
	/// <summary>
	/// Defines what happens when the class is disabled.
	/// </summary>
	override public void OnDisable () 
	{
		base.OnDisable();
		EventManager.OnUIMenuButton -= OnUIMenuButton;
	}
	
	/// <summary>
	/// Fires if a menu button is clicked. Makes sure we check if it's the correct button
	/// </summary>
	/// <param name="screen">Reference to the menu screen that raised the event</param>
	/// <param name="buttonName">Name of the button clicked.</param>
	private void OnUIMenuButton(MenuScreen screen, string buttonName)
	{
		if (buttonName == "BuyLightningButton" && m_state == State.ACTIVE)
		{
			SoundManager.PlaySound(GameManager.instance.audio, SOUND_ID_LIGHTNING_RECHARGE, false, false, 0f);
			EventManager.RaiseOnLightningFilled();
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
