/*
 * Confirmation window that remembers what to resume once it is pressed. A caller either passes a
 * button to SetConfirmButton, or stores a button or an action in static fields before the window
 * is enabled. OnEnable copies these into instance fields and clears the statics, so each applies
 * to one opening only. Press closes the window, runs the stored action, reopens the previous
 * window and then confirms the originating button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using NaughtyAttributes;

public class UIWindow_Confirm : UIWindow {

    UIWindowButton fromButton;

    public static UIWindowButton loadedWindowButton;

    public static bool IsActive;

    public static void SetConfirmButtonStatic(UIWindowButton windowButton) {
        loadedWindowButton = windowButton;
    }

    public void SetConfirmButton(UIWindowButton windowButton) {
        fromButton = windowButton;
        // The caller's window is recorded before Open and closed after it, so the confirm window
        // appears before the other one goes away.
        previousWindow = windowButton.window;

        Open();
        previousWindow.Close();
    }

    public System.Action addConfirmAction;
    public static System.Action addConfirmActionStatic;

    public override void OnEnable() {
        base.OnEnable();

        IsActive = true;

        if (loadedWindowButton != null) {
            Debug.Log("adding loadedWindowButton");
            fromButton = loadedWindowButton;
            
            
            previousWindow = fromButton.window;
        }
        else if (addConfirmActionStatic != null) {
            // Opened for a static action alone: no button from an earlier opening is confirmed.
            fromButton = null;
        }
        addConfirmAction = addConfirmActionStatic;
        addConfirmActionStatic = null;
        loadedWindowButton = null;
    }


    public override void Update() {
        base.Update();
        // IsActive is set again on every frame while enabled, and OnDisable clears it.
        IsActive = true;
    }


    public override void OnDisable() {
        base.OnDisable();
        IsActive = false;
    }

    [Button]
    public override void Press() {

        Close();
        // When previousWasLastScene is set, the scene holding this window is unloaded before the
        // callbacks run.
        if (previousWasLastScene) SceneManager.UnloadSceneAsync(gameObject.scene);

        if (addConfirmAction != null) {
            addConfirmAction();
        }

        if (previousWindow != null) {
            previousWindow.Open();
        }

        if (fromButton != null) {
            fromButton.PressConfirm();
        }
        return;
    }

    public static void SetConfirmActionStatic(Action action) {
        addConfirmActionStatic = action;
    }
}
