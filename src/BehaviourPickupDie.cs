/*
 * Death behaviour that adds a "pickup" effect: registered in the constructor, activated after the
 * base DoExit work, and deactivated before the base state exit.
 */
using UnityEngine;
using System.Xml.Linq;

public class BehaviourPickupDie : BehaviourDie
{
    private const string EFFECT_PICK_UP = "pickup";
    public BehaviourPickupDie()
        : base()
    {
        m_vfxNames.Add(EFFECT_PICK_UP);
    }

    public override BaseBehaviour Clone(EnemyEntity instance)
    {
        BehaviourPickupDie clone = new BehaviourPickupDie();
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

    protected override void DoExit()
    {
        base.DoExit();
        // Activating after base.DoExit starts the effect once the inherited exit work is done.
        ActivateEffects(EFFECT_PICK_UP);
    }

    public override void OnStateExit()
    {
        DeactivateEffects(EFFECT_PICK_UP);
        base.OnStateExit();
    }
}
