using UnityEngine;
using Assets.Scripts.AddScripts;

namespace Assets.Scripts.AddScripts {
public class TestCtrl : MonoBehaviour {


	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
}
