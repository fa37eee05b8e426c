/*
 * Close-range enemy attack. On entry, an embedded BehaviourMove walks the enemy until it is within
 * m_attack_range rows of the far grid edge; if it is already there, the attack starts at once.
 * Once in range, it clears the enemy's interruption flag, stamps the start time, cross-fades the
 * "attack" clip, shows the signal effects and stops the enemy's audio. From then on, each update
 * turns toward world +Z and requests the same clip again.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

public class BehaviourAttackShort : BaseBehaviour
{
	// Constants
	private const string EFFECT_SIGNAL_NAME = "signal";
	private const string EFFECT_ATTACK_NAME = "attack";
	
	/// <summary>
	/// Only two phases, walking into range and attacking, with no stun or reload phase.
	/// </summary>
	enum ATTACK_STATE { MOVE_IN_RANGE, ATTACK }

	// Public members
	public int m_attack_range;
	public float m_attack_time;
	public float m_target_wall_height = 6.0f;		

	private ATTACK_STATE m_state;
	private BehaviourMove m_move_in_range;
	private EnemyProjectile m_projectile;
	
	// Methods
	public BehaviourAttackShort ()
	{
		this.m_move_in_range = new BehaviourMove ();
		m_vfxNames.Add(BehaviourAttackShort.EFFECT_SIGNAL_NAME);
		m_vfxNames.Add(BehaviourAttackShort.EFFECT_ATTACK_NAME);
	}
	
	public override void OnStateEnter ()
	{
		base.OnStateEnter ();

		this.m_move_in_range.me = me;
		// Example: in a 10-row grid with range 1 the target row is 9, so an enemy on row 5 walks
		// to row 9 in its own column.
		if (me.m_position.y < NavigationGrid.m_grid_size.y - this.m_attack_range)
		{
			this.m_move_in_range.m_target.x.min = me.m_position.x;
			this.m_move_in_range.m_target.x.max = me.m_position.x;
			this.m_move_in_range.m_target.y.min = (NavigationGrid.m_grid_size.y - this.m_attack_range);
			this.m_move_in_range.m_target.y.max = (NavigationGrid.m_grid_size.y - this.m_attack_range);
			this.m_move_in_range.m_target.type = MoveTargetType.UNDEFINED;
			this.m_move_in_range.m_onfail = BEHAVIOUR_FAIL.NEAREST;
			this.m_move_in_range.OnStateEnter ();
			this.m_state = ATTACK_STATE.MOVE_IN_RANGE;
		}
		else
		{
			me.m_attack_interrupted = false;
			this.m_state = ATTACK_STATE.ATTACK;
			m_state_start_time = Time.time;
			// The effect-name constant also serves as the animation clip name here.
			me.m_animation.CrossFade(BehaviourAttackShort.EFFECT_ATTACK_NAME);
			ActivateEffects(BehaviourAttackShort.EFFECT_SIGNAL_NAME);
			SoundManager.StopSound(me.audio);
		}
	}	
	
	public override void OnStateDestroy ()
	{
		DeactivateEffects(BehaviourAttackShort.EFFECT_ATTACK_NAME);
		DeactivateEffects(BehaviourAttackShort.EFFECT_SIGNAL_NAME);
	}
	
	public override void OnStateUpdate ()
	{
		// make sure we always look to the wall
		if(this.m_state != ATTACK_STATE.MOVE_IN_RANGE)
		{
			// Turns at most 7.5 degrees per update toward world +Z, except while walking into
			// range.
			me.transform.rotation = Quaternion.RotateTowards (me.transform.rotation, Quaternion.LookRotation(Vector3.forward), 7.5f);
		}
		
		switch (this.m_state)
		{
			case ATTACK_STATE.MOVE_IN_RANGE:
				this.StateUpdateMoveInRange ();
				break;
			case ATTACK_STATE.ATTACK:
				this.StateUpdateAttack ();
				break;
		}
	}
	
	public override void OnStateExit ()
	{
		base.OnStateExit ();
		DeactivateEffects(BehaviourAttackShort.EFFECT_ATTACK_NAME);
		DeactivateEffects(BehaviourAttackShort.EFFECT_SIGNAL_NAME);
		
	}
	
	private void StateUpdateMoveInRange ()
	{
		// Both checks are needed: reaching the row is not enough while the move is still running.
		if (me.m_position.y >= NavigationGrid.m_grid_size.y - this.m_attack_range && !this.m_move_in_range.m_is_moving)
		{
			this.m_move_in_range.OnStateExit ();
			me.m_attack_interrupted = false;
			this.m_state = ATTACK_STATE.ATTACK;
			m_state_start_time = Time.time;
			me.m_animation.CrossFade(BehaviourAttackShort.EFFECT_ATTACK_NAME);
			ActivateEffects(BehaviourAttackShort.EFFECT_SIGNAL_NAME);
			SoundManager.StopSound(this.me.audio);
			
		}
		else
		{
			this.m_move_in_range.OnStateUpdate ();
		}
	}

	private void StateUpdateAttack ()
	{
		// Requested on every update; the state does not change here.
		me.m_animation.CrossFade(BehaviourAttackShort.EFFECT_ATTACK_NAME);
	}

	public override BaseBehaviour Clone (EnemyEntity instance)
	{
		// Effect names and the move behaviour come from the constructor; only the repeat count,
		// range and time are copied.
		BehaviourAttackShort clone = new BehaviourAttackShort ();
		clone.CopyBaseMembers (this);
		clone.m_attack_range = this.m_attack_range;
		clone.m_attack_time = this.m_attack_time;
		clone.me = instance;
		return clone;
	}
	
	public override bool FromXML (XElement node)
	{
		if (!base.FromXML (node))
			return false;
		if (node.Attribute ("range") != null)
		{
			if (!Int32.TryParse (node.Attribute ("range").Value, out this.m_attack_range))
			{
				this.m_attack_range = 1;
				if (GameManager.DEBUG_ENABLED)
				{
					EventManager.RaiseOnDebugLog ("Could not parse attack range value");
				}
			}
		}
		else
		{
			this.m_attack_range = 1;
			if (GameManager.DEBUG_ENABLED)
			{
				EventManager.RaiseOnDebugLog ("Could not find attribute attack range value");
			}
		}
		if (node.Attribute ("time") != null)
		{
			// The invariant culture keeps the decimal point the same across locales. A missing or
			// bad time falls back to one second, and a missing or bad range falls back to 1.
			if (!float.TryParse (node.Attribute ("time").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.m_attack_time))
			{
				this.m_attack_time = 1f;
				EventManager.RaiseOnDebugLog ("Could not parse attack tune value");
			}
		}
		else
		{
			this.m_attack_time = 1f;
			if (GameManager.DEBUG_ENABLED)
			{
				EventManager.RaiseOnDebugLog ("Could not find attribute attack time value");
			}
		}
		
		return true;
	}
}
