/*
 * Shows a set of objects only while a shared mouse-mode window is open; every instance's Update
 * asks IsMouseUsed each frame and switches its objects on or off to match.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ActivateOnMouseMode : MonoBehaviour
{
    public static float LastActivated = -100;

    public GameObject[] activateObjectOnMouse;

    public static void Clear()
    {
        LastActivated = -100;
    }

    public static void Allow()
    {
        LastActivated = Time.realtimeSinceStartup + 10;
    }

    public void Update()
    {
        ActivateMouse(IsMouseUsed());
    }

    public static bool IsMouseUsed()
    {
        // True only before the stored time: Allow at 5 s keeps it true until 15 s, and Clear's
        // -100 fails both checks.
        return LastActivated > 0 && LastActivated > Time.realtimeSinceStartup;
    }

    public void ActivateMouse(bool activate)
    {
        foreach (var o in activateObjectOnMouse)
        {
            if (o)
            {
                if (activate)
                {
                    if (!o.activeInHierarchy)
                    {
                        o.SetActive(true);
                    }
                }
                else
                {
                    if (o.activeInHierarchy) o.SetActive(false);
                }
            }
        }
    }
}
