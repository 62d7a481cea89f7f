/*
 * Switches between two sets of windows. Whether the first openWindows entry is active decides the
 * on state. Press closes whichever set is showing, opens the other, and refreshes the On/Off label
 * that Update writes each frame.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class UIWindowInteract_ToggleWindows : UIWindowInteract_CloseOpenWindows
{
	public string valueTextOn = "On";
	public string valueTextOff = "Off";
	public Text text;
	private bool init;
	public bool firstPress;
	private bool translate;

	public void OnEnable()
	{
		// Labels are translated under the Toggle section only on the first enable.
		if (!translate)
		{
			valueTextOn = Common.Translate("Toggle", valueTextOn);
			valueTextOff = Common.Translate("Toggle", valueTextOff);
		}
		translate = true;
		Update();
	}

	public void Update()
	{
		if (text != null)
		{
			bool isOpen = openWindows[0].gameObject.activeInHierarchy;
			text.text = (isOpen ? valueTextOn : valueTextOff).ToUpper();
		}
	}

	[Button("Press")]
	public override void Press()
	{
		Init();
		bool isOpen = openWindows[0].gameObject.activeInHierarchy;
		UIWindow[] toClose = (isOpen ? openWindows : closeWindows);
		UIWindow[] toOpen = (isOpen ? closeWindows : openWindows);
		foreach (UIWindow closeWindow in toClose)
		{
			if (null != closeWindow)
			{
				closeWindow.Close();
			}
		}
		foreach (UIWindow openWindow in toOpen)
		{
			if (null != openWindow)
			{
				openWindow.Open();
			}
		}
		// True when this press turned the openWindows set on; calling OnEnable afterwards only
		// refreshes the label.
		firstPress = !isOpen;
		OnEnable();
	}
}
