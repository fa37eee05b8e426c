/*
 * Moves an enemy to a random cell inside a configured rectangle. OnStateEnter draws and clamps the
 * goal, takes the nearest free cell or exits per onfail when the goal is occupied, then builds
 * waypoints by moving each axis one cell toward the goal per waypoint: diagonal until one axis
 * matches, straight after that. OnStateUpdate uses the same step, block-recheck and last-row
 * handling as the relative mover. Its NEAREST fallback replans with GetPath to the goal, or to the
 * goal's nearest free cell. FromXML reads x and y as "min" or "min:max" integers passed through
 * RelativeToCenter.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class BehaviourMoveTo : BaseBehaviour
{
    private int m_block_retry_tolerance = 1;
    /// <summary>
    /// Delay in seconds before the single recheck of a blocked waypoint.
    /// </summary>
    private float m_block_retry_time = 0.01f;
    /// <summary>
    /// Rectangle corners after FromXML's conversion; OnStateEnter draws m_goal between them.
    /// </summary>
    public Grid2 m_point_max;
    public Grid2 m_point_min;
    public Grid2 m_goal;
    public BEHAVIOUR_FAIL m_onfail;
    public bool m_look_at_target;

    private Queue<Grid2> m_move_waypoints;
    private bool m_is_moving;
    private float m_step_start_time;
    private float m_step_total_time;
    private Vector3 m_current_origin3d;
    private Vector3 m_current_target3d;


    private bool m_is_blocked;
    private float m_block_time;
    private int m_block_retries;

    public BehaviourMoveTo() { }
    public override void OnStateEnter()
    {
        base.OnStateEnter();
        m_move_waypoints = new Queue<Grid2>();
        // Int Random.Range excludes the upper bound, so corners 2 and 5 give 2, 3 or 4; equal
        // corners give that value.
        m_goal.x = Random.Range(m_point_min.x, m_point_max.x);
        m_goal.y = Random.Range(m_point_min.y, m_point_max.y);
        NavigationGrid.ClampToGrid(ref m_goal.x, ref m_goal.y, me.m_size);


        // An occupied goal ends the behaviour under SKIP. Otherwise it is replaced by the nearest
        // free cell, and the behaviour exits if there is none.
        if (false == NavigationGrid.IsGridEmptyExclusive(m_goal, me.m_size, me.m_position))
        {
            if (m_onfail == BEHAVIOUR_FAIL.SKIP)
            {
                OnStateExit();
                return;
            }
            else
            {
                if (false == NavigationGrid.GetNearestFree(ref m_goal, me.m_size))
                {
                    OnStateExit();
                    return;
                }
            }
        }
        
        Grid2 pos_iter = me.m_position;
        // Each waypoint moves each unmatched axis one cell toward the goal. From (1,1) to (4,2)
        // the queue is (2,2), (3,2), (4,2). The loop ends when both axes match, so a goal equal to
        // the start queues nothing.
        while (pos_iter.x != m_goal.x || pos_iter.y != m_goal.y)
        {
            int a = m_goal.x - pos_iter.x;
            int b = m_goal.y - pos_iter.y;
            if (a != 0)
            {
                if (a > 0)
                {
                    pos_iter.x++;
                }
                else
                {
                    pos_iter.x--;
                }
            }
            if (b != 0)
            {
                if (b > 0)
                {
                    pos_iter.y++;
                }
                else
                {
                    pos_iter.y--;
                }
            }
            m_move_waypoints.Enqueue(pos_iter);
        }
        m_is_moving = false;
        m_is_blocked = false;
        me.m_animation.CrossFade("run");
    }
    public override void OnStateUpdate()
    {
        base.OnStateUpdate();

        // An interruption restarts the step from the transform's position toward m_position's
        // locator at the entity's m_speed.
        if (m_is_moving && me.m_move_interrupted)
        {
            m_current_origin3d = me.transform.position;
            m_current_target3d = NavigationGrid.GetLocator(me.m_position, me.m_size);
            float dist = (m_current_target3d - m_current_origin3d).magnitude;
            m_step_start_time = Time.time;
            m_step_total_time = dist / me.m_speed;
            me.m_move_interrupted = false;
        }

        if (m_is_blocked)
        {
            if (Time.time > m_block_time + m_block_retry_time)
            {
                // One recheck is allowed after the delay; whether or not it clears the block, the
                // next blocked update applies m_onfail.
                if (m_block_retries < m_block_retry_tolerance)
                {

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
                        // check if target is free
                        Grid2 goal = m_goal;
                        if (false == NavigationGrid.IsGridEmptyExclusive(goal, me.m_size, me.m_position)
                            && false == NavigationGrid.GetNearestFree(ref goal, me.m_size))
                        {
                            OnStateExit();
                        }
                        else
                        {
                            if (NavigationGrid.GetPath(me.m_position, goal, out m_move_waypoints, me.m_size))
                            {
                                m_is_blocked = false;
                                me.m_animation.CrossFade("run");
                            }
                            else
                            {
                                OnStateExit();
                            }
                        }
                        break;

                }
            }
            return;
        }

        if (!m_is_moving)
        {
            // An empty queue means the goal was reached or no path was built, and the behaviour
            // ends.
            if (m_move_waypoints.Count == 0)
            {
                OnStateExit();
                return;
            }
            Grid2 next_waypoint = m_move_waypoints.Peek();
            if (!NavigationGrid.IsGridEmptyExclusive(next_waypoint, me.m_size, me.m_position))
            {
                // Entering the blocked state idles the entity and times the delay from now.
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

                // Occupancy moves to the destination before the step is animated.
                NavigationGrid.FreeGrid(me.m_position, me.m_size);
                NavigationGrid.OccupyGrid(next_waypoint, me.m_size);

                // calculate difference

                if (next_waypoint.x == me.m_position.x)
                {
                    me.m_speed = me.m_base_speed;
                }
                if (next_waypoint.y == me.m_position.y)
                {
                    me.m_speed = me.m_base_speed * Constants.zMoveCompensation;
                }
                if (next_waypoint.y != me.m_position.y && next_waypoint.x != me.m_position.x)
                {
                    me.m_speed = me.m_base_speed * Constants.xzMoveCompensation;
                }
                // The speed chosen above (base for column steps, zMoveCompensation for row steps,
                // xzMoveCompensation for diagonals) stays on the entity. The step time is locator
                // distance over that speed, and each value is written to the log.
                m_step_total_time = dist / me.m_speed; 
                Debug.Log("m_step_total_time:  " + m_step_total_time);

                me.m_move_interrupted = false;
                // The logical position moves to the destination at the start of the step.
                me.m_position = next_waypoint;
                m_is_moving = true;
                return;
            }
        }
        // Rate is elapsed over total step time, capped at 1, e.g. 0.3 s into a 0.6 s step gives
        // 0.5.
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
            if (me.m_position.y == NavigationGrid.m_grid_size.y - 1)
            {
                // release
                NavigationGrid.FreeGrid(me.m_position, me.m_size);
                // A step ending on the last row frees the cells, raises the damage and wall events
                // and deactivates the entity.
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

    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourMoveTo clone = new BehaviourMoveTo();
        clone.CopyBaseMembers(this);
        // m_goal is copied but redrawn by OnStateEnter on the new instance.
        clone.m_goal = m_goal;
        clone.m_point_max = m_point_max;
        clone.m_point_min = m_point_min;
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

        // Both x and y are required.
        if (node.Attribute("x") == null || node.Attribute("y") == null)
        {
            return false;
        }
        string[] xs = node.Attribute("x").Value.Split(':');
        // "3" sets both bounds to 3 and "2:5" sets 2 and 5; a part that is not an integer fails
        // the node.
        if (!int.TryParse(xs[0], out m_point_min.x))
        {
            return false;
        }
        if (xs.Length > 1)
        {
            if (!int.TryParse(xs[1], out m_point_max.x))
            {
                return false;
            }
        }
        else
        {
            m_point_max.x = m_point_min.x;
        }
        string[] ys = node.Attribute("y").Value.Split(':');
        if (!int.TryParse(ys[0], out m_point_min.y))
        {
            return false;
        }
        if (ys.Length > 1)
        {
            if (!int.TryParse(ys[1], out m_point_max.y))
            {
                return false;
            }
        }
        else
        {
            m_point_max.y = m_point_min.y;
        }

        // offset to grid correct relative point
        NavigationGrid.RelativeToCenter(ref m_point_min.x, ref m_point_min.y, new Grid2(1, 1));
        // Both corners pass through RelativeToCenter with a 1x1 size after parsing, so stored
        // bounds are converted coordinates.
        NavigationGrid.RelativeToCenter(ref m_point_max.x, ref m_point_max.y, new Grid2(1, 1));

        // parse onfail setting
        if (node.Attribute("onfail") == null)
        {
            // onfail defaults to SKIP; only "skip" keeps SKIP, and any other value selects
            // NEAREST.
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
