/*
 * Counts a delay down in unscaled time while capping the frame rate at 60, then requests the title
 * screen once. It hides an optional object and deactivates itself; the loading flag blocks repeat
 * requests.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class FirstLoad : MonoBehaviour
{
    public float delay;
    private bool loading;

    public GameObject disableOnLoad;
    private void Update()
    {
        Application.targetFrameRate = 60;
        
        delay -= Time.unscaledDeltaTime;
        
        if (delay < 0 && !loading)
        {
            UIInteractTemplate.LoadTitleScreen();
            if (disableOnLoad != null)
            {
                disableOnLoad.SetActive(false);
            }
            
            gameObject.SetActive(false);

            loading = true;
        }
    }
}
