/*
 * Quits the application on press; in the Unity editor the call has no effect.
 */
using UnityEngine;

public class UIWindowInteract_Quit : UIWindowInteract
{
	public override void Press()
	{
		Application.Quit();
	}
}
