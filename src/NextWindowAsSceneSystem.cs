/*
 * Hands a window across an additive scene load. LoadScene stores the window in a static field,
 * starts the load and closes the window. An instance enabled while that field is set opens its
 * default window and hides the listed objects.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NextWindowAsSceneSystem : MonoBehaviour
{
    public UIWindow defaultWindow;
    public GameObject[] disableOnOutside;
    public static UIWindow lastOpened;

    public void OnEnable()
    {
        if (lastOpened != null)
        {
            defaultWindow.SetForNextWindowScene();
            defaultWindow.Open();
            foreach(var g in disableOnOutside)
            {
                if(g != null)
                {
                    g.SetActive(false);
                }
            }
        }

        isDone = false;
    }

    bool isDone;
    public void Update()
    {
        if (!isDone)
        {
            // The first Update after enable clears the handoff, so later enables don't reopen the
            // window.
            lastOpened = null;
        }
        isDone = true;
    }
    public static void LoadScene(string confirmWindow_LoadScene, UIWindow window)
    {
        lastOpened = window;

        SceneManager.LoadSceneAsync(confirmWindow_LoadScene, LoadSceneMode.Additive);
        window.Close();
    }
}
