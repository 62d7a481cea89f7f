/// <summary>
/// Shows a translated title and body popup through the button; the title is uppercased by default.
/// </summary>
public class UIWindowInteract_PopupAlert : UIWindowInteract
{
	public string section;
	public string keyTitle;
	public string keyBody;
	public UIWindowButton button;
	public bool titleIsUpper = true;

	public override void Press()
	{
		string text = Common.Translate(section, keyTitle);
		if (titleIsUpper)
		{
			text = text.ToUpper();
		}
		button.ShowPopup(text, Common.Translate(section, keyBody));
	}
}
