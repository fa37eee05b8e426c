/*
 * Handles an enemy reaching the wall: on the first update it ends the state, which may damage the
 * player and deals the enemy damage equal to its remaining hitpoints.
 */
using UnityEngine;
using System.Xml.Linq;
//----------------------
public class BehaviourReachWall : BaseBehaviour 
{
	public BehaviourReachWall() : base()
	{
	}
	//----------------------
	public override void OnStateUpdate() 
	{
		base.OnStateUpdate();
		OnStateExit();
	}
	//----------------------
	public override void OnStateExit() 
	{
		// Enemies flagged m_die_on_wall die without hurting the player.
		if ( !me.m_die_on_wall )
		{
			EventManager.RaiseOnPlayerTakeDamage(me.m_damage);
		}

		me.TakeDamage(me.m_hitpoints, DamageType.REACH_WALL);

		// play sfx
		SoundManager.PlayStatic(me.m_sound_reach_wall_chatter, Vector3.zero);
		// An enemy carrying a pickup re-enables pickups on its way out.
		if ( me.m_has_pickup )
		{
			EventManager.RaiseOnLevelManagerTogglePickups(true);
		}
		
		base.OnStateExit();	
	}
	//----------------------
	public override BaseBehaviour Clone(EnemyEntity instance)
	{
		BehaviourReachWall clone = new BehaviourReachWall();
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
