/*
 * Runs an effect for a set time, then deactivates it. Initialize sets the timer to a given value,
 * or without arguments to the animation clip length. SetActive starts the countdown, and Update
 * subtracts frame time until the timer reaches zero. SetInactive stops it and zeroes the timer,
 * and a won battle, a level game over or an aborted game also deactivate it.
 */
using UnityEngine;

public class TimedGameEntity : VFXEntity 
{
	private enum State
	{
		ACTIVE,
		INACTIVE
	}

	public float m_timer;
	private State m_state = State.INACTIVE;

	private void OnEnable()
	{
		EventManager.OnBattleWon			+= OnDayEnd;
		EventManager.OnLevelGameOver		+= OnDayEnd;
		EventManager.OnGameAborted			+= OnGameAborted;
	}
	
	private void OnDisable()
	{
		EventManager.OnBattleWon			-= OnDayEnd;
		EventManager.OnLevelGameOver		-= OnDayEnd;
		EventManager.OnGameAborted			-= OnGameAborted;
	}

	public void Initialize(float timer)
	{
		m_timer = timer;
	}

	public override void Initialize()
	{
		// With no clip, the timer keeps its earlier value.
		if(m_animation.clip != null)
			m_timer = m_animation.clip.length;
	}

	private void Update()
	{
		switch(m_state)
		{
		case State.ACTIVE:
			UpdateActiveState();
			break;
		case State.INACTIVE:
			break;
		}
	}

	private void UpdateActiveState()
	{
		if(m_timer <= 0f)
		{
			SetInactive();
			return;
		}
		
		m_timer -= Time.deltaTime;
	}

	public override void SetActive ()
	{
		base.SetActive ();
		m_state = State.ACTIVE;
	}

	public override void SetInactive ()
	{
		base.SetInactive ();
		m_state = State.INACTIVE;
		
		m_timer = 0f;
	}

	private void OnDayEnd(BattleManager level)
	{
		SetInactive();
	}

	private void OnGameAborted()
	{
		SetInactive();
	}
}
