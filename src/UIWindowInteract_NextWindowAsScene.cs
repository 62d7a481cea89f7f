/*
 * Records window as lastOpened for the loaded scene to link back to, loads openScene additively,
 * then closes window.
 */
using NaughtyAttributes;
using UnityEngine.SceneManagement;

public class UIWindowInteract_NextWindowAsScene : UIWindowInteract
{
	public UIWindow window;
	public string openScene = "[Menu] []";

	[Button("Press")]
	public override void Press()
	{
		NextWindowAsSceneSystem.lastOpened = window;
		SceneManager.LoadSceneAsync(openScene, LoadSceneMode.Additive);
		window.Close();
	}
}
