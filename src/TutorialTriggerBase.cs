using System;
using UnityEngine;

/// <summary>
/// Base class for all tutorial triggers.
/// </summary>
public class TutorialTriggerBase : MonoBehaviour
{
	/// <summary>
	/// Holds the state of a trigger.
	/// </summary>
	protected enum State
	{
		/// <summary>
		/// Holds the trigger before it is activated.
		/// </summary>
		INITIAL,
		
		/// <summary>
		/// Holds the state when the trigger is ready to fire.
		/// </summary>
		ACTIVE,
		
		/// <summary>
		/// Upon firing, hold the state for the delay between it fires, and when it is raised.
		/// </summary>
		DELAY,
		
		/// <summary>
		/// Holds the state for the trigger while the game is paused, only happens during a battle.
		/// </summary>
		PAUSED,
		
		/// <summary>
		/// The state of the trigger after it is done doing whatever it needs to be done.
		/// </summary>
		DONE
	}
	
	/// <summary>
	/// Delegate definition for the TriggerFired event handler.
	/// </summary>
	/// <param name="trigger">The object raising the event</param>
	public delegate void TriggerFiredEventHandler (TutorialTriggerBase trigger);
	
	/// <summary>
	/// Event raised when the trigger fires.
	/// </summary>
	public event TriggerFiredEventHandler OnTriggerFired;
	
	/// <summary>
	/// How long between the event being raised, and it being called.
	/// </summary>
	public float m_delay;
	
	/// <summary>
	/// Time in seconds at which the update loop last ran, used to take into account the pausing of the game.
	/// </summary>
	private float m_lastUpdate;
	
	/// <summary>
	/// Utility time delta variable, since we're not using deltaTime.
	/// </summary>
	private float m_dt;
	
	/// <summary>
	/// Whether the trigger is active or not.
	/// </summary>
	protected State m_state = State.INITIAL;
	
	/// <summary>
	/// State before pausing.
	/// </summary>
	private State m_prePauseState;
	
	/// <summary>
	/// Timer variable to use.
	/// </summary>
	protected float m_timer = 0f;
	
	/// <summary>
	/// Awake method called on object creation.
	/// </summary>
	virtual public void Awake () {}
	
	/// <summary>
	/// Start method called after Awake.
	/// </summary>
	virtual public void Start () {}
	
	/// <summary>
	/// Whenever the tutorial comes back into focus.
	/// </summary>
	virtual public void OnApplicationPause (bool pause)
	{
		if (!pause)
		{
			m_lastUpdate = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Puts the tutorial pieces back to their original state.
	/// </summary>
	virtual public void Reset ()
	{
		m_state = State.INITIAL;
		m_timer = 0f;
	}
	
	/// <summary>
	/// OnEnable called when the object is enabled.
	/// </summary>
	virtual public void OnEnable ()
	{
		EventManager.OnResetTutorialTriggers += OnResetTutorialTriggers;
		EventManager.OnGamePaused += OnGamePaused;
	}
	
	/// <summary>
	/// OnDisable called when the object is disabled.
	/// </summary>
	virtual public void OnDisable ()
	{
		EventManager.OnResetTutorialTriggers -= OnResetTutorialTriggers;
		EventManager.OnGamePaused -= OnGamePaused;
	}
	
	/// <summary>
	/// Update loop that runs each frame.
	/// </summary>
	virtual public void Update ()
	{
		m_dt = Time.realtimeSinceStartup - m_lastUpdate;
		m_lastUpdate = Time.realtimeSinceStartup;
		
		if (m_state == State.DELAY)
		{
			m_timer += m_dt;
			if (m_timer >= m_delay)
			{
				RaiseEvent();
			}
		}
	}
	
	/// <summary>
	/// Marks the trigger as being ready to fire.
	/// </summary>
	virtual public void Activate ()
	{
		if (m_state == State.INITIAL)
		{
			m_state = State.ACTIVE;
			m_timer = 0f;
			m_dt 	= 0f;
			m_lastUpdate = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Marks the trigger as being done, not ready to fire.
	/// </summary>
	virtual public void Deactivate ()
	{
		m_state = State.DONE;
	}
	
	/// <summary>
	/// Raises the tutorial event.
	/// </summary>
	virtual protected void RaiseEvent ()
	{
		if (OnTriggerFired != null)
		{
			OnTriggerFired(this);
		}
	}
	
	/// <summary>
	/// Whenever the reset tutorial events are raised, return to the initial state.
	/// </summary>
	private void OnResetTutorialTriggers ()
	{
		Reset();
		Activate();
	}
	
	/// <summary>
	/// Whenever the game gets paused or unpaused, make sure that there are no timing issues.
	/// </summary>
	/// <param name="pause">Whether the game is paused or not.</param>
	private void OnGamePaused (bool pause)
	{
		if (pause)				//if the game is paused
		{
			m_prePauseState = m_state;			//copy the previous state, just in case
			m_state = State.PAUSED;				//and set the new state to paused
		}
		else					//if the game is unpausing
		{
			m_lastUpdate = Time.realtimeSinceStartup;		//update the last update with the real time
			m_state = m_prePauseState;						//and return to the previous state
		}
	}
}
