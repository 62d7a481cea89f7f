using NaughtyAttributes;
using UnityEngine;

public class UIWindowInteract_CloseOpenWindows : UIWindowInteract
{
	public UIWindow[] closeWindows;
	public UIWindow[] openWindows;
	private bool init;

	/// <summary>
	/// Windows listed in both arrays are dropped from closeWindows once, so Press does not close
	/// them before opening them.
	/// </summary>
	public void Init()
	{
		if (!init)
		{
			UIWindow[] array = openWindows;
			foreach (UIWindow uIWindow in array)
			{
				for (int j = 0; j < closeWindows.Length; j++)
				{
					if (uIWindow == closeWindows[j])
					{
						closeWindows[j] = null;
					}
				}
			}
			init = true;
		}
	}

	/// <summary>
	/// Closes before opening so shared windows end up open.
	/// </summary>
	[Button("Press")]
	public override void Press()
	{
		Init();
		UIWindow[] array = closeWindows;
		foreach (UIWindow uIWindow in array)
		{
			if (null != uIWindow)
			{
				uIWindow.Close();
			}
		}
		UIWindow[] array2 = openWindows;
		foreach (UIWindow uIWindow2 in array2)
		{
			if (null != uIWindow2)
			{
				uIWindow2.Open();
			}
		}
	}
}
