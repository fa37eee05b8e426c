/*
 * Spawn behaviour that plays the "enter" animation with the entity facing Vector3.left, and ends
 * the state once no animation is playing.
 */
using UnityEngine;
using System.Xml.Linq;

public class BehaviourPickupEnter : BehaviourSpawn
{
    public BehaviourPickupEnter()
        : base()
    {
    }

    protected override void PlayStartingAnimation()
    {
        me.m_animation.Play("enter");
        me.transform.rotation= Quaternion.LookRotation(Vector3.left);
    }

    public override void OnStateUpdate()
    {
        // This replaces the base update without calling it, so the state ends on the first update
        // that finds no animation playing.
        if (!me.m_animation.isPlaying)
        {
            OnStateExit();
        }
    }

    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourPickupEnter clone = new BehaviourPickupEnter();
        clone.CopyBaseMembers(this);
        clone.me = instance;
        return clone;
    }

    public override bool FromXML(XElement node)
    {
        if (!base.FromXML(node))
        {
            return false;
        }
        return true;
    }
}
