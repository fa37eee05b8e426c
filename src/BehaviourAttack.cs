/*
 * Enemy attack run as a small state machine inside one behaviour state. On entry, an embedded
 * BehaviourMove walks the enemy until it is within m_attack_range rows of the far grid edge; if it
 * is already there, charging starts at once. After m_attack_time it plays the shoot clip and then
 * either launches a pooled projectile at the wall or applies damage directly, and after the reload
 * clip it hands control to the base exit logic. An interruption flag on the enemy turns the charge
 * or shot into a timed stun that also ends in exit.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

public class BehaviourAttack : BaseBehaviour
{
	// Constants
	private const string EFFECT_SIGNAL_NAME = "signal";
	private const string EFFECT_ATTACK_NAME = "attack";
	
	enum ATTACK_STATE { MOVE_IN_RANGE, WAIT_TO_FIRE, FIRE, FIRE_PROJECTILE, RELOAD, STUNNED}
	
	// Public members
	public int m_attack_range;
	public float m_attack_time;
	public bool m_has_projectile;
	public string m_projectile_id;
	public float m_stunned_timeout; 
	/// <summary>
	/// Height in world units added above the target cell's locator when aiming a projectile.
	/// </summary>
	public float m_target_wall_height = 6.0f;		
	
	private ATTACK_STATE m_state;
	private BehaviourMove m_move_in_range;
	/// <summary>
	/// Projectile held at the enemy's loc_Projectile child from entry until it is fired; null once
	/// released.
	/// </summary>
	private EnemyProjectile m_projectile;
	
	// Methods
	public BehaviourAttack ()
	{
		this.m_move_in_range = new BehaviourMove ();
		m_vfxNames.Add(BehaviourAttack.EFFECT_SIGNAL_NAME);
		m_vfxNames.Add(BehaviourAttack.EFFECT_ATTACK_NAME);
	}
	
	public override void OnStateEnter ()
	{
		base.OnStateEnter ();
		
		// Projectile 
		if(m_has_projectile) HookProjectile();
		
		this.m_move_in_range.me = me;
		// Example: with a grid 10 rows deep and range 3, an enemy on row 4 is sent to row 7 in its
		// own column, while one on row 7 or beyond starts charging at once.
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
			// Clearing the flag here means only interruptions during this charge lead to a stun.
			me.m_attack_interrupted = false;
			this.m_state = ATTACK_STATE.WAIT_TO_FIRE;
			m_state_start_time = Time.time;
			me.m_animation.CrossFade("attack_idle");
			ActivateEffects(BehaviourAttack.EFFECT_SIGNAL_NAME);
			SoundManager.StopSound(me.audio);
			SoundManager.PlaySound(me.audio, this.me.m_sound_attack_charge, false, false, 0f);
		}
	}	
	
	public override void OnStateDestroy ()
	{
		// A projectile that was never fired is unparented and deactivated so it doesn't stay
		// attached to the enemy.
		DeactivateEffects(BehaviourAttack.EFFECT_ATTACK_NAME);
		DeactivateEffects(BehaviourAttack.EFFECT_SIGNAL_NAME);
		
		if(this.m_has_projectile && this.m_projectile != null)
		{
			this.m_projectile.transform.parent = null;
			this.m_projectile.SetInactive();
		}
	}
	
	public override void OnStateUpdate ()
	{
		// make sure we always look to the wall
		if(this.m_state != ATTACK_STATE.MOVE_IN_RANGE)
		{
			// Turns at most 7.5 degrees per update toward world +Z, so a half turn takes 24
			// updates.
			me.transform.rotation = Quaternion.RotateTowards (me.transform.rotation, Quaternion.LookRotation(Vector3.forward), 7.5f);
		}
		
		switch (this.m_state)
		{
			case ATTACK_STATE.MOVE_IN_RANGE:
				this.StateUpdateMoveInRange ();
				break;
			case ATTACK_STATE.WAIT_TO_FIRE:
				this.StateUpdateWaitToFire ();
				break;
			case ATTACK_STATE.FIRE:
				this.StateUpdateFire ();
				break;
			case ATTACK_STATE.FIRE_PROJECTILE:
				this.StateUpdateFireProjectile ();
				break;
			case ATTACK_STATE.RELOAD:
				this.StateUpdateReload ();
				break;
			case ATTACK_STATE.STUNNED:
				this.StateUpdateStunned ();
				break;
		}
	}
	
	public override void OnStateExit ()
	{
		base.OnStateExit ();
		DeactivateEffects(BehaviourAttack.EFFECT_ATTACK_NAME);
		DeactivateEffects(BehaviourAttack.EFFECT_SIGNAL_NAME);
		
		if(this.m_has_projectile && this.m_projectile != null)
		{
			this.m_projectile.transform.parent = null;
			this.m_projectile.SetInactive();
		}
	}
	
	private void HookProjectile ()
	{
		// Runs on every entry that uses a projectile, so each repeat takes a fresh pooled
		// projectile, with damage copied from the enemy at that moment.
		Transform projectile_loc = UnityEx.FindChild(me.transform, "loc_Projectile", false);
		m_projectile = ResourcePool.GetResource(this.m_projectile_id) as EnemyProjectile;
		this.m_projectile.transform.parent = projectile_loc;
		this.m_projectile.transform.localPosition = Vector3.zero;
		this.m_projectile.m_damage = me.m_damage;
	}
	
	private void StateUpdateMoveInRange ()
	{
		// Charging starts only when the enemy is in range and the move has stopped; until then the
		// move keeps updating.
		if (me.m_position.y >= NavigationGrid.m_grid_size.y - this.m_attack_range && !this.m_move_in_range.m_is_moving)
		{
			this.m_move_in_range.OnStateExit ();
			me.m_attack_interrupted = false;
			this.m_state = ATTACK_STATE.WAIT_TO_FIRE;
			m_state_start_time = Time.time;
			me.m_animation.CrossFade("attack_idle");
			ActivateEffects(BehaviourAttack.EFFECT_SIGNAL_NAME);
			SoundManager.StopSound(me.audio);
			SoundManager.PlaySound(me.audio, this.me.m_sound_attack_charge, false, false, 0f);
		}
		else
		{
			this.m_move_in_range.OnStateUpdate ();
		}
	}
	
	private void StateUpdateWaitToFire ()
	{
		if (me.m_attack_interrupted)
		{
			me.m_animation.CrossFade("stunned");
			// Resetting the timer starts the stun clock and also keeps the fire check below from
			// passing in this same call for a non-negative attack time.
			m_state_start_time = Time.time;
			this.m_state = ATTACK_STATE.STUNNED;
		}	
		
		Debug.Log("Time.time is : " + Time.time);
		Debug.Log("m_state_start_time is : "+m_state_start_time);
		Debug.Log("m_attack_time is : "+m_attack_time);
		
		// Example: entered at 10.0 s with m_attack_time 1.5, the first update after 11.5 s
		// switches to FIRE.
		if (Time.time > m_state_start_time + this.m_attack_time)
		{
			this.m_state = ATTACK_STATE.FIRE;
			me.m_animation.CrossFade("shoot");
		}
	}
	
	private void StateUpdateFire ()
	{
		if (me.m_attack_interrupted)
		{
			me.m_animation.CrossFade("stunned");
			m_state_start_time = Time.time;
			this.m_state = ATTACK_STATE.STUNNED;
		}	
		
		// The shot happens once the shoot clip has finished playing.
		if (!me.m_animation.isPlaying)
		{
			me.m_animation.CrossFade("shoot_release", 0f);
			this.m_state = ATTACK_STATE.FIRE_PROJECTILE;
			
			// Projectile wants to be a child of the worldspace - so I change it every time
			if(this.m_has_projectile)
			{
				this.m_projectile.transform.parent = null;
				// The target is the enemy's own column on the last grid row, with the enemy's
				// width and a height of one row.
				Grid2 targetLoc = me.m_position;
				targetLoc.y = NavigationGrid.m_grid_size.y - 1;
				Grid2 targetSize = me.m_size;
				targetSize.y = 1;
				Vector3 targetPos = NavigationGrid.GetLocator (targetLoc, targetSize);

				targetPos = targetPos + Vector3.up*this.m_target_wall_height;

				this.m_projectile.ReleaseProjectile( targetPos );
				// Dropping the reference keeps OnStateExit and OnStateDestroy from deactivating a
				// projectile that is already in flight.
				this.m_projectile = null;
			}
			else
			{
				// Without a projectile the hit is immediate: effects, damage event and fire sound
				// all happen when the shoot clip ends.
				ActivateEffects(BehaviourAttack.EFFECT_ATTACK_NAME);
				
				if(!m_has_projectile) EventManager.RaiseOnPlayerTakeDamage( me.m_damage);
				
				SoundManager.StopSound(me.audio);
				SoundManager.PlaySound(me.audio, this.me.m_sound_attack_fire, false, false, 0f);
			}
		}
	}
	
	private void StateUpdateFireProjectile ()
	{
		if (!me.m_animation.isPlaying)
		{
			me.m_animation.CrossFade("reload");
			this.m_state = ATTACK_STATE.RELOAD;
		}
	}
	
	private void StateUpdateReload ()
	{
		if (!me.m_animation.isPlaying)
		{
			// Finishing the reload hands over to OnStateExit, which either repeats the whole
			// attack or marks the state complete.
			OnStateExit ();
			return;
		}
	}
	
	private void StateUpdateStunned ()
	{
		// A stun also ends through OnStateExit, so it uses up a repeat just as a finished attack
		// does.
		if (Time.time > m_state_start_time + this.m_stunned_timeout)
		{
			OnStateExit ();
		}
	}
	
	public override BaseBehaviour Clone (EnemyEntity instance)
	{
		// Effect names and the move behaviour come from the new instance's constructor; a
		// projectile is taken from the pool only on entry.
		BehaviourAttack clone = new BehaviourAttack ();
		clone.CopyBaseMembers (this);
		clone.m_attack_range = this.m_attack_range;
		clone.m_attack_time = this.m_attack_time;
		clone.m_has_projectile = this.m_has_projectile;
		clone.m_projectile_id = this.m_projectile_id;
		clone.m_stunned_timeout = this.m_stunned_timeout;
		clone.me = instance;
		return clone;
	}
	
	
	public override bool FromXML (XElement node)
	{
		if (!base.FromXML (node))
			return false;
		if (node.Attribute ("range") != null)
		{
			// A missing or unparsable range falls back to 1 row.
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
			// Parsed with the invariant culture, so "1.5" reads as one and a half seconds whatever
			// the system locale; the fallback is one second.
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


		// The attribute's presence alone turns projectiles on; its value is the pool id passed to
		// ResourcePool.GetResource.
		if(node.Attribute("projectile") != null)
		{
			m_has_projectile = true;
			this.m_projectile_id = node.Attribute ("projectile").Value; 
		}
		else m_has_projectile = false;

			
		if(node.Attribute("stun") != null)
		{
			// The stun length falls back to half a second when the attribute is missing or
			// unparsable.
			if( !float.TryParse (node.Attribute("stun").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_stunned_timeout) )
				m_stunned_timeout = 0.5f;
		}
		else
		{
			m_stunned_timeout = 0.5f;
		}

		return true;
	}
	
	private void StopAnimations()
	{
		DeactivateEffects(BehaviourAttack.EFFECT_SIGNAL_NAME);
		DeactivateEffects(BehaviourAttack.EFFECT_ATTACK_NAME);
	}
}
