/*
 * Shows which gamepad button and which axis is currently active, for testing controller input.
 * Each frame it writes the held button to tt1 and the fully deflected axis to tt. Neither label is
 * cleared when nothing is pressed, so each one keeps its last value.
 */
using UnityEngine;

public class JoyStick : MonoBehaviour {
	public GUIText tt;
	public GUIText tt1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Because this is an else-if chain, only the lowest-numbered held button is shown. The "t"
		// key is checked only when no joystick button is held.
		if(Input.GetKey("joystick button 0")){tt1.text = "*************0";}else if (Input.GetKey("joystick button 1")){tt1.text = "*************1";}else if (Input.GetKey("joystick button 2")){tt1.text = "*************2";}else if (Input.GetKey("joystick button 3")){tt1.text = "*************3";}
		else if (Input.GetKey("joystick button 4")){tt1.text = "*************4";}else if (Input.GetKey("joystick button 5")){tt1.text = "*************5";}else if (Input.GetKey("joystick button 6")){tt1.text = "*************6";}else if (Input.GetKey("joystick button 7")){tt1.text = "*************7";}
		else if (Input.GetKey("joystick button 8")){tt1.text = "*************8";}else if (Input.GetKey("joystick button 9")){tt1.text = "*************9";}else if (Input.GetKey("joystick button 10")){tt1.text = "*************10";}else if (Input.GetKey("joystick button 11")){tt1.text = "*************11";}
		else if (Input.GetKey("joystick button 12")){tt1.text = "*************12";}else if (Input.GetKey("joystick button 13")){tt1.text = "*************13";}else if (Input.GetKey("joystick button 14")){tt1.text = "*************14";}else if (Input.GetKey("joystick button 15")){tt1.text = "*************15";}
		else if (Input.GetKey("joystick button 16")){tt1.text = "*************16";}else if (Input.GetKey("joystick button 17")){tt1.text = "*************17";}else if (Input.GetKey("joystick button 18")){tt1.text = "*************18";}else if (Input.GetKey("joystick button 19")){tt1.text = "*************19";}
		else if (Input.GetKey("t")){tt1.text = "Up";}
		// These axis checks are separate ifs, so the last match in this order wins. For example,
		// with Axis5 at 1 and Axis6 at -1, tt becomes "5" and then "-6". The exact comparisons
		// only match full deflection: 0.99 sets nothing. Each axis name must be defined in the
		// Input Manager, or GetAxis throws.
		if(Input.GetAxis("Axis0")==1){ tt.text="0";}
		if(Input.GetAxis("Axis1")==1){ tt.text="1";}
		if(Input.GetAxis("Axis2")==1){ tt.text="2";}
		if(Input.GetAxis("Axis3")==1){ tt.text="3";}
		// Logs the raw Axis6 value every frame, whatever its value.
		Debug.Log("Value:  "+ Input.GetAxis("Axis6"));
		if(Input.GetAxis("Axis4")==1){ tt.text="4";}
		if(Input.GetAxis("Axis5")==1){ Debug.Log("5");tt.text="5";}
		if(Input.GetAxis("Axis6")==1){ Debug.Log("6");tt.text="6";}
		if(Input.GetAxis("Axis5")==-1){ Debug.Log("5");tt.text="-5";}
		if(Input.GetAxis("Axis6")==-1){ Debug.Log("6");tt.text="-6";}
		if(Input.GetAxis("Axis7")==1){ Debug.Log("7");tt.text="7";}
		if(Input.GetAxis("Axis8")==1){ Debug.Log("8");tt.text="8";}
		if(Input.GetAxis("Axis9")==1){ Debug.Log("9");tt.text="9";}
		if(Input.GetAxis("Axis10")==-1){ Debug.Log("10");tt.text="10";}
		if(Input.GetAxis("AxisX")==1){ tt.text="X";}
		if(Input.GetAxis("AxisY")==1){ tt.text="Y";}
	}
}
