/*
 * Drives an enemy across the navigation grid one cell per step toward a target chosen when the
 * state is entered: the far row in its own column, a random point inside XML ranges, or a random
 * offset in a named direction. OnStateEnter resolves m_actual_target and fills the waypoint queue
 * with GetPathNaive. Between steps, OnStateUpdate checks whether the behaviour should end, peeks
 * the next waypoint, and waits a random time or replans when that cell is occupied. Otherwise it
 * moves grid occupancy to the waypoint and interpolates the transform over a time derived from
 * locator distance and speed. FromXML sets the target kind, speed override, rotation lock and fail
 * policy, and Clone copies those settings onto a new instance bound to another entity.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

public class BehaviourMove : BaseBehaviour
{
    private const string EFFECT_NAME = "move";
    /// <summary>
    /// When true, each update of a step rotates the entity toward the step's direction; FromXML
    /// clears it only when lock_rotate is exactly "yes".
    /// </summary>
    private bool m_look_at_target;
    /// <summary>
    /// Speed override read from the speed attribute; 0, including after a failed parse, means the
    /// entity's own m_speed is used.
    /// </summary>
    private float m_node_speed;

    /// <summary>
    /// True while a step between two cells is being interpolated; the planning part of
    /// OnStateUpdate runs only while it is false.
    /// </summary>
    public bool m_is_moving;
    /// <summary>
    /// Configured target description; its type selects how OnStateEnter computes m_actual_target.
    /// </summary>
    public MoveTarget m_target;
    public BEHAVIOUR_FAIL m_onfail;


    /// <summary>
    /// Cell the current path leads to; set on entry and rewritten when a column target is reached,
    /// the queue runs dry, or the path is blocked.
    /// </summary>
    private Grid2 m_actual_target;
    private Grid2 m_next_waypoint;
    /// <summary>
    /// Remaining cells of the path, consumed from the front; GetPathNaive and GetPath assign it
    /// through out parameters, so the queue object itself can be replaced.
    /// </summary>
    private Queue<Grid2> m_waypoints;


    /// <summary>
    /// Time.time at the start of the current step and the step's planned duration; their ratio is
    /// the interpolation factor.
    /// </summary>
    private float m_translate_start;
    private float m_translate_time;
    /// <summary>
    /// World positions of the two cell locators the current step moves between.
    /// </summary>
    private Vector3 m_current_origin3d;
    private Vector3 m_current_target3d;

    /// <summary>
    /// Blocked-wait state: on the first block the behaviour idles for m_block_idle_time seconds
    /// counted from m_block_start_time before it tries another way.
    /// </summary>
    private bool m_is_blocked;
    private float m_block_start_time;
    private float m_block_idle_time;

    /// <summary>
    /// Upper bound, in seconds, of the random blocked wait.
    /// </summary>
    private float m_block_idle_max_time = 1.0f;

    public BehaviourMove()
    {
        // Defaults give the column-to-far-row target and the NEAREST fail policy, and adding
        // "move" to m_vfxNames lets ActivateEffects find the effect by that name.
        m_onfail = BEHAVIOUR_FAIL.NEAREST;
        m_target.type = MoveTargetType.UNDEFINED;
        m_look_at_target = true;
        m_vfxNames.Add(EFFECT_NAME);
    }
    public override void OnStateEnter()
    {
        base.OnStateEnter();
        m_is_blocked = false;
        // The target kind decides m_actual_target before any path is planned.
        switch (m_target.type)
        {
            case MoveTargetType.UNDEFINED:
                // move toward player lane
                m_actual_target.x = me.m_position.x;
                // Keeps the current column and uses the last row index, e.g. a grid 10 rows high
                // gives row 9.
                m_actual_target.y = NavigationGrid.m_grid_size.y - 1;
                break;
            case MoveTargetType.POINT:
                // xml define a static target
                m_actual_target = new Grid2(Random.Range(m_target.x.min, m_target.x.max), Random.Range(m_target.y.min, m_target.y.max));
                break;
            case MoveTargetType.RELATIVE:
                // xml define a random direction, and amount
                int amount = Random.Range(m_target.amount.min, m_target.amount.max);
                m_actual_target = me.m_position;
                // Forward adds to y, right subtracts from x and left adds to x. For example, from
                // (4,2) FORWARD_RIGHT with amount 2 gives (2,4).
                switch (m_target.dir)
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
                // The offset can leave the grid, so the cell is clamped with the entity's size
                // before planning.
                NavigationGrid.ClampToGrid(ref m_actual_target.x, ref m_actual_target.y, me.m_size);
                break;
        }

        // Plans from the logical grid position, not the transform, and replaces m_waypoints with
        // the result.
        NavigationGrid.GetPathNaive(me.m_position, m_actual_target, out m_waypoints, me.m_size);

        // Starting with m_is_moving false makes the first update take the first waypoint.
        m_is_moving = false;
        ActivateEffects(EFFECT_NAME);
    }
    public override void OnStateUpdate()
    {
        base.OnStateUpdate();

        // Planning happens only between steps; a step in progress skips straight to interpolation
        // below.
        if (!m_is_moving)
        {
            // While a random blocked wait is still running, the update does nothing.
            if (m_is_blocked && Time.time < m_block_start_time + m_block_idle_time)
            {
                return;
            }

            // reach the end
            if (me.m_position.y == NavigationGrid.m_grid_size.y - me.m_size.y)
            {
                // Row m_grid_size.y - m_size.y is the last row the entity's footprint fits in,
                // e.g. 10 rows and height 2 give row 8. Reaching it ends the behaviour whatever
                // the target kind.
                OnStateExit();
                return;
            }

            // finish movement
            if (me.m_position.x == m_actual_target.x && me.m_position.y == m_actual_target.y)
            {
                // Arrival ends POINT and RELATIVE targets. A column target instead replans to the
                // last fitting row in the same column and stays in this state.
                if (m_target.type == MoveTargetType.UNDEFINED)
                {
                    // assume goal as front line grid, take a more reasonable goal instead
                    m_actual_target = me.m_position;
                    m_actual_target.y = NavigationGrid.m_grid_size.y - me.m_size.y;

                    // clear old waypoints
                    m_waypoints.Clear();
                    // The returned queue replaces the cleared one; m_is_moving stays false so the
                    // next update takes its first waypoint.
                    NavigationGrid.GetPathNaive(me.m_position, m_actual_target, out m_waypoints, me.m_size);

                    m_is_moving = false;
                    return;
                }
                else
                {
                    OnStateExit();
                    return;
                }
            }
            // An empty queue without arrival ends non-column targets; a column target replans to
            // the nearest free cell on the last fitting row.
            if (m_waypoints.Count == 0)
            {
                if (m_target.type != MoveTargetType.UNDEFINED)
                {
                    OnStateExit();
                    return;
                }

                // do the work here again 
                m_actual_target = me.m_position;
                m_actual_target.y = NavigationGrid.m_grid_size.y - me.m_size.y;
                NavigationGrid.GetNearestFree(ref m_actual_target, me.m_size);
                NavigationGrid.GetPathNaive(me.m_position, m_actual_target, out m_waypoints, me.m_size);
            }
            // If replanning still gave no path, the entity idles and the same replanning is tried
            // on the next update.
            if (m_waypoints.Count == 0)
            {
                // still no right waypoint => stop
                me.m_animation.CrossFade("idle");
                return;
            }

            // Peek leaves the waypoint in the queue, so a blocked cell is retried rather than
            // skipped.
            Grid2 waypoint = m_waypoints.Peek();
            // The occupancy test passes the current position as the cell to exclude, so the
            // entity's own footprint is not counted against a neighbouring waypoint.
            if (!NavigationGrid.IsGridEmptyExclusive(waypoint, me.m_size, me.m_position))
            {
                // handle blocked
                if (false == m_is_blocked)
                {
                    // First block: start a random wait between 0 and m_block_idle_max_time
                    // seconds, then return; the wait check at the top holds further updates until
                    // it ends.
                    m_is_blocked = true;
                    m_block_start_time = Time.time;
                    m_block_idle_time = Random.Range(0.0f, m_block_idle_max_time);
                    return;
                }

                // blocked for too long
                m_is_blocked = false;
                Queue<Grid2> new_waypoints;
                if (m_target.type == MoveTargetType.UNDEFINED)
                {
                    // fail for the simple path finding
                    NavigationGrid.GetNearestFree(ref m_actual_target, me.m_size);
                    if (NavigationGrid.GetPath(me.m_position, m_actual_target, out new_waypoints, me.m_size))
                    {
                        m_waypoints = new_waypoints;
                    }
                    else
                    {
                        m_actual_target.x = Random.Range(0, NavigationGrid.m_grid_size.x);
                        NavigationGrid.GetPathNaive(me.m_position, m_actual_target, out m_waypoints, me.m_size);
                    }
                    return;
                }

                // handle fail move
                switch (m_onfail)
                {
                    case BEHAVIOUR_FAIL.SKIP:
                        OnStateExit();
                        break;
                    case BEHAVIOUR_FAIL.WAIT:
                        me.m_animation.CrossFade("idle");
                        break;
                    case BEHAVIOUR_FAIL.NEAREST:
                    default:
                        NavigationGrid.GetNearestFree(ref m_actual_target, me.m_size);
                        if (NavigationGrid.GetPath(me.m_position, m_actual_target, out new_waypoints, me.m_size))
                        {
                            m_waypoints = new_waypoints;
                        }
                        else
                        {
                            me.m_animation.CrossFade("idle");
                        }
                        break;
                }
                return;
            }

            // handling free waypoint 
            m_is_blocked = false;
            // Occupancy moves to the destination before the step is animated, so other movers'
            // checks see the cell taken for the whole step.
            m_next_waypoint = m_waypoints.Dequeue();
            NavigationGrid.FreeGrid(me.m_position, me.m_size);
            NavigationGrid.OccupyGrid(m_next_waypoint, me.m_size);

            // calc speed
            float speed = m_node_speed == 0.0f ? me.m_speed : m_node_speed;
            if (m_next_waypoint.y == me.m_position.y)
            {
                speed *= Constants.zMoveCompensation;
            }
            if (m_next_waypoint.y != me.m_position.y && m_next_waypoint.x != me.m_position.x)
            {
                speed *= Constants.xzMoveCompensation;
            }

            m_current_origin3d = NavigationGrid.GetLocator(me.m_position, me.m_size);
            m_current_target3d = NavigationGrid.GetLocator(m_next_waypoint, me.m_size);

            // calc move distance to determine total time
            float dist = (m_current_target3d - m_current_origin3d).magnitude;
            // Duration is locator distance over speed, e.g. distance 1.5 at speed 2 gives 0.75 s.
            m_translate_time = dist / speed;
            // The logical position jumps to the destination at the start of the step, ahead of the
            // transform.
            me.m_position = m_next_waypoint;
            m_translate_start = Time.time;
            m_is_moving = true;
            me.m_animation.CrossFade("run");
        }

        if (m_is_moving)
        {
            // After an interruption the step restarts from the transform's current position toward
            // m_position's locator. It uses me.m_speed, not the node speed or the compensation
            // factors.
            if (me.m_move_interrupted)
            {
                m_current_origin3d = me.transform.position;
                m_current_target3d = NavigationGrid.GetLocator(me.m_position, me.m_size);
                float dist = (m_current_target3d - m_current_origin3d).magnitude;
                m_translate_start = Time.time;
                m_translate_time = dist / me.m_speed;
                me.m_move_interrupted = false;
            }
            // A zero duration skips interpolation, so there is no division by zero, and ends the
            // step at once.
            if (m_translate_time > 0)
            {
                // For example, a step started at 10.0 s lasting 0.5 s has rate 0.5 at 10.25 s. The
                // rate is capped at 1 so the entity never passes the target.
                float rate = (Time.time - m_translate_start) / m_translate_time;
                rate = rate > 1 ? 1 : rate;
                me.transform.position = Vector3.Lerp(m_current_origin3d, m_current_target3d, rate);
                if (m_look_at_target)
                {
                    // Turns at most m_rotate_speed degrees per update toward LookRotation of
                    // origin minus target.
                    me.transform.rotation = Quaternion.RotateTowards(me.transform.rotation, Quaternion.LookRotation(m_current_origin3d - m_current_target3d), me.m_rotate_speed);
                }
                if (rate >= 1)
                {
                    // The step ends here; the next update runs the planning part again.
                    m_is_moving = false;
                }
            }
            else
            {
                m_is_moving = false;
            }
        }
    }

    public override void OnStateExit()
    {
        // Stops the "move" effect before the base exit runs.
        DeactivateEffects(EFFECT_NAME);
        base.OnStateExit();
    }

    public override void OnStateDestroy()
    {
        // OnStateDestroy stops the effect too, so it is cleared whether the state exits or is
        // destroyed.
        DeactivateEffects(EFFECT_NAME);
        base.OnStateDestroy();
    }

    /// <summary>
    /// Copies only configuration; m_actual_target, waypoints and step timing are rebuilt by
    /// OnStateEnter on the new instance.
    /// </summary>
    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourMove clone = new BehaviourMove();
        clone.CopyBaseMembers(this);
        clone.m_target = m_target;
        clone.m_onfail = m_onfail;
        clone.m_look_at_target = m_look_at_target;
        clone.m_node_speed = m_node_speed;
        clone.me = instance;
        return clone;
    }

    public override bool FromXML(XElement node)
    {
        // Base attributes are parsed first, and their failure fails the whole node.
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

        if (node.Attribute("speed") != null)
        {
            // Parsing with the invariant culture reads "1.5" the same on every locale; a bad value
            // leaves 0, which means the entity speed is used.
            if (!float.TryParse(node.Attribute("speed").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_node_speed))
            {
                m_node_speed = 0.0f;
            }
        }
        else
        {
            m_node_speed = 0.0f;
        }

        // With no dir and no x/y pair the target is the column target; a lone x or y without dir
        // also ends up here.
        if (node.Attribute("x") == null || node.Attribute("y") == null)
        {
            if (node.Attribute("dir") == null) 
            {
                m_target.type = MoveTargetType.UNDEFINED;
            }
        }


        // dir takes priority over x and y. Its first space-separated token names the direction,
        // and an optional second token is parsed by FromString as the amount range.
        if (node.Attribute("dir") != null)
        {
            m_target.type = MoveTargetType.RELATIVE;
            string[] attrs = node.Attribute("dir").Value.Split(' ');
            switch (attrs[0])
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
                    // An unknown direction token fails the whole node.
                    return false;
            }
            if (attrs.Length > 1)
            {
                if (!m_target.amount.FromString(attrs[1]))
                {
                    return false;
                }
            }
            else
            {
                m_target.amount.min = 1;
                m_target.amount.max = 1;
            }
        }
        else if (node.Attribute("x") != null && node.Attribute("y") != null)
        {
            // Both ranges must parse, or the node fails.
            m_target.type = MoveTargetType.POINT;
            if (!m_target.x.FromString(node.Attribute("x").Value))
            {
                return false;
            }
            if (!m_target.y.FromString(node.Attribute("y").Value))
            {
                return false;
            }

            // offset to grid correct relative point
            NavigationGrid.RelativeToCenter(ref m_target.x.min, ref m_target.y.min, new Grid2(1, 1));
            // Both range ends pass through RelativeToCenter with a 1x1 size, so OnStateEnter draws
            // from converted coordinates.
            NavigationGrid.RelativeToCenter(ref m_target.x.max, ref m_target.y.max, new Grid2(1, 1));
        }
        if (node.Attribute("onfail") == null)
        {
            // A missing or unrecognised onfail value means NEAREST.
            m_onfail = BEHAVIOUR_FAIL.NEAREST;
        }
        else
        {
            switch (node.Attribute("onfail").Value)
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
