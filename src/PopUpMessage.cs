/*
 * Plain data holder pairing a pop-up's title, message text and button caption.
 */
using UnityEngine;

public class PopUpMessage 
{
	public string title;
	public string message;
	public string buttonText;
	
	public PopUpMessage(string title, string message, string buttonText)
	{
		this.title = title;
		this.message = message;
		this.buttonText = buttonText;
	}    
}
