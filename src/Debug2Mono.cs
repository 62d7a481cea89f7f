using UnityEngine;

public static class Debug2Mono
{
	/// <summary>
	/// Edit-mode debug label; with no renderer here it writes the text and position to the log.
	/// </summary>
	public static void DrawText(Vector3 position, string text, Object context = null)
	{
		Debug.Log(text + " " + position);
	}
}
