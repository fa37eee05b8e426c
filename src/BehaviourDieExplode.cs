/*
 * Death behaviour that also explodes. When the exit phase begins, it raises a BOMB_EXPLOSION
 * projectile-hit event at the enemy's position with the configured radius and damage. It also
 * stores a delay in the enemy's m_damage_time, which BehaviourDie's exit step uses to time wall
 * damage. Damage and radius are required in XML; the wait time defaults to 0.
 */
using System.Globalization;
using UnityEngine;
using System.Xml.Linq;

public class BehaviourDieExplode : BehaviourDie
{

    public float m_damage;
    public float m_radius;
    float m_damage_time;

    public BehaviourDieExplode()
    {
    }

    protected override void DoExit()
    {
        base.DoExit();

        EventManager.RaiseOnPlayerProjectileHit(me.transform.position, m_radius, m_damage, DamageType.BOMB_EXPLOSION);
        // Set on the enemy after base.DoExit, so the EXIT step in later updates applies wall
        // damage once this many seconds have passed since entry.
        me.m_damage_time = m_damage_time;
    }

    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourDieExplode newbehaviour = new BehaviourDieExplode();
        newbehaviour.CopyBaseMembers(this);
        newbehaviour.m_damage = m_damage;
        newbehaviour.m_radius = m_radius;
        newbehaviour.m_damage_time = m_damage_time;
        newbehaviour.me = instance;
        return newbehaviour;
    }

    /// <summary>
    /// Returns false if damage or radius is missing or not an invariant-culture float. For example,
    /// "2.5" parses but "2,5" fails.
    /// </summary>
    public override bool FromXML(XElement node)
    {
        if( !base.FromXML(node) )
            return false;


        if( node.Attribute("damage") != null )
        {
            if( !float.TryParse(node.Attribute("damage").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_damage) )
                return false;
        }
        else
            return false;

        if( node.Attribute("radius") != null )
        {
            if( !float.TryParse(node.Attribute("radius").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_radius) )
                return false;
        }
        else
            return false;

        m_damage_time = XMLHelper.GetAttributeFloat(node, "damage_wait_time", 0);

        return true;
    }
}
