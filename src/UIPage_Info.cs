/*
 * Fills a popup's title and content from PopupInfo entries 1 and 2, or from placeholders when it
 * is null, and keeps HasPopup true while enabled. Disabling clears HasPopup and runs
 * PostPopupAction, which stays set afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPage_Info : MonoBehaviour
{
    public Text titleTextUI;
    public Text contentTextUI;
    public static string[] PopupInfo;

    public static bool HasPopup;
    public static Action PostPopupAction;
    public virtual void OnEnable()
    {
        HasPopup = true;

        string title = "Title";
        string content = "Content";
        if (PopupInfo != null)
        {
            title = PopupInfo[1];
            content = PopupInfo[2];
        }

        titleTextUI.text = title;
        contentTextUI.text = content;
    }
    public virtual void Update()
    {
        HasPopup = true;
    }
    public void OnDisable()
    {
        HasPopup = false;
        if(PostPopupAction != null)PostPopupAction.Invoke();
    }
}
