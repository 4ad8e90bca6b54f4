/*
 * Draws an error box with an OK button on every GUI pass; clicking OK removes this component, then
 * raises Terminated.
 */
using System;
using UnityEngine;


public class ErrorMessageDialog : MonoBehaviour
{
	public string message { private get; set; }
	public GUISkin mySkin { private get; set; }
	
	public event System.EventHandler<System.EventArgs> Terminated;

	void OnGUI()
	{
		GUI.skin = mySkin;
		// A lower depth draws this GUI on top of other scripts' GUI.
		GUI.depth = -1;
		float width = Screen.width;
		float height = Screen.height;

		// On a 1000x600 screen the box spans x 200 to 800 and y 200 to 400.
		GUI.Box(new Rect(width*1/5, height*1/3, width*3/5, height*1/3), message);
		
		if(GUI.Button(new Rect(width * 2/5, height * 1/2, width * 1/5, height * 1/10), "OK"))
		{	
			UnityEngine.Object.Destroy(this);
			Terminated(this, EventArgs.Empty);
		}
	}
}
