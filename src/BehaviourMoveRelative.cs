/*
 * Moves an enemy a random number of cells in one fixed direction. OnStateEnter lays out a straight
 * line of waypoints at offsets 1, 2, … from the starting cell, stopping at the first cell IsValid
 * rejects. OnStateUpdate walks them one step at a time; when the next cell is occupied it rechecks
 * once after a short delay and then applies the onfail policy. Each step frees the old cells,
 * occupies the new ones and sets the entity's m_speed from m_base_speed by direction before
 * interpolating the transform. A step that ends on the last grid row frees the cells, raises
 * damage and wall events and deactivates the entity.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class BehaviourMoveRelative : BaseBehaviour
{
    /// <summary>
    /// Blocked handling: after more than m_block_retry_time seconds, one recheck is allowed; if the
    /// cell is still taken, the following update applies m_onfail.
    /// </summary>
    private int m_block_retry_tolerance = 1;
    private float m_block_retry_time = 0.1f;

    public RelativeDirection m_direction;
    public RangeInt m_move_amount_range;

    /// <summary>
    /// Drawn on each entry from m_move_amount_range with an exclusive int upper bound, e.g. min 2
    /// and max 4 give 2 or 3; equal bounds give that value.
    /// </summary>
    public int m_move_amount;
    public BEHAVIOUR_FAIL m_onfail;
    public bool m_look_at_target;

    /// <summary>
    /// Waypoints in travel order; replaced wholesale when the NEAREST fallback replans with
    /// GetPath.
    /// </summary>
    private Queue<Grid2> m_move_waypoints;
    private bool m_is_moving;
    private float m_step_start_time;
    private float m_step_total_time;
    private Vector3 m_current_origin3d;
    private Vector3 m_current_target3d;

    private bool m_is_blocked;
    /// <summary>
    /// Time the block began, which is not reset between rechecks, and how many rechecks have been
    /// made.
    /// </summary>
    private float m_block_time;
    private int m_block_retries;

    public BehaviourMoveRelative() { }
    public override void OnStateEnter()
    {
        base.OnStateEnter();
        m_move_waypoints = new Queue<Grid2>();
        m_move_amount= Random.Range(m_move_amount_range.min, m_move_amount_range.max);
        bool isInGrid = true;
        int moved = 1;
        // Offsets are measured from the starting cell, not chained. From (3,5) FORWARD with amount
        // 3 the queue is (3,6), (3,7), (3,8). The do-while tries one cell even when the amount is
        // 0.
        do
        {
            Grid2 postion = me.m_position;
            switch (m_direction)
            { 
                case RelativeDirection.FORWARD:
                    postion.y += moved;
                    break;
                case RelativeDirection.FORWARD_RIGHT:
                    postion.y += moved;
                    postion.x -= moved;
                    break;
                case RelativeDirection.FORWARD_LEFT:
                    postion.y += moved;
                    postion.x += moved;
                    break;
                case RelativeDirection.BACKWARD:
                    postion.y -= moved;
                    break;
                case RelativeDirection.BACKWARD_RIGHT:
                    postion.y -= moved;
                    postion.x -= moved;
                    break;
                case RelativeDirection.BACKWARD_LEFT:
                    postion.y -= moved;
                    postion.x += moved;
                    break;
                case RelativeDirection.LEFT:
                    postion.x += moved;
                    break;
                case RelativeDirection.RIGHT:
                    postion.x -= moved;
                    break;
            }

            // The assignment records validity, so the first cell outside the grid ends the loop
            // and nothing beyond it is queued.
            if (isInGrid = NavigationGrid.IsValid(postion, me.m_size))
            {
                m_move_waypoints.Enqueue(postion);
            }
            moved++;
        } while (isInGrid && moved <= m_move_amount);

        m_is_moving = false;
        m_is_blocked = false;
        me.m_animation.CrossFade("run");
    }
    public override void OnStateUpdate()
    {
        base.OnStateUpdate();

        // An interruption restarts the current step from the transform's position toward
        // m_position's locator at the entity's current m_speed.
        if (m_is_moving && me.m_move_interrupted)
        {
            m_current_origin3d = me.transform.position;
            m_current_target3d = NavigationGrid.GetLocator(me.m_position, me.m_size);
            float dist = (m_current_target3d - m_current_origin3d).magnitude;
            m_step_start_time = Time.time;
            m_step_total_time = dist / me.m_speed;
            me.m_move_interrupted = false;
        }

        // While blocked, no interpolation or planning happens; every path through this branch
        // returns.
        if (m_is_blocked)
        {
            if (Time.time > m_block_time + m_block_retry_time)
            {
                if (m_block_retries < m_block_retry_tolerance)
                {

                    // A recheck clears the block only if the front waypoint is now free. The retry
                    // count rises either way, so a failed recheck leads to m_onfail on the next
                    // update.
                    if (m_move_waypoints.Count>0 && NavigationGrid.IsGridEmptyExclusive(m_move_waypoints.Peek(), me.m_size, me.m_position))
                    {
                        m_is_blocked = false;
                        me.m_animation.CrossFade("run");
                    }

                    m_block_retries++;
                    return; 
                }
                // Retried
                switch (m_onfail)
                {
                    case BEHAVIOUR_FAIL.SKIP:
                    default:
                        OnStateExit();
                        break;
                    case BEHAVIOUR_FAIL.NEAREST:
                        Grid2 g = me.m_position;
                        if (NavigationGrid.GetNearestFreeDirection(m_direction,ref g,me.m_size)
                            && NavigationGrid.GetPath(me.m_position, g,out m_move_waypoints,me.m_size))
                        {
                            m_is_blocked = false;
                            me.m_animation.CrossFade("run");
                        }
                        else
                        {
                            OnStateExit();
                        }
                        break;

                }
            }
            return;
        }

        if (!m_is_moving)
        {
            // An empty queue, whether the line is finished or was empty from the start, ends the
            // behaviour.
            if (m_move_waypoints.Count==0)
            {
                OnStateExit();
                return;
            }
            Grid2 next_waypoint = m_move_waypoints.Peek();
            if (!NavigationGrid.IsGridEmptyExclusive(next_waypoint, me.m_size, me.m_position))
            {
                // Entering the blocked state resets the retry count and times the delay from now.
                m_is_blocked = true;
                m_block_time = Time.time;
                m_block_retries = 0;
                me.m_animation.CrossFade("idle");
                return;
            }
            else
            {
                next_waypoint = m_move_waypoints.Dequeue();
                m_current_origin3d = NavigationGrid.GetLocator(me.m_position, me.m_size);
                m_current_target3d = NavigationGrid.GetLocator(next_waypoint, me.m_size);
                float dist = (m_current_target3d - m_current_origin3d).magnitude;
                m_step_start_time = Time.time;

                // Occupancy moves to the destination before the step is animated, so other movers
                // see the cell taken for the whole step.
                NavigationGrid.FreeGrid(me.m_position, me.m_size);
                NavigationGrid.OccupyGrid(next_waypoint, me.m_size);

                // A column step uses base speed, a row step zMoveCompensation and a diagonal step
                // xzMoveCompensation. The result stays on the entity's m_speed, which the
                // interruption restart uses.
                if (next_waypoint.x == me.m_position.x)
                {
                    me.m_speed = me.m_base_speed;
                }
                if (next_waypoint.y == me.m_position.y)
                {
                    me.m_speed = me.m_base_speed * Constants.zMoveCompensation;
                }
                if (next_waypoint.y != me.m_position.y  && next_waypoint.x != me.m_position.x)
                {
                    me.m_speed = me.m_base_speed * Constants.xzMoveCompensation;
                }
                // For example, a locator distance of 1 at speed 2 gives a 0.5 s step.
                m_step_total_time = dist / me.m_speed;

                // Clearing the flag here keeps an earlier interruption from restarting the new
                // step.
                me.m_move_interrupted = false;
                me.m_position = next_waypoint;
                m_is_moving = true;
                // Interpolation starts on the next update.
                return;
            }
        }
        // Rate is elapsed over total step time, capped at 1, e.g. 0.2 s into a 0.5 s step gives
        // 0.4.
        float rate = (Time.time - m_step_start_time) / m_step_total_time;
        rate = rate > 1 ? 1 : rate;
        me.transform.position = Vector3.Lerp(m_current_origin3d, m_current_target3d, rate);
        if (m_look_at_target)
        {
            // Turns at most 7.5 degrees per update toward LookRotation of origin minus target.
            me.transform.rotation = Quaternion.RotateTowards(me.transform.rotation, Quaternion.LookRotation(m_current_origin3d - m_current_target3d), 7.5f);
        }

        if (rate >= 1)
        {
            // move is done
            m_is_moving = false;

            // potential hit players?
            if(me.m_position.y == NavigationGrid.m_grid_size.y - 1)
            {
                // release
                NavigationGrid.FreeGrid(me.m_position, me.m_size);
                // On the last row the entity leaves the grid: its cells are freed first, then
                // damage and wall events are raised and the entity is made inactive.
                EventManager.RaiseOnPlayerTakeDamage(me.m_damage);
                EventManager.RaiseOnEnemyReachWall(me);
                me.SetInactive();
            }
            
        }
    }

    public override void OnStateExit()
    {

        base.OnStateExit();
    }

    /// <summary>
    /// The drawn m_move_amount and the waypoints are not copied; OnStateEnter draws and builds them
    /// again.
    /// </summary>
    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourMoveRelative clone = new BehaviourMoveRelative();
        clone.CopyBaseMembers(this);
        clone.m_direction = m_direction;
        clone.m_move_amount_range = m_move_amount_range;
        clone.m_onfail = m_onfail;
        clone.m_look_at_target = m_look_at_target;
        clone.me = instance;
        return clone;
    }

    public override bool FromXML(XElement node)
    {
        if (!base.FromXML(node))
        {
            return false;
        }

        if (node.Attribute("lock_rotate") != null)
        {
            if (node.Attribute("lock_rotate").Value == "yes")
            {
                m_look_at_target = false;
            }
            else
            {
                m_look_at_target = true;
            }
        }
        else
        {
            m_look_at_target = true;
        }

        if (node.Attribute("dir") == null)
        {
            // The dir attribute is required for this behaviour.
            return false;
        }
        string[] attrs = node.Attribute("dir").Value.Split(' ');
        switch (attrs[0])
        {
            case "f":
            case "fw":
            case "forward":
                m_direction = RelativeDirection.FORWARD;
                break;
            case "b":
            case "bw":
            case "back":
            case "backward":
                m_direction = RelativeDirection.BACKWARD;
                break;
            case "l":
            case "lt":
            case "left":
                m_direction = RelativeDirection.LEFT;
                break;
            case "r":
            case "rt":
            case "right":
                m_direction = RelativeDirection.RIGHT;
                break;
            case "fl":
                m_direction = RelativeDirection.FORWARD_LEFT;
                break;
            case "fr":
                m_direction = RelativeDirection.FORWARD_RIGHT;
                break;
            case "bl":
                m_direction = RelativeDirection.BACKWARD_LEFT;
                break;
            case "br":
                m_direction = RelativeDirection.BACKWARD_RIGHT;
                break;
            default:
                return false;
        }
        // An optional second token sets the amount range through FromString; without it the move
        // is exactly one cell.
        if (attrs.Length > 1)
        {
            if (!m_move_amount_range.FromString(attrs[1]))
            {
                return false;
            }
        }
        else
        {
            m_move_amount_range.min = 1;
            m_move_amount_range.max = 1;
        }
        // parse onfail setting
        if (node.Attribute("onfail") == null)
        {
            // Only the absence of onfail or "skip" gives SKIP; any other value gives NEAREST, so
            // there is no WAIT policy here.
            m_onfail = BEHAVIOUR_FAIL.SKIP;
        }
        else
        {
            switch (node.Attribute("onfail").Value)
            {
                case "skip":
                    m_onfail = BEHAVIOUR_FAIL.SKIP;
                    break;
                default:
                    m_onfail = BEHAVIOUR_FAIL.NEAREST;
                    break;
            }
        }

        return true;
    }
}
