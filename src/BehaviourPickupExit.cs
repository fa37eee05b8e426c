/*
 * Plays an enemy's exit animation while it is shielded from buffs and damage, then removes it from
 * the grid and the level and re-enables pickups.
 */
using UnityEngine;
using System.Xml.Linq;
//----------------------
public class BehaviourPickupExit : BaseBehaviour 
{
	public BehaviourPickupExit() : base()
	{
	}
	//----------------------
	public override void OnStateEnter() 
	{
		base.OnStateEnter();
		me.m_recieve_buff = false;
		me.m_buff_emitter = null;
		me.m_is_invincible = true;
		// A fade time of 0 switches to the exit clip immediately, and OnStateUpdate polls
		// isPlaying to detect when the clip has finished.
		me.m_animation.CrossFade("exit", 0.0f);

	}
	//----------------------
	public override void OnStateUpdate() 
	{
		if ( !me.m_animation.isPlaying )
		{
			OnStateExit();
		}
	}
	//----------------------
	public override void OnStateExit() 
	{
		base.OnStateExit();	
		me.m_is_invincible = false;
		// Frees the grid cells the enemy held before it is deactivated and announced as exited.
		NavigationGrid.FreeGrid(me.m_position, me.m_size);
		me.SetInactive();
		EventManager.RaiseOnLevelManagerTogglePickups(true);
		EventManager.RaiseOnEnemyExit(me);
	}
	//----------------------
	public override BaseBehaviour Clone(EnemyEntity instance)
	{
		BehaviourPickupExit clone = new BehaviourPickupExit();
		clone.CopyBaseMembers(this);
		clone.me = instance;
		return clone;
	}
	//----------------------
	public override bool FromXML(XElement node)
	{
		if ( !base.FromXML(node) )
		{
			return false;
		}
		return true;
	}
}
