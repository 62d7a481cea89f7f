/*
 * Registers itself with UIWindow_Popup, records the button's window as lastOpened, loads openScene
 * additively and closes that window.
 */
using UnityEngine.SceneManagement;

public class UIWindowInteract_Popup : UIWindowInteract
{
	public UIWindowButton button;
	public string openScene = "[Menu] [Popup]";

	public virtual string GetTitleText()
	{
		return "Title";
	}

	public override void Press()
	{
		UIWindow_Popup.SetConfirmButtonStatic(this);
		NextWindowAsSceneSystem.lastOpened = button.window;
		SceneManager.LoadSceneAsync(openScene, LoadSceneMode.Additive);
		button.window.Close();
	}
}
