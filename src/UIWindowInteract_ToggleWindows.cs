using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The state is read from openWindows[0], which must be set; when it is active the open set closes
/// and the close set opens.
/// </summary>
public class UIWindowInteract_ToggleWindows : UIWindowInteract_CloseOpenWindows
{
	public string valueTextOn = "On";
	public string valueTextOff = "Off";
	public Text text;
	/// <summary>
	/// Hides the base init, but Init still uses the base flag.
	/// </summary>
	private bool init;
	public bool firstPress;
	private bool translate;

	/// <summary>
	/// The labels are translated only the first time.
	/// </summary>
	public void OnEnable()
	{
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
			bool num = openWindows[0].gameObject.activeInHierarchy;
			text.text = (num ? valueTextOn : valueTextOff).ToUpper();
		}
	}

	[Button("Press")]
	public override void Press()
	{
		Init();
		bool num = openWindows[0].gameObject.activeInHierarchy;
		UIWindow[] array = (num ? openWindows : closeWindows);
		UIWindow[] array2 = (num ? closeWindows : openWindows);
		UIWindow[] array3 = array;
		foreach (UIWindow uIWindow in array3)
		{
			if (null != uIWindow)
			{
				uIWindow.Close();
			}
		}
		array3 = array2;
		foreach (UIWindow uIWindow2 in array3)
		{
			if (null != uIWindow2)
			{
				uIWindow2.Open();
			}
		}
		// Press calls OnEnable again to refresh the label.
		firstPress = !num;
		OnEnable();
	}
}
