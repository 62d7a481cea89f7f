/*
 * Shows or hides the in-game HUD, pause and game-over objects from flags in Game each time
 * UpdateFrame is called. Game_Interface.current points at the most recently constructed instance.
 */
using UnityEngine;

public class Game_Interface : MonoBehaviour
{
  public static Game_Interface current;
  public GameObject ingame_UI;
  public GameObject ingame_Pause;
  public GameObject ingame_GameOver;

  public Game_Interface() => Game_Interface.current = this;

  public void UpdateFrame()
  {
    // In edit mode all three objects are hidden. In play the HUD follows Game.ingame_UI but stays
    // hidden while isMainPaused. Unassigned objects fail Unity's null test and are skipped.
    if (!Application.isPlaying && Game.queuePlay)
      return;
    if (Game.editMode)
    {
      if (this.ingame_UI)
        this.ingame_UI.SetActive(false);
      if (this.ingame_Pause)
        this.ingame_Pause.SetActive(false);
      if (!this.ingame_GameOver)
        return;
      this.ingame_GameOver.SetActive(false);
    }
    else
    {
      if (this.ingame_UI)
        this.ingame_UI.SetActive(Game.ingame_UI && !Game.isMainPaused);
      if (this.ingame_Pause)
        this.ingame_Pause.SetActive(Game.ingame_Pause);
      if (!this.ingame_GameOver)
        return;
      this.ingame_GameOver.SetActive(Game.ingame_GameOver);
    }
  }
}
