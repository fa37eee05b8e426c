/*
 * Forwards presses of three buttons as weapon-change events carrying 1, 2 or 3.
 */
using UnityEngine;

public class QieHuanWuQi : MonoBehaviour {
	public GameObject m_Button1;
	public GameObject m_Button2;
	public GameObject m_Button3;
	public void Button1OnPress()
	{
		EventManager.RaiseOnWeaponChange(1);
	}
	public void Button2OnPress()
	{
		EventManager.RaiseOnWeaponChange(2);
	}
	public void Button3OnPress()
	{
		EventManager.RaiseOnWeaponChange(3);
	}
}
