/*
 * Drives an enemy forward along +y on the NavigationGrid one cell at a time, moving its transform
 * smoothly between cell locators and reserving each destination cell before the step begins. Each
 * update does one of three things: start a step from the waypoint queue, interpolate the active
 * step, or wait while blocked. While blocked it rechecks the head waypoint on a timer. Past the
 * retry limit it picks a detour: straight ahead, then left or right with a free diagonal partner,
 * then a path to a free cell in the last row. OnStateEnter must run before updates because it
 * creates the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

public class BehaviourCharge : BaseBehaviour
{
    /// <summary>
    /// Cells still to step into, taken from the front. A cell leaves the queue only once it is
    /// found free, so an occupied cell stays at the head for the blocked-mode retries.
    /// </summary>
    Queue<Grid2> m_move_waypoints;

    /// <summary>
    /// True while a step is being interpolated. The start time and total time below turn elapsed
    /// time into the interpolation parameter.
    /// </summary>
    bool m_is_moving;
    float m_step_start_time;
    float m_step_total_time;
    public bool m_look_at_target = true;

    /// <summary>
    /// World-space endpoints of the current step; the transform moves from origin to target.
    /// </summary>
    Vector3 m_current_origin3d;
    Vector3 m_current_target3d;

    /// <summary>
    /// Blocked mode: m_block_time marks when blocking began, and retries wait m_block_retry_time
    /// (0.15 s) after it, up to m_block_retry_tolerance.
    /// </summary>
    bool m_is_blocked;
    float m_block_time;
    float m_block_retry_time = 0.15f;
    int m_block_retries;
    int m_block_retry_tolerance;

    public BehaviourCharge()
    {
    }

    //=========================
    // State Behaviour Functions
    //=========================
    public override void OnStateEnter()
    {
        base.OnStateEnter();

        // A fresh queue on every entry, so waypoints from an earlier activation are discarded.
        m_move_waypoints = new Queue<Grid2>();

        m_is_moving = false;
        m_is_blocked = false;

        me.m_animation.CrossFade("run");
    }

    public override void OnStateUpdate()
    {
        base.OnStateUpdate();

        //if move is interrupted, find new positions
        if( m_is_moving && me.m_move_interrupted )
        {
            // m_position already holds the step's destination cell. The step is restarted from
            // wherever the transform is now, covering the remaining distance at m_speed. For
            // example, 1.2 units left at speed 4 gives 0.3 s.
            m_current_origin3d = me.transform.position;
            m_current_target3d = NavigationGrid.GetLocator(me.m_position, me.m_size);


            float distance = (m_current_target3d - m_current_origin3d).magnitude;
            m_step_start_time = Time.time;
            m_step_total_time = distance / me.m_speed;

            me.m_move_interrupted = false;
        }

        if( !m_is_blocked )
        {
            if( !m_is_moving )
            {
                // With nothing queued, the default next cell is one row ahead (y + 1), which is
                // what makes the charge go forward.
                if( m_move_waypoints.Count == 0 )
                {
                    m_move_waypoints.Enqueue(new Grid2(me.m_position.x, me.m_position.y + 1));
                }

                // Peek rather than Dequeue, so an occupied cell is kept for later retries.
                Grid2 next_grid = m_move_waypoints.Peek();
                {
                    if( NavigationGrid.IsGridEmptyExclusive(next_grid, me.m_size, me.m_position) )
                    {
                        next_grid = m_move_waypoints.Dequeue();

                        /*need to compensate speed to operate on the diagonal*/

                        m_current_origin3d = NavigationGrid.GetLocator(me.m_position, me.m_size);
                        m_current_target3d = NavigationGrid.GetLocator(next_grid, me.m_size);


                        float distance = (m_current_target3d - m_current_origin3d).magnitude;
                        m_step_start_time = Time.time;


                        // Occupancy moves to the destination when the step starts, not when it
                        // ends, so no other enemy can claim the cell mid-step.
                        NavigationGrid.FreeGrid(me.m_position, me.m_size);
                        NavigationGrid.OccupyGrid(next_grid, me.m_size);

                        // Speed depends on the step's axis: same column uses base speed, same row
                        // uses zMoveCompensation, and a diagonal uses xzMoveCompensation. If both
                        // coordinates match, the second check wins. Step time is distance / speed,
                        // so 2 units at speed 4 takes 0.5 s.
                        if( next_grid.x == me.m_position.x )
                            me.m_speed = me.m_base_speed;
                        if( next_grid.y == me.m_position.y )
                            me.m_speed = me.m_base_speed * Constants.zMoveCompensation;
                        if( next_grid.y != me.m_position.y && next_grid.x != me.m_position.x )
                            me.m_speed = me.m_base_speed * Constants.xzMoveCompensation;
                        m_step_total_time = distance / me.m_speed;

                        me.m_move_interrupted = false;
                        // Position is updated at step start, so the interrupt handling and the
                        // wall check both treat the destination as the current cell.
                        me.m_position = next_grid;
                        m_is_moving = true;
                    }
                    else
                    {
                        // Enters blocked mode: starts the retry timer, zeroes the retry count and
                        // switches to the idle animation.
                        m_is_blocked = true;
                        m_block_retries = 0;
                        m_block_time = Time.time;
                        me.m_animation.CrossFade("idle");
                    }
                }
            }
            else
            {
                // Normalized progress clamped to 1. For example, 0.25 s into a 0.5 s step gives
                // 0.5, so the transform sits halfway between the locators.
                float param = (Time.time - m_step_start_time) / m_step_total_time;
                param = param > 1.0f ? 1.0f : param;

                me.transform.position = Vector3.Lerp(m_current_origin3d, m_current_target3d, param);

                if( m_look_at_target )
                {
                    // LookRotation(origin − target) faces back along the direction of travel. The
                    // rotation turns toward it by at most 7.5 degrees per update.
                    me.transform.rotation = Quaternion.RotateTowards(me.transform.rotation, Quaternion.LookRotation(m_current_origin3d - m_current_target3d), 7.5f);
                }

                if( param >= 1.0f )
                {
                    m_is_moving = false;

                    // The wall row is grid height minus the enemy's y size, the last row the
                    // footprint fits in. For example, a grid 10 high and size 2 gives row 8.
                    if( me.m_position.y == NavigationGrid.m_grid_size.y - me.m_size.y )
                    {
                        NavigationGrid.FreeGrid(me.m_position, me.m_size);
                        EventManager.RaiseOnPlayerTakeDamage(me.m_damage);
                        EventManager.RaiseOnEnemyReachWall(me);
                        me.SetInactive();
                    }
                }
            }
        }
        else
        {
            // m_block_time is not updated by retries, so once the delay has passed, every update
            // counts as one retry.
            if( Time.time > m_block_time + m_block_retry_time )
            {
                if( m_block_retries < m_block_retry_tolerance )
                {
                    // Resumes only if the head waypoint is now free; the step itself starts
                    // through the normal path on the next update.
                    if( m_move_waypoints.Count > 0 && NavigationGrid.IsGridEmptyExclusive(m_move_waypoints.Peek(), me.m_size, me.m_position) )
                    {
                        m_is_blocked = false;
                        me.m_animation.CrossFade("run");
                    }
                    m_block_retries++;
                }
                else
                {
                    // Gives up on the current queue and replaces it with a single detour cell or a
                    // computed path.
                    m_is_blocked = false;
                    me.m_animation.CrossFade("run");


                    m_move_waypoints.Clear();
                    
                    // Candidates in order: straight ahead; one cell left (x − 1) only if the cell
                    // diagonally ahead-left is also free; then one cell right (x + 1) with the
                    // ahead-right partner.
                    Grid2 next = new Grid2(me.m_position.x, me.m_position.y + 1);
                    Grid2 partner = new Grid2(me.m_position.x - 1, me.m_position.y + 1);
                    if( NavigationGrid.IsValid(next, me.m_size) && 
                        NavigationGrid.IsGridEmptyExclusive(next, me.m_size, me.m_position))
                    {
                        m_move_waypoints.Enqueue(next);
                    }

                    else
                    {
                        next.x = me.m_position.x - 1;
                        next.y = me.m_position.y;
                        partner = new Grid2(me.m_position.x - 1, me.m_position.y + 1);
                        if( NavigationGrid.IsValid(next, me.m_size) && 
                            NavigationGrid.IsGridEmptyExclusive(next, me.m_size, me.m_position) && 
                            NavigationGrid.IsGridEmptyExclusive(partner, me.m_size, me.m_position))
                        {
                            m_move_waypoints.Enqueue(next);
                        }

                        else
                        {
                            next.x = me.m_position.x + 1;
                            next.y = me.m_position.y;
                            partner = new Grid2(me.m_position.x + 1, me.m_position.y + 1);
                            if( NavigationGrid.IsValid(next, me.m_size) && 
                                NavigationGrid.IsGridEmptyExclusive(next, me.m_size, me.m_position) && 
                                NavigationGrid.IsGridEmptyExclusive(partner, me.m_size, me.m_position))
                            {
                                m_move_waypoints.Enqueue(next);
                            }
                            else
                            {
                                // Fallback target starts in the enemy's column on the last row.
                                // GetNextFree searches left, then right, then GetNearestFree is
                                // tried, each restarting from that same cell because the calls
                                // update next by ref.
                                next.x = me.m_position.x;
                                next.y = NavigationGrid.m_grid_size.y - 1;
                                if( !NavigationGrid.GetNextFree(RelativeDirection.LEFT, ref next, me.m_size) )
                                {
                                    next.x = me.m_position.x;
                                    next.y = NavigationGrid.m_grid_size.y - 1;
                                    if( !NavigationGrid.GetNextFree(RelativeDirection.RIGHT, ref next, me.m_size) )
                                    {
                                        next.x = me.m_position.x;
                                        next.y = NavigationGrid.m_grid_size.y - 1;
                                        if( !NavigationGrid.GetNearestFree(ref next, me.m_size) )
                                        {

                                            m_is_blocked = true;
                                            m_block_retries = 0;
                                            m_block_time = Time.time;
                                            me.m_animation.CrossFade("idle");

                                        }
                                    }
                                }

                                // Runs after the searches in every case. GetPath replaces
                                // m_move_waypoints through its out parameter with the route to
                                // next; on failure, blocked mode starts again.
                                if( !NavigationGrid.GetPath(me.m_position, next, out m_move_waypoints, me.m_size) )
                                {

                                    m_is_blocked = true;
                                    m_block_retries = 0;
                                    m_block_time = Time.time;
                                    me.m_animation.CrossFade("idle");
                                }

                            }
                        }
                    }
                }
            }
        }
    }

    public override void OnStateExit()
    {
        base.OnStateExit();

    }
    /// <summary>
    /// Only base members are copied. m_look_at_target takes its default of true, and all movement
    /// state starts empty for the new instance.
    /// </summary>
    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourCharge newbehaviour = new BehaviourCharge();
        newbehaviour.CopyBaseMembers(this);
        newbehaviour.me = instance;
        return newbehaviour;
    }

    /// <summary>
    /// Reads no attributes beyond those the base class reads.
    /// </summary>
    public override bool FromXML(XElement node)
    {
        if( !base.FromXML(node) )
            return false;

        return true;
    }
}
