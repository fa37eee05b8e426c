/*
 * Plays an enemy's death in three steps: a short random delay, a randomly chosen death animation,
 * then its "_exit" animation with element-specific VFX and sounds, after which the enemy is
 * deactivated. OnStateUpdate advances the DeathSequence, each step waiting on time or on the
 * animation ending. A death caused by reaching the wall is handled differently: the grid is freed
 * and the wall event raised on entry, and the player is damaged during the exit step instead of a
 * pickup roll and die event. m_deathType is set through its public field before entry and reset to
 * REGULAR after each use.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;

public class BehaviourDie : BaseBehaviour
{
    enum DeathSequence
    {
        WAIT = 0,
        ENTER,
        EXIT,
    }

    /// <summary>
    /// These effect names are registered in m_vfxNames by the constructor so ActivateEffects and
    /// DeactivateEffects can address them.
    /// </summary>
    const string EFFECT_DEATH = "die";
    const string EFFECT_DEATH_ICE = "ice_death";
    const string EFFECT_DEATH_FIRE = "fire_death";
    const string EFFECT_DEATH_EARTH = "earth_death";
    public enum DeathType
    {
        REGULAR = 0,
        FIRE,
        ICE,
        EARTH
    }





    /// <summary>
    /// Chosen die animation, reused to build the exit clip name.
    /// </summary>
    string m_selected_death;
    DeathSequence m_state;
    float m_wait_time;
    float m_start_time;
    public DeathType m_deathType = DeathType.REGULAR;
    /// <summary>
    /// Keeps wall-death player damage to a single raise. Nothing here clears it, so it holds for
    /// the life of this behaviour instance.
    /// </summary>
    bool m_damageApplied = false;



    public BehaviourDie()
    {
        m_vfxNames.Add(EFFECT_DEATH_EARTH);
        m_vfxNames.Add(EFFECT_DEATH_FIRE);
        m_vfxNames.Add(EFFECT_DEATH_ICE);
        m_vfxNames.Add(EFFECT_DEATH);

    }

    public override void OnStateEnter()
    {
        base.OnStateEnter();
        // Wall deaths free the grid and raise the reach-wall event at entry. Without
        // m_die_on_wall, OnStateExit is called at once, which deactivates the enemy; the lines
        // below still run.
        if( me.m_last_damage_type == DamageType.REACH_WALL )
        {
            NavigationGrid.FreeGrid(me.m_position, me.m_size);
            EventManager.RaiseOnEnemyReachWall(me);
			if(!me.m_die_on_wall){
				OnStateExit();
            }
        }

        // Buff handling stops and the enemy is invincible while dying; OnStateExit and
        // OnStateDestroy clear invincibility.
        me.m_recieve_buff = false;
        me.m_buff_emitter = null;
        me.m_is_invincible = true;

        m_state = DeathSequence.WAIT;

        m_start_time = Time.time;
        // A random delay of 0 to 0.1 s, so enemies dying together start their animations at
        // slightly different times.
        m_wait_time = Random.Range(0, 0.1f);
    }

    public override void OnStateUpdate()
    {
        switch( m_state )
        {
            case DeathSequence.WAIT:
                if( Time.time > m_start_time + m_wait_time )
                    DoEnter();
                break;
            case DeathSequence.ENTER:
                if( !me.m_animation.isPlaying )
                    DoExit();
                break;
            case DeathSequence.EXIT:
                // Wall damage is raised either once m_damage_time seconds have passed since entry
                // or when the exit animation stops, whichever comes first. m_damageApplied blocks
                // the second raise.
                if (me.m_last_damage_type == DamageType.REACH_WALL && me.m_die_on_wall && Time.time > m_start_time + me.m_damage_time && !m_damageApplied)
                {
                    EventManager.RaiseOnPlayerTakeDamage(me.m_damage);
                    m_damageApplied = true;
                } else if (me.m_last_damage_type == DamageType.REACH_WALL && me.m_die_on_wall && !m_damageApplied && !me.m_animation.isPlaying)
                {
					EventManager.RaiseOnPlayerTakeDamage(me.m_damage);
					m_damageApplied = true;
				}
                // Checked after the damage checks above, so a wall death still applies its damage
                // in the same update that ends the animation.
                if( !me.m_animation.isPlaying )
                    OnStateExit();
                break;

        }
    }

    protected virtual void DoEnter()
    {
        // The integer Random.Range excludes its maximum, giving an index from 0 to Length − 1.
        m_selected_death = me.m_animation_die[Random.Range(0, me.m_animation_die.Length)];
        me.m_animation.Play(m_selected_death);
        m_state = DeathSequence.ENTER;
    }
    protected virtual void DoExit()
    {
        m_state = DeathSequence.EXIT;
        // The exit clip is named by appending "_exit" to the chosen death clip's name.
        me.m_animation.Play(m_selected_death + "_exit");

        switch( m_deathType )
        {
            case DeathType.EARTH:
                ActivateEffects(EFFECT_DEATH_EARTH);
                break;
            case DeathType.FIRE:
                ActivateEffects(EFFECT_DEATH_FIRE);
                break;
            case DeathType.ICE:
                ActivateEffects(EFFECT_DEATH_ICE);
                break;
            case DeathType.REGULAR:
                ActivateEffects(EFFECT_DEATH);
                break;
        }

        SoundManager.PlaySound(me.audio, me.m_sound_die, false, false, 0.0f);
        SoundManager.PlayStatic(me.m_sound_death_chatter, Vector3.zero);

        if( me.m_last_damage_type != DamageType.REACH_WALL )
        {
            NavigationGrid.FreeGrid(me.m_position, me.m_size);

            if( me.m_has_pickup )
            {
                // Roll-down pick: the roll is an int from 0 to 99, and each entry's value is
                // subtracted in dictionary order until the roll reaches ≤ 0. For example, a roll
                // of 30 with entries 20 and 15 goes 10, then −5, so the second entry drops. If the
                // values sum below the roll, nothing drops.
                float randVal = Random.Range(0, 100);
                foreach( KeyValuePair<string, float> entry in me.m_pickup_probability )
                {
                    randVal -= entry.Value;
                    if( randVal <= 0 )
                    {
                        EventManager.RaiseOnEnemyPickup(entry.Key);
                        break;
                    }
                }
            }
        }

        // Reset so the next death uses REGULAR unless m_deathType is set again.
        m_deathType = DeathType.REGULAR;
    }

    /// <summary>
    /// Turns off all four effects and raises the die event only for non-wall deaths, since wall
    /// deaths already raised reach-wall. Then it clears invincibility and deactivates the enemy.
    /// </summary>
    public override void OnStateExit()
    {
        DeactivateEffects(EFFECT_DEATH_EARTH);
        DeactivateEffects(EFFECT_DEATH_FIRE);
        DeactivateEffects(EFFECT_DEATH_ICE);
        DeactivateEffects(EFFECT_DEATH);

        base.OnStateExit();

        if( me.m_last_damage_type != DamageType.REACH_WALL )
            EventManager.RaiseOnEnemyDie(me);
        me.m_is_invincible = false;
        me.SetInactive();
    }
    /// <summary>
    /// Same cleanup as exit, but without the die event.
    /// </summary>
    public override void OnStateDestroy()
    {
        DeactivateEffects(EFFECT_DEATH_EARTH);
        DeactivateEffects(EFFECT_DEATH_FIRE);
        DeactivateEffects(EFFECT_DEATH_ICE);
        DeactivateEffects(EFFECT_DEATH);
        base.OnStateDestroy();
        me.m_is_invincible = false;
        me.SetInactive();
    }
    /// <summary>
    /// m_deathType is not copied, so a clone starts as REGULAR.
    /// </summary>
    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourDie newbehaviour = new BehaviourDie();
        newbehaviour.CopyBaseMembers(this);
        newbehaviour.me = instance;
        return newbehaviour;
    }

    public override bool FromXML(XElement node)
    {
        if( !base.FromXML(node) )
            return false;

        return true;
    }

}
