/// <summary>
/// Press and PressReverse both call Reset on every non-null listed interact; the description comes
/// from the linked button's description field.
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
		foreach (UIWindowInteract windowInteract in windowInteracts)
		{
			if (windowInteract != null)
			{
				windowInteract.Reset();
			}
		}
	}

	public override void PressReverse()
	{
		Press();
	}
}
