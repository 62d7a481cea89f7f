/*
 * Popup window that, like the confirm window, takes its originating button and popup from static
 * fields when enabled and shows that popup's title. Press reopens the previous window and confirms
 * the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using NaughtyAttributes;

public class UIWindow_Popup : UIWindow {

    public Text titleText;


    UIWindowButton fromButton;
    UIWindowInteract_Popup fromPopup;

    public static UIWindowButton loadedWindowButton;
    public static UIWindowInteract_Popup loadedPopup;

    public static void SetConfirmButtonStatic(UIWindowInteract_Popup popup) {
        loadedPopup = popup;
        // A null popup is still stored, but it leaves any earlier loadedWindowButton in place.
        if (popup) {
            loadedWindowButton = popup.button;
        }
    }

    public void SetConfirmButton(UIWindowButton windowButton) {
        fromButton = windowButton;
        previousWindow = windowButton.window;

        Open();
        previousWindow.Close();
    }

    public override void OnEnable() {
        base.OnEnable();

        if (loadedWindowButton != null) {
            Debug.Log("adding loadedWindowButton");
            fromButton = loadedWindowButton;
            fromPopup = loadedPopup;
            previousWindow = fromButton.window;

            titleText.text = loadedPopup.GetTitleText();
        }
        // Only the button is cleared here; loadedPopup keeps its value until the next
        // SetConfirmButtonStatic call.
        loadedWindowButton = null;
    }

    public override void Press() {
        Close();
        if (previousWasLastScene) SceneManager.UnloadSceneAsync(gameObject.scene);

        previousWindow.Open();

        fromButton.PressConfirm();
        return;
    }
}
