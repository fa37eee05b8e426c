/*
 * Moves an enemy to a target cell by jumping. On the first update it picks the target and moves
 * grid occupancy and m_position at once, then plays takeoff, hover (while interpolating the
 * transform) and land before exiting. The target is either a random point in a range or a random
 * distance in a relative direction, clamped to the grid. If the target is occupied, the onfail
 * policy skips, waits or uses the nearest free cell. The collider stays disabled for the whole
 * state, and landing on the last row damages the player and deactivates the enemy.
 */
using UnityEngine;
using System.Xml.Linq;
using System;
using System.Globalization;

public class BehaviourJump : BaseBehaviour
{
    enum BehaviourJumpState
    {
        IDLE = 0,
        TAKEOFF,
        HOVER,
        LAND
    }

    const string EFFECT_NAME = "jump";

    /// <summary>
    /// 0 means use the enemy's own m_speed.
    /// </summary>
    float m_node_speed;
    bool m_look_at_target;
    MoveTarget m_target;
    BEHAVIOUR_FAIL m_onfail;
    Grid2 m_actual_target;

    /// <summary>
    /// Starts at IDLE because the field's default is the enum's zero value; OnStateEnter does not
    /// reset it.
    /// </summary>
    BehaviourJumpState state;

    float m_translate_start;
    float m_translate_time;

    Vector3 m_current_origin3d;
    Vector3 m_current_target3d;


    public BehaviourJump()
    {
        m_vfxNames.Add(EFFECT_NAME);
    }

    void UpdateStateIdle()
    {
        // Without a usable target, the state stays IDLE and tries again on the next update, unless
        // SKIP already exited.
        if( !GetTarget() )
            return;

        // Occupancy moves to the landing cell before takeoff, so nothing else can claim it during
        // the jump.
        NavigationGrid.FreeGrid(me.m_position, me.m_size);
        NavigationGrid.OccupyGrid(m_actual_target, me.m_size);

        state = BehaviourJumpState.TAKEOFF;
        me.m_animation.CrossFade("takeoff");
        ActivateEffects(EFFECT_NAME);
        me.RemoveBuffs();
        SoundManager.StopSound(me.audio);
        SoundManager.PlaySound(me.audio, me.m_sound_jump, false, false, 0.0f);

        SoundManager.StopSound(me.m_chatterAudioSource);
        SoundManager.PlaySound(me.m_chatterAudioSource, me.m_sound_jump_chatter, false, false, 0.0f);

        // Compensation is compared against the old position, before it is updated below: same row
        // uses zMoveCompensation, diagonal uses xzMoveCompensation, same column is unchanged. Time
        // is distance / speed, so 3 units at speed 6 takes 0.5 s.
        float speed = m_node_speed == 0 ? me.m_speed : m_node_speed;

        if( m_actual_target.y == me.m_position.y )
            speed *= Constants.zMoveCompensation;
        if( m_actual_target.y != me.m_position.y && m_actual_target.x != me.m_position.x )
            speed *= Constants.xzMoveCompensation;

        m_current_origin3d = NavigationGrid.GetLocator(me.m_position, me.m_size);
        m_current_target3d = NavigationGrid.GetLocator(m_actual_target, me.m_size);

        float distance = (m_current_target3d - m_current_origin3d).magnitude;

        m_translate_time = distance / speed;

        // Updated now, so the wall check in OnStateExit uses the landing cell.
        me.m_position = m_actual_target;
    }

    void UpdateStateTakeoff()
    {
        if( !me.m_animation.isPlaying )
        {
            // Hover timing starts when takeoff ends, not when the target was chosen.
            m_translate_start = Time.time;
            me.m_is_airborne = true;
            state = BehaviourJumpState.HOVER;
            me.m_animation.CrossFade("hover");
        }
    }

    void UpdateStateHover()
    {
        float param = (Time.time - m_translate_start) / m_translate_time;
        param = param > 1.0f ? 1.0f : param;

        me.transform.position = Vector3.Lerp(m_current_origin3d, m_current_target3d, param);
        if( m_look_at_target )
        {
            // Faces back along the direction of travel, turning by at most m_rotate_speed degrees
            // per update.
            me.transform.rotation = Quaternion.RotateTowards(me.transform.rotation, Quaternion.LookRotation(m_current_origin3d - m_current_target3d), me.m_rotate_speed);
        }

        if( param >= 1.0f )
        {
            state = BehaviourJumpState.LAND;
            me.m_animation.CrossFade("land");
            me.m_is_airborne = false;
        }
    }

    void UpdateStateLand()
    {
        if( !me.m_animation.isPlaying )
        {
            OnStateExit();
        }
    }

    //=========================
    // State Behaviour Functions
    //=========================
    public override void OnStateEnter()
    {
        base.OnStateEnter();

        // Stays off for the whole jump; OnStateExit and OnStateDestroy re-enable it.
        me.collider.enabled = false;

        me.RemoveBuffs();
    }

    public override void OnStateUpdate()
    {
        base.OnStateUpdate();

        switch( state )
        {
            case BehaviourJumpState.IDLE:
                UpdateStateIdle();
                break;
            case BehaviourJumpState.TAKEOFF:
                UpdateStateTakeoff();
                break;
            case BehaviourJumpState.HOVER:
                UpdateStateHover();
                break;
            case BehaviourJumpState.LAND:
                UpdateStateLand();
                break;
        }
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
        me.collider.enabled = true;
        DeactivateEffects(EFFECT_NAME);

        // The last row here is grid height − 1, whatever the enemy's size.
        if( me.m_position.y == NavigationGrid.m_grid_size.y - 1 )
        {
            NavigationGrid.FreeGrid(me.m_position, me.m_size);
            EventManager.RaiseOnPlayerTakeDamage(me.m_damage);
            EventManager.RaiseOnEnemyReachWall(me);
            me.SetInactive();
        }
    }
    public override void OnStateDestroy()
    {
        me.collider.enabled = true;
        DeactivateEffects(EFFECT_NAME);
        base.OnStateDestroy();
    }

    protected virtual bool GetTarget()
    {
        if( m_target.type == MoveTargetType.POINT )
        {
            m_actual_target = new Grid2(UnityEngine.Random.Range(m_target.x.min, m_target.x.max),
                                UnityEngine.Random.Range(m_target.y.min, m_target.y.max));

        }
        else
        {
            int amount = UnityEngine.Random.Range(m_target.amount.min, m_target.amount.max);

            m_actual_target = me.m_position;

            // Forward is +y, left is +x and right is −x; diagonals apply the same amount to both
            // axes. For example, FORWARD_LEFT 2 from (3,4) gives (5,6), and the result is then
            // clamped to the grid.
            switch( m_target.dir )
            {
                case RelativeDirection.FORWARD:
                    m_actual_target.y += amount;
                    break;
                case RelativeDirection.FORWARD_RIGHT:
                    m_actual_target.y += amount;
                    m_actual_target.x -= amount;
                    break;
                case RelativeDirection.FORWARD_LEFT:
                    m_actual_target.y += amount;
                    m_actual_target.x += amount;
                    break;
                case RelativeDirection.BACKWARD:
                    m_actual_target.y -= amount;
                    break;
                case RelativeDirection.BACKWARD_RIGHT:
                    m_actual_target.y -= amount;
                    m_actual_target.x -= amount;
                    break;
                case RelativeDirection.BACKWARD_LEFT:
                    m_actual_target.y -= amount;
                    m_actual_target.x += amount;
                    break;
                case RelativeDirection.LEFT:
                    m_actual_target.x += amount;
                    break;
                case RelativeDirection.RIGHT:
                    m_actual_target.x -= amount;
                    break;
            }

            NavigationGrid.ClampToGrid(ref m_actual_target.x, ref m_actual_target.y, me.m_size);
        }

        if( NavigationGrid.IsGridEmptyExclusive(m_actual_target, me.m_size, me.m_position) )
            return true;

        // SKIP exits the state. WAIT shows idle and retries next update. NEAREST swaps in the
        // nearest free cell, or stays IDLE to retry if there is none. Any other value returns
        // false.
        switch( m_onfail )
        {
            case BEHAVIOUR_FAIL.SKIP:
                OnStateExit();
                return false;
            case BEHAVIOUR_FAIL.WAIT:
                if( !me.m_animation.IsPlaying("idle") )
                    me.m_animation.CrossFade("idle");
                state = BehaviourJumpState.IDLE;
                return false;
            case BEHAVIOUR_FAIL.NEAREST:
                if( !NavigationGrid.GetNearestFree(ref m_actual_target, me.m_size) )
                {
                    state = BehaviourJumpState.IDLE;
                    return false;
                }
                return true;
        }

        return false;

    }

    /// <summary>
    /// Only configuration is copied; phase, chosen target and timings start fresh.
    /// </summary>
    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourJump newbehaviour = new BehaviourJump();
        newbehaviour.CopyBaseMembers(this);

        newbehaviour.m_target = m_target;
        newbehaviour.m_onfail = m_onfail;
        newbehaviour.m_look_at_target = m_look_at_target;
        newbehaviour.m_node_speed = m_node_speed;

        newbehaviour.me = instance;

        return newbehaviour;
    }

    public override bool FromXML(XElement node)
    {
        if( !base.FromXML(node) )
            return false;


        // Only the exact value "yes" disables facing the travel direction; a missing attribute or
        // any other value enables it.
        if( node.Attribute("lock_rotate") != null )
        {
            if( node.Attribute("lock_rotate").Value == "yes" )
                m_look_at_target = false;
            else
                m_look_at_target = true;
        }
        else
            m_look_at_target = true;

        if( node.Attribute("speed") != null )
        {
            // A missing or unparseable speed becomes 0, which falls back to the enemy's speed.
            if( !float.TryParse(node.Attribute("speed").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_node_speed) )
                m_node_speed = 0;
        }
        else
            m_node_speed = 0;

        // Needs either both x and y, or dir. When both forms are present, dir wins.
        if( node.Attribute("x") == null ||
            node.Attribute("y") == null )
        {
            if( node.Attribute("dir") == null )
                return false;
        }

        if( node.Attribute("dir") != null )
        {
            m_target.type = MoveTargetType.RELATIVE;
            // A direction token, optionally followed by a space and an amount range, such as "fw
            // 2". Without an amount, the jump is exactly 1 cell.
            string[] split = node.Attribute("dir").Value.Split(' ');

            switch( split[0] )
            {
                case "f":
                case "fw":
                case "forward":
                    m_target.dir = RelativeDirection.FORWARD;
                    break;
                case "b":
                case "bw":
                case "back":
                case "backward":
                    m_target.dir = RelativeDirection.BACKWARD;
                    break;
                case "l":
                case "lt":
                case "left":
                    m_target.dir = RelativeDirection.LEFT;
                    break;
                case "r":
                case "rt":
                case "right":
                    m_target.dir = RelativeDirection.RIGHT;
                    break;
                case "fl":
                    m_target.dir = RelativeDirection.FORWARD_LEFT;
                    break;
                case "fr":
                    m_target.dir = RelativeDirection.FORWARD_RIGHT;
                    break;
                case "bl":
                    m_target.dir = RelativeDirection.BACKWARD_LEFT;
                    break;
                case "br":
                    m_target.dir = RelativeDirection.BACKWARD_RIGHT;
                    break;
                default:
                    return false;
            }

            if( split.Length > 1 )
            {
                if( !m_target.amount.FromString(split[1]) )
                    return false;
            }
            else
            {
                m_target.amount.min = 1;
                m_target.amount.max = 1;
            }
        }
        else
        {
            m_target.type = MoveTargetType.POINT;
            if( !m_target.x.FromString(node.Attribute("x").Value) )
                return false;
            if( !m_target.y.FromString(node.Attribute("y").Value) )
                return false;

            // Both ends of the x and y ranges pass through NavigationGrid.RelativeToCenter with a
            // 1×1 size.
            NavigationGrid.RelativeToCenter(ref m_target.x.min, ref m_target.y.min, new Grid2(1, 1));
            NavigationGrid.RelativeToCenter(ref m_target.x.max, ref m_target.y.max, new Grid2(1, 1));
        }


        // A missing or unrecognised onfail value defaults to NEAREST.
        if( node.Attribute("onfail") == null )
            m_onfail = BEHAVIOUR_FAIL.NEAREST;
        else
        {
            switch( node.Attribute("onfail").Value )
            {
                case "skip":
                    m_onfail = BEHAVIOUR_FAIL.SKIP;
                    break;
                case "wait":
                    m_onfail = BEHAVIOUR_FAIL.WAIT;
                    break;
                default:
                    m_onfail = BEHAVIOUR_FAIL.NEAREST;
                    break;
            }
        }

        return true;
    }
}
