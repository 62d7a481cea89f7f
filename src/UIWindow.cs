/*
 * Drives one menu window. When enabled, it plays its opening sound, starts slightly enlarged and
 * non-interactable, and on its first Update focuses a button: the last one pressed, else
 * firstButton. That focus makes the canvas group interactable. The static InTransition flag is
 * shared by all windows and read by buttons and the viewport scroller, which snap instead of ease
 * while it is true; it stays true for the first frames after a window is enabled. Windows chain
 * through previousWindow for back navigation. Popups and confirm dialogs are separate scenes
 * loaded additively, with NextWindowAsSceneSystem.lastOpened recording the window that opened
 * them.
 */
using NaughtyAttributes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIWindow : UIWindowInteract
{
	public float lerpSpeed = 5f;
	public Text descriptionText;
	public Button firstButton;
	public bool noFirstButton;
	public UIWindow previousWindow;
	public string section;
	public GameObject enableDisableWhenOpenClosed;
	/// <summary>
	/// Set once a first selection has run; until then each Update retries SelectFirstButton.
	/// </summary>
	private bool justFirstSelected;
	private float selectTime = 1f;
	public string openSFX = "UI_ScreenChange";
	public static bool InTransition;
	public CanvasGroup canvasGroup;
	private UIWindowButton lastButton;
	/// <summary>
	/// True when this window was opened from a scene loaded over another window; OnEnable then
	/// keeps it open and ReturnToPreviousWindow unloads its scene.
	/// </summary>
	protected bool previousWasLastScene;
	private bool isPopup;
	public GameObject fader;
	public bool noTransition;

	/// <summary>
	/// Called on a window in a newly loaded scene to link back to the window that loaded it; it has
	/// to run before OnEnable's lastOpened check, or the window closes itself.
	/// </summary>
	public void SetForNextWindowScene()
	{
		previousWindow = NextWindowAsSceneSystem.lastOpened;
		previousWasLastScene = true;
	}

	public virtual void OnDisable()
	{
		if (enableDisableWhenOpenClosed != null)
		{
			Common.EnableObject(enableDisableWhenOpenClosed, false);
		}
	}

	public virtual void OnEnable()
	{
		if (enableDisableWhenOpenClosed != null)
		{
			Common.EnableObject(enableDisableWhenOpenClosed, true);
		}
		// Any window enabled while lastOpened is set, other than one flagged by
		// SetForNextWindowScene, closes itself at once.
		if (NextWindowAsSceneSystem.lastOpened && !previousWasLastScene)
		{
			Close();
		}
		InTransition = true;
		selectTime = 1f;
		if (descriptionText != null)
		{
			descriptionText.text = "";
		}
		if (openSFX != "")
		{
			AudioManager.PlayAudio(openSFX, 1f);
		}
		// Update eases this back to 1; with lerpSpeed 5 at 60 fps, t is about 0.083, so the first
		// frame gives about 1.092.
		base.transform.localScale = Vector3.one * 1.1f;
		if (noTransition)
		{
			base.transform.localScale = Vector3.one;
		}
		justFirstSelected = false;
		// Input stays off until SelectFirstButton runs on the first Update.
		if (canvasGroup != null)
		{
			canvasGroup.interactable = false;
		}
	}

	/// <summary>
	/// When noFirstButton is set, justFirstSelected is never set, so Update calls this every frame.
	/// </summary>
	public virtual void SelectFirstButton()
	{
		Button button = null;
		if (lastButton != null)
		{
			button = lastButton.GetComponent<Button>();
		}
		if (noFirstButton)
		{
			return;
		}
		SelectFirstButton(button);
	}

	/// <summary>
	/// Falls back to firstButton when no remembered button was found, and makes the canvas group
	/// interactable even when neither exists.
	/// </summary>
	private Button SelectFirstButton(Button button)
	{
		justFirstSelected = true;
		if (canvasGroup != null)
		{
			canvasGroup.interactable = true;
		}
		if (button == null && firstButton != null)
		{
			button = firstButton;
		}
		if (button != null)
		{
			FocusOnButton(button);
		}
		return button;
	}

	public void FocusOnButton(Selectable button)
	{
		UIWindowButton windowButton = FocusOnButtonStatic(button);
		if (windowButton != null)
		{
			UpdateDescription(windowButton);
		}
	}

	public static UIWindowButton FocusOnButtonStaticIfNoSelected(Selectable button)
	{
		if (!MultiplayerJoin.HasSelected())
		{
			return FocusOnButtonStatic(button);
		}
		return null;
	}

	/// <summary>
	/// Select, clear and Select again run while AudioManager.NoNewAudio is true. After the flag is
	/// cleared, the shared MultiplayerJoin selection is set to this button, and its UIWindowButton,
	/// if any, is marked selected so its Update animates it.
	/// </summary>
	public static UIWindowButton FocusOnButtonStatic(Selectable button)
	{
		AudioManager.NoNewAudio = true;
		button.Select();
		MultiplayerJoin.SetSelected(null);
		button.Select();
		AudioManager.NoNewAudio = false;
		MultiplayerJoin.SetSelected(button.gameObject);
		UIWindowButton windowButton = button.GetComponent<UIWindowButton>();
		if (windowButton != null)
		{
			windowButton.ForceSelected();
		}
		return windowButton;
	}

	public static void FocusOnButtonStaticSetNull()
	{
		AudioManager.NoNewAudio = true;
		MultiplayerJoin.SetSelected(null);
		AudioManager.NoNewAudio = false;
	}

	/// <summary>
	/// After enabling, the first Update selects a button. The second sees selectTime 1, keeps
	/// InTransition true and sets selectTime to -1. The third clears InTransition. Because the flag
	/// is static, any enabled window can set it.
	/// </summary>
	public virtual void Update()
	{
		base.transform.localScale = Vector3.Lerp(base.transform.localScale, Vector3.one, Time.unscaledDeltaTime * lerpSpeed);
		if (!justFirstSelected)
		{
			SelectFirstButton();
			InTransition = true;
		}
		else if (selectTime < 0f)
		{
			InTransition = false;
		}
		else
		{
			InTransition = true;
			selectTime -= Time.unscaledDeltaTime;
			selectTime = -1f;
		}
	}

	/// <summary>
	/// Looks up languageKey plus "_desc" in the forced section, else in the button's own window's
	/// section, with description as the fallback; key "Play" looks up "Play_desc".
	/// </summary>
	public void UpdateDescription(UIWindowButton windowButton)
	{
		if (windowButton != null && descriptionText != null)
		{
			string text = windowButton.description;
			if (windowButton.languageKey != "")
			{
				text = LanguageSystem.GetString((windowButton.languageSectionForce != "") ? windowButton.languageSectionForce : windowButton.window.section, windowButton.languageKey + "_desc", text);
			}
			descriptionText.text = text;
		}
	}

	public void SetLastButton(UIWindowButton windowButton)
	{
		// Unity's bool conversion skips null or destroyed buttons, so an earlier remembered button
		// survives.
		if (windowButton)
		{
			lastButton = windowButton;
		}
	}

	public void Close()
	{
		// Deactivating fires OnDisable, which also hides enableDisableWhenOpenClosed.
		if (base.gameObject.activeInHierarchy)
		{
			base.gameObject.SetActive(false);
		}
	}

	public void SelectLastSelected()
	{
		// Only re-focuses when a button was remembered, then forgets it, so a later
		// SelectFirstButton falls back to firstButton.
		if (lastButton != null)
		{
			SelectFirstButton();
		}
		lastButton = null;
	}

	/// <summary>
	/// Leaves popup mode; opening a window that is already active then only replays the
	/// screen-change sound.
	/// </summary>
	public virtual void Open()
	{
		SetPopup(false);
		if (base.gameObject.activeInHierarchy)
		{
			AudioManager.PlayAudio("UI_ScreenChange", 1f);
			return;
		}
		base.gameObject.SetActive(true);
	}

	[Button("Return to Previous")]
	public void ReturnToPreviousWindow()
	{
		// Clearing memory first makes a later reopening of this window start at firstButton; the
		// previous window restores its own remembered button.
		lastButton = null;
		Close();
		if (previousWasLastScene)
		{
			// The unload is asynchronous.
			SceneManager.UnloadSceneAsync(base.gameObject.scene);
		}
		if (previousWindow)
		{
			previousWindow.Open();
			previousWindow.SelectLastSelected();
		}
	}

	/// <summary>
	/// Sets the state of the window a button navigates away from. As a popup backdrop it keeps its
	/// fader on and input enabled; otherwise the fader is off and input disabled.
	/// </summary>
	internal void SetPopup(bool popup)
	{
		isPopup = popup;
		if (popup)
		{
			if (fader)
			{
				fader.SetActive(true);
			}
			if (canvasGroup)
			{
				canvasGroup.interactable = true;
			}
		}
		else
		{
			if (fader)
			{
				fader.SetActive(false);
			}
			if (canvasGroup)
			{
				canvasGroup.interactable = false;
			}
		}
	}

	public void ShowPopup(UIWindowButton windowButton, params string[] txt)
	{
		// While UIPage_Info.HasPopup is set, further calls do nothing.
		if (UIPage_Info.HasPopup)
		{
			return;
		}
		// Index 0 is left empty, so ShowPopup(b, "TITLE", "Body") stores ["", "TITLE", "Body"].
		List<string> popupInfo = new List<string>();
		popupInfo.Add("");
		for (int i = 0; i < txt.Length; i++)
		{
			popupInfo.Add(txt[i]);
		}
		string openScene = "[Menu] [Popup] [Alert]";
		Debug.Log("openScene ");
		UIPage_Info.PopupInfo = popupInfo.ToArray();
		UIPage_Info.HasPopup = true;
		PopupScene(windowButton, openScene);
	}

	public void ShowPopupSlider(UIWindowButton windowButton, params string[] txt)
	{
		if (UIPage_Info.HasPopup)
		{
			return;
		}
		List<string> popupInfo = new List<string>();
		popupInfo.Add("");
		for (int i = 0; i < txt.Length; i++)
		{
			popupInfo.Add(txt[i]);
		}
		string openScene = "[Menu] [Popup] [Progress]";
		UIPage_Info.PopupInfo = popupInfo.ToArray();
		UIPage_Info.HasPopup = true;
		PopupScene(windowButton, openScene);
	}

	public void PopupScene(UIWindowButton windowButton, string openScene)
	{
		// Clears any old post-popup action, so ShowPopupWithPostAction must set its action after
		// this runs.
		UIPage_Info.PostPopupAction = null;
		SetLastButton(windowButton);
		NextWindowAsSceneSystem.lastOpened = this;
		SceneManager.LoadSceneAsync(openScene, LoadSceneMode.Additive);
	}

	/// <summary>
	/// Stores the action for the confirm dialog, loads it additively and closes this window while
	/// it loads.
	/// </summary>
	public void PopupConfirmScene(Action action, string confirmWindow_LoadScene = "[Menu] [Popup] [Confirm]")
	{
		UIWindow_Confirm.SetConfirmActionStatic(action);
		NextWindowAsSceneSystem.lastOpened = this;
		SceneManager.LoadSceneAsync(confirmWindow_LoadScene, LoadSceneMode.Additive);
		Close();
	}
}
