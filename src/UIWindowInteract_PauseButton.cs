/// <summary>
/// Toggles pause unless game over, clearing UniversalInputQueue.start when TogglePause returns
/// true.
/// </summary>
public class UIWindowInteract_PauseButton : UIWindowInteract
{
	public override void Press()
	{
		if (!Game.gameOver && UIWindowPause.TogglePause())
		{
			UniversalInputQueue.start = false;
		}
	}
}
