/// <summary>
/// Resets each listed interact; reverse press does the same.
/// </summary>
public class UIWindowInteract_Resets : UIWindowInteract
{
	public UIWindowButton windowButton;
	public UIWindowInteract[] windowInteracts;

	public override string GetDescription()
	{
		return windowButton.description;
	}

	public override void Press()
	{
		UIWindowInteract[] array = windowInteracts;
		foreach (UIWindowInteract uIWindowInteract in array)
		{
			if (uIWindowInteract != null)
			{
				uIWindowInteract.Reset();
			}
		}
	}

	public override void PressReverse()
	{
		Press();
	}
}
