/*
 * Gold pickup indicator: all its behaviour comes from BasePickupOSF, and only its id, assigned
 * after base.Start runs, differs.
 */
using UnityEngine;

public class PickupOSFGold : BasePickupOSF 
{
	//----------------------------------------------------------------------------------------------------------------
	#region Methods

	public override void Start () 
	{
		base.Start();
		m_osf_id = "OSFPickupGold";
	}

	#endregion
}
