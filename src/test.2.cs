/*
 * Empty behaviour whose only action is Test, which logs a fixed message.
 */
using UnityEngine;

public class test : MonoBehaviour 
{

	void Start () {
	
	}
	
	void Update () {
	
	}
    public void Test()
    {
        Debug.Log("OK!");
    }
}
