/*
 * Visual effect that deactivates itself once its animation stops, unless autoDestroy is cleared. A
 * won battle, a level game over or an ended battle also deactivate it.
 */
using UnityEngine;

public class VFXEntity : GameEntity 
{
	private bool m_autoDestroy = true;
	public bool autoDestroy
	{
		get
		{
			return m_autoDestroy;
		}
		set
		{
			m_autoDestroy = value;
		}
	}

	private void Update()
	{
		// The m_is_alive check keeps SetInactive from running again every frame after
		// deactivation.
		if(m_is_alive && m_autoDestroy && !m_animation.isPlaying)
		{
			SetInactive();
		}
	}

	private void OnEnable()
	{
		EventManager.OnBattleWon			+= OnDayEnd;
		EventManager.OnLevelGameOver		+= OnDayEnd;
		EventManager.OnBattleOver			+= OnBattleOver;
	}
	
	private void OnDisable()
	{
		EventManager.OnBattleWon			-= OnDayEnd;
		EventManager.OnLevelGameOver		-= OnDayEnd;
		EventManager.OnBattleOver			-= OnBattleOver;
	}

	private void OnDayEnd(BattleManager level)
	{
		SetInactive();
	}

	private void OnBattleOver(BattleManager battle)
	{
		SetInactive();
	}
}
