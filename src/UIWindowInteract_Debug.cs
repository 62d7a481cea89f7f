/*
 * On press, logs debugText as an error and, when debugBreak is set, pauses the editor.
 */
using NaughtyAttributes;
using UnityEngine;

public class UIWindowInteract_Debug : UIWindowInteract
{
	public string debugText = "UIWindowInteract Debug";
	public bool debugBreak = true;

	[Button("Press")]
	public override void Press()
	{
		Debug.LogError(debugText);
		if (debugBreak)
		{
			Debug.Break();
		}
	}
}
