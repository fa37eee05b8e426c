/*
 * Mana pickup indicator: it inherits everything and only assigns its id once base.Start has run.
 */
using UnityEngine;

public class PickupOSFMana : BasePickupOSF 
{
	//----------------------------------------------------------------------------------------------------------------
	#region Methods

	public override void Start () 
	{
		base.Start();
		m_osf_id = "OSFPickupMana";
	}
	#endregion
}
