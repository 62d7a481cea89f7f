/*
 * Links a Selectable to its UIWindow. On selection it refreshes the window's description, plays a
 * move sound and runs an optional interact. A press passes a mute window, then shows a demo or
 * early-access popup, or opens a confirm scene or confirm window, or runs PressConfirm.
 * PressConfirm fires the gameModeButton and the UnityEvent, then navigates between windows. Each
 * frame Update animates scale, text colour, shadows and outlines from the selected flag, snapping
 * while UIWindow.InTransition is true.
 */
using NaughtyAttributes;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIWindowButton : MonoBehaviour, ISelectHandler, IEventSystemHandler, IPointerEnterHandler
{
	public string description = "";
	public string languageSectionForce = "";
	public string languageKey = "";
	public UIWindow window;
	public Selectable button;
	public UIWindowInteract gameModeButton;
	public UIWindowInteract selectInteract;
	public Button.ButtonClickedEvent gameModeInvoke;
	public UIWindow_Confirm confirmWindow;
	public string confirmWindow_LoadScene;
	/// <summary>
	/// Set true only while select-driven presses run, then reset, so code reached from them can
	/// tell.
	/// </summary>
	public static bool UsedHoverAction;
	public bool hasSelectTrigger;
	public bool removeFocusOnPress;
	public bool disableOnDemo;
	public bool disableOnEarlyAccess;
	public bool buttonReturnToPreviousWindow;
	public UIWindow buttonNextWindow;
	/// <summary>
	/// Unscaled time of the last press or enable, plus 0.5 s; IsTimedMute reads it.
	/// </summary>
	private float muteFor;
	public bool invokeOnSelect;
	public float muteDuration = 0.4f;
	public Text buttonText;
	public Shadow buttonTextShadow;
	public bool forceDisableShadow;
	public Outline buttonTextOutline;
	public Text[] buttonTexts;
	public Shadow[] buttonTextShadows;
	public Outline[] buttonTextOutlines;
	public Toggle buttonToggle;
	public Image buttonCheckmarkImage;
	public float scaleUnselect = 0.9f;
	public bool noAnimation;
	public Color colorRegular = Color.white;
	public Color colorRegular2 = Color.white;
	public bool isPopup;
	public bool selected;
	public bool setThisAsPrevious;
	public UIWindow closeThisWindowToPrevious;

	[Button("Update Description")]
	public void UpdateDescription()
	{
		if (button == null)
		{
			return;
		}
		if (!button.enabled)
		{
			return;
		}
		if (!button.interactable)
		{
			return;
		}
		if (window)
		{
			window.UpdateDescription(this);
		}
	}

	/// <summary>
	/// Both press only when hasSelectTrigger is set; Up presses in reverse.
	/// </summary>
	internal void TriggerSelectUp()
	{
		UsedHoverAction = true;
		if (hasSelectTrigger)
		{
			PressButton(true);
		}
		UsedHoverAction = false;
	}

	internal void TriggerSelectDown()
	{
		UsedHoverAction = true;
		if (hasSelectTrigger)
		{
			PressButton(false);
		}
		UsedHoverAction = false;
	}

	[Button("Press")]
	public void PressButton()
	{
		PressButton(false);
	}

	[Button("PressReverse")]
	public void PressReverseButton()
	{
		PressButton(true);
	}

	/// <summary>
	/// Ignores missing, disabled or non-interactable Selectables, and presses inside the mute
	/// window.
	/// </summary>
	public void PressButton(bool reverse)
	{
		if (button == null)
		{
			return;
		}
		if (!button.enabled)
		{
			return;
		}
		if (!button.interactable)
		{
			return;
		}
		if (IsTimedMute())
		{
			return;
		}
		if (removeFocusOnPress)
		{
			UIWindow.FocusOnButtonStaticSetNull();
		}
		UIRippleEffect.Play(base.transform);
		// A press at t = 10 sets muteFor to 10.5; with muteDuration 0.4, IsTimedMute holds while
		// 10.1 > now, so presses before t = 10.1 are dropped. A muteDuration of 0.5 or more never
		// mutes.
		muteFor = Time.unscaledTime + 0.5f;
		// In booth mode ShowPopupDemo always shows the popup and returns true, so the button's own
		// action never runs.
		if (disableOnDemo && IsBoothMode())
		{
			if (ShowPopupDemo())
			{
				ForceSize();
				UniversalInputQueue.pressUIConfirm = true;
			}
		}
		else if (disableOnEarlyAccess && IsEarlyAccess())
		{
			if (ShowPopupEarlyAccess())
			{
				ForceSize();
				UniversalInputQueue.pressUIConfirm = true;
			}
		}
		else
		{
			// Precedence is confirm scene, then a confirm window in this scene, then the direct
			// action.
			if (confirmWindow_LoadScene != "")
			{
				UIWindow_Confirm.SetConfirmButtonStatic(this);
				window.SetLastButton(this);
				NextWindowAsSceneSystem.LoadScene(confirmWindow_LoadScene, window);
			}
			else if (confirmWindow != null)
			{
				confirmWindow.SetConfirmButton(this);
			}
			else
			{
				PressConfirm(reverse);
			}
			ForceSize();
			UniversalInputQueue.pressUIConfirm = true;
		}
	}

	private bool IsTimedMute()
	{
		// Compares with unscaled time, the clock that OnEnable and each press set muteFor from.
		return muteFor - muteDuration > Time.unscaledTime;
	}

	public bool IsBoothMode()
	{
		return Game.GameBoothMode;
	}

	public bool ShowPopupDemo()
	{
		if (Game.GameBoothMode)
		{
			ShowPopup(Common.Translate("Demo", "Full Version Only").ToUpper(), Common.Translate("Demo", "Alert", "Get the full version to unlock this."));
		}
		return Game.GameBoothMode;
	}

	public bool IsEarlyAccess()
	{
		return Game.GameBoothMode || Game.EarlyAccessMode;
	}

	public bool ShowPopupEarlyAccess()
	{
		if (Game.GameBoothMode)
		{
			ShowPopup(Common.Translate("Demo", "Full Version Only").ToUpper(), Common.Translate("Demo", "Alert", "Get the full version to unlock this."));
			return true;
		}
		if (Game.EarlyAccessMode)
		{
			ShowPopup(Common.Translate("Early Access", "Early Access").ToUpper(), Common.Translate("Early Access", "Alert", "This content will be coming soon.") );
			return true;
		}
		// Reached only when neither mode is set, so this returns false.
		return Game.EarlyAccessMode;
	}

	public void ShowPopupWithPostAction(Action postAction, params string[] txt)
	{
		window.ShowPopup(this, txt);
		// Must follow ShowPopup, because PopupScene clears PostPopupAction.
		UIPage_Info.PostPopupAction = postAction;
	}

	public void ShowPopup(params string[] txt)
	{
		window.ShowPopup(this, txt);
	}

	public void PressConfirm(bool reverse = false)
	{
		if (window)
		{
			window.SetLastButton(this);
		}
		if (gameModeButton)
		{
			if (reverse)
			{
				gameModeButton.PressReverse();
			}
			else
			{
				gameModeButton.Press();
			}
			// A false answer stops the press after the interact's own action: the event, the
			// description refresh and navigation are skipped.
			if (!gameModeButton.AllowChangeWindow())
			{
				return;
			}
		}
		if (gameModeInvoke != null)
		{
			gameModeInvoke.Invoke();
		}
		if (window)
		{
			window.UpdateDescription(this);
		}
		// Returning to the previous window takes precedence over buttonNextWindow;
		// closeThisWindowToPrevious runs in addition to either.
		if (buttonReturnToPreviousWindow)
		{
			ReturnToPreviousWindow();
		}
		else if (buttonNextWindow)
		{
			ChangeWindow(buttonNextWindow);
		}
		if (closeThisWindowToPrevious)
		{
			closeThisWindowToPrevious.ReturnToPreviousWindow();
		}
	}

	public void OnEnable()
	{
		// With muteDuration 0.4, presses in the first 0.1 s after enabling are ignored.
		muteFor = Time.unscaledTime + 0.5f;
		ForceSize();
	}

	public virtual string GetDescription()
	{
		if (gameModeButton != null)
		{
			return gameModeButton.GetDescription();
		}
		return GetDescriptionRaw();
	}

	public virtual string GetDescriptionRaw()
	{
		if (description == "")
		{
			return "Selected: " + base.transform.name;
		}
		return description;
	}

	/// <summary>
	/// The EventSystem fires this on selection, including selection through OnPointerEnter; with
	/// invokeOnSelect, every selection also presses the button.
	/// </summary>
	public void OnSelect(BaseEventData eventData)
	{
		UpdateDescription();
		ForceSize();
		if (base.gameObject.activeInHierarchy)
		{
			AudioManager.PlayAudio("UI_Move", 1f);
		}
		UsedHoverAction = true;
		if (selectInteract != null)
		{
			selectInteract.OnSelect();
		}
		if (invokeOnSelect)
		{
			PressButton();
		}
		UsedHoverAction = false;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (button == null)
		{
			return;
		}
		if (!button.enabled)
		{
			return;
		}
		if (!button.interactable)
		{
			return;
		}
		// Hovering selects the Selectable, so mouse and pad focus both go through OnSelect.
		button.Select();
	}

	[Button("Return to Previous")]
	public void ReturnToPreviousWindow()
	{
		window.ReturnToPreviousWindow();
	}

	public void ChangeWindow(UIWindow nextWindow)
	{
		button.OnPointerExit(null);
		// Popup buttons leave their window open as a backdrop; SetPopup below turns its fader on.
		if (!isPopup && window)
		{
			window.SetLastButton(this);
			window.Close();
		}
		if (nextWindow)
		{
			if (setThisAsPrevious)
			{
				nextWindow.previousWindow = window;
			}
			if (window)
			{
				window.SetPopup(isPopup);
			}
			nextWindow.Open();
		}
	}

	public void ForceSelected()
	{
		selected = true;
	}

	public void ForceUnselected()
	{
		selected = false;
	}

	private void OnDisable()
	{
		selected = false;
	}

	/// <summary>
	/// lerpRate 8 at 60 fps gives t of about 0.13 per frame. During a window transition, 8000 gives
	/// about 133, which Lerp clamps to 1, so scale and colours snap.
	/// </summary>
	private void Update()
	{
		if (noAnimation)
		{
			return;
		}
		Vector3 targetScale = Vector3.one * (selected ? 1f : scaleUnselect);
		float lerpRate = 8f;
		if (UIWindow.InTransition)
		{
			lerpRate = 8000f;
		}
		base.transform.localScale = Vector3.Lerp(base.transform.localScale, targetScale, Time.unscaledDeltaTime * lerpRate);
		Vector3 localPosition = base.transform.localPosition;
		localPosition.z = ((!selected) ? 0f : 0.001f);
		base.transform.localPosition = localPosition;
		// Grey for non-interactable buttons overrides black even when selected; unselected, the
		// main text uses colorRegular and the extra texts colorRegular2.
		Color color = ((!selected) ? colorRegular : Color.black);
		bool interactable = button != null && button.interactable;
		if (button != null && !interactable)
		{
			color = Color.grey;
		}
		if (buttonText != null)
		{
			buttonText.color = Color.Lerp(buttonText.color, color, Time.unscaledDeltaTime * lerpRate);
		}
		color = ((!selected) ? colorRegular2 : Color.black);
		foreach (Text text in buttonTexts)
		{
			if (text != null)
			{
				text.color = Color.Lerp(text.color, color, Time.unscaledDeltaTime * lerpRate);
			}
		}
		// A non-interactable button loses its selected flag, so from the next frame it eases to
		// the unselected scale.
		if (button != null && !interactable)
		{
			selected = false;
		}
		// Shadows and outlines show only while unselected; forceDisableShadow keeps the main
		// shadow off.
		if (buttonTextShadow != null)
		{
			if (forceDisableShadow)
			{
				buttonTextShadow.enabled = false;
			}
			else
			{
				buttonTextShadow.enabled = !selected;
			}
		}
		foreach (Shadow shadow in buttonTextShadows)
		{
			if (shadow != null)
			{
				shadow.enabled = !selected;
			}
		}
		if (buttonTextOutline != null)
		{
			buttonTextOutline.enabled = !selected;
		}
		foreach (Outline outline in buttonTextOutlines)
		{
			if (outline != null)
			{
				outline.enabled = !selected;
			}
		}
		// An on toggle hides its checkmark while selected; an off toggle's checkmark is left
		// untouched.
		if (buttonToggle && buttonToggle.isOn && buttonCheckmarkImage != null)
		{
			buttonCheckmarkImage.enabled = !selected;
		}
	}

	/// <summary>
	/// Snaps to the target scale without easing.
	/// </summary>
	public void ForceSize()
	{
		if (!noAnimation)
		{
			base.transform.localScale = Vector3.one * (selected ? 1f : scaleUnselect);
		}
	}
}
