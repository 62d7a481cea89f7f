/// <summary>
/// Shows an alert popup via the button, translating the title and body keys from section;
/// titleIsUpper uppercases the title.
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
		string title = Common.Translate(section, keyTitle);
		if (titleIsUpper)
		{
			title = title.ToUpper();
		}
		button.ShowPopup(title, Common.Translate(section, keyBody));
	}
}
