/*
 * Shows a progress popup driven by the static value. Each frame it sets the slider and shows the
 * content with a percentage and a spinner. Once value reaches 1, it returns to the previous window
 * and clears HasPopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPage_PopupSlider : UIPage_Info
{
    public Slider slider;
    public UIWindow window;
    public static float value;
    int refresh = 0;

    public override void Update()
    {
        slider.value = value;
        string title = "Title";
        string content = "Content";
        if (PopupInfo != null)
        {
            title = PopupInfo[1];
            content = PopupInfo[2];
        }
        titleTextUI.text = title ?? "";
        string state = "/";
        // The spinner shows a backslash for frames 0 to 10 of every 20 and a slash for 11 to 19;
        // value 0.5 shows (50%).
        if(Mathf.Repeat(refresh,20) <= 10)
        {
            state = "\\";
        }
        refresh++;
        contentTextUI.text = $"{content} ({value*100}%) {state}\n-----------------------";

        if (value >= 1)
        {
            window.ReturnToPreviousWindow();
            HasPopup = false;
        }
        else
        {
            HasPopup = true;
        }
    }
}
