/*
 * The store connection that GameManager finds among its children. The app's store (billing) is the
 * native Android side's; Restore asks it to restore the purchases made earlier.
 */
using UnityEngine;

public class StoreManagerBase : MonoBehaviour
{
	public virtual void Restore()
	{
		Debug.Log("StoreManager: restore purchases");
	}
}
