/*
 * Outside gameplay, calls RemoveSceneMain with the endscreen flag on enable and every frame,
 * resetting time scale to 1. In gameplay, it keeps this object's scene active each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static UIInteractTemplate;

public class MainScene : MonoBehaviour
{
    public bool ingame;

    public bool endscreen;
    public void OnEnable()
    {
        if (!ingame)
        {
            RemoveSceneMain(endscreen);
        }
    }

    private void Update()
    {
        if (!ingame)
        {
            RemoveSceneMain(endscreen);
            Time.timeScale = 1;
        }
        else
        {
            SceneManager.SetActiveScene(gameObject.scene);
        }
    }
}
