/*
 * Forwards button clicks to the parent's OnClick handler through SendMessage.
 */
using UnityEngine;

public class Xinshoulibao : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void OnClick( GameObject btnGO )
	{
        transform.parent.SendMessage("OnClick", btnGO);
	}
}
