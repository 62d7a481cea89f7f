/*
 * On press, closes one set of windows, then opens another.
 */
using NaughtyAttributes;
using UnityEngine;

public class UIWindowInteract_CloseOpenWindows : UIWindowInteract
{
	public UIWindow[] closeWindows;
	public UIWindow[] openWindows;
	private bool init;

	/// <summary>
	/// Runs once, nulling closeWindows entries that also appear in openWindows, so a window listed
	/// in both stays open rather than closing and reopening.
	/// </summary>
	public void Init()
	{
		if (!init)
		{
			foreach (UIWindow openWindow in openWindows)
			{
				for (int j = 0; j < closeWindows.Length; j++)
				{
					if (openWindow == closeWindows[j])
					{
						closeWindows[j] = null;
					}
				}
			}
			init = true;
		}
	}

	[Button("Press")]
	public override void Press()
	{
		Init();
		foreach (UIWindow closeWindow in closeWindows)
		{
			if (null != closeWindow)
			{
				closeWindow.Close();
			}
		}
		foreach (UIWindow openWindow in openWindows)
		{
			if (null != openWindow)
			{
				openWindow.Open();
			}
		}
	}
}
