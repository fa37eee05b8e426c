/*
 * Forwards a click on an item background by raising OnSendGameObject with this GameObject.
 */
using UnityEngine;

public class StoreItemButtonMessage : MonoBehaviour
{
	void ItemBackgroundOnClick()
	{
		EventManager.RaiseOnSendGameObject(gameObject);
	}
}
