/*
 * Holds the enemy in its idle animation for m_idle_time seconds after the state starts, then
 * exits. The duration comes from the required XML "time" attribute.
 */
using System.Globalization;
using UnityEngine;
using System.Xml.Linq;

public class BehaviourIdle : BaseBehaviour
{
    public float m_idle_time;

    public BehaviourIdle()
    {
    }

    //=========================
    // State Behaviour Functions
    //=========================
    public override void OnStateEnter()
    {
        base.OnStateEnter();

        me.m_animation.CrossFade("idle");
    }

    public override void OnStateUpdate()
    {
        base.OnStateUpdate();

        // With time 1.5 and a start at 10.0, the state exits on the first update after 11.5.
        if( Time.time > m_state_start_time + m_idle_time )
        {
            OnStateExit();
        }
    }

    public override void OnStateExit()
    {
        base.OnStateExit();

    }
    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourIdle newbehaviour = new BehaviourIdle();
        newbehaviour.CopyBaseMembers(this);

        newbehaviour.m_idle_time = m_idle_time;
        newbehaviour.me = instance;

        return newbehaviour;
    }

    public override bool FromXML(XElement node)
    {
        if( !base.FromXML(node) )
            return false;

        // A missing or unparseable time returns false and leaves m_idle_time unchanged.
        if( node.Attribute("time") == null )
            return false;

        float val;

        if( !float.TryParse(node.Attribute("time").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out val) )
            return false;

        m_idle_time = val;

        return true;
    }

}
