/*
 * Places a newly spawned enemy on its grid cells and plays its spawn animation, effect and sounds.
 * The state finishes inside OnStateEnter, so OnStateUpdate has nothing to do.
 */
using UnityEngine;
using System.Xml.Linq;
//----------------------
public class BehaviourSpawn : BaseBehaviour 
{
	private const string EFFECT = "spawn";
	private float m_spawn_time = 0.5f;
	private Vector3 m_spawn_pos;
	private TimedGameEntity vfx;
	//----------------------
	public BehaviourSpawn() : base()
	{
		// Registers the spawn effect name in the inherited m_vfxNames list; PlayStartingAnimation
		// passes the same name to ActivateEffects.
		m_vfxNames.Add(EFFECT);
	}
	//----------------------
	public override void OnStateEnter() 
	{
		base.OnStateEnter();
		me.m_recieve_buff = false;
		
		// Marks the cells as occupied before snapping the enemy to the locator position for them.
		NavigationGrid.OccupyGrid(me.m_position, me.m_size);	
		m_spawn_pos = NavigationGrid.GetLocator(me.m_position, me.m_size);
		me.transform.position = m_spawn_pos;

		PlayStartingAnimation ();

		// Exiting here restores buff reception to m_base_recieve_buff and clears invincibility
		// before the sounds start.
		OnStateExit();

		// play sfx
		SoundManager.StopSound(me.audio);
		SoundManager.PlaySound(me.audio, me.m_sound_spawn, false, false, 0.0f);
		SoundManager.StopSound(me.m_chatterAudioSource);
		SoundManager.PlaySound(me.m_chatterAudioSource, me.m_sound_spawn_chatter, false, false, 0.0f);
	}

	protected virtual void PlayStartingAnimation ()
	{
		me.m_animation.Play("idle");
		ActivateEffects(EFFECT);
	}
	//----------------------
	public override void OnStateUpdate() 
	{
	}
	//----------------------
	public override void OnStateExit() 
	{
		base.OnStateExit();
		me.m_recieve_buff = me.m_base_recieve_buff;
		me.m_is_invincible = false;
	}
	//----------------------
	public override BaseBehaviour Clone(EnemyEntity instance)
	{
		BehaviourSpawn clone = new BehaviourSpawn();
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
