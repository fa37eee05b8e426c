/*
 * Health pickup indicator, identical to its base except for the id, which is set after base.Start
 * runs.
 */
using UnityEngine;

public class PickupOSFHealth : BasePickupOSF 
{
	//----------------------------------------------------------------------------------------------------------------
	#region Methods

	public override void Start () 
	{
		base.Start();
		m_osf_id = "OSFPickupHealth";
	}

	#endregion
}
