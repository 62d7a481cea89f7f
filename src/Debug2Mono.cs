using UnityEngine;

public static class Debug2Mono
{
	/// <summary>
	/// Edit-mode debug label: writes the text and its position to the log.
	/// </summary>
	public static void DrawText(Vector3 position, string text, Object context = null)
	{
		Debug.Log(text + " " + position);
	}
}
