/*
 * Keeps a selected button's element on screen by sliding a viewport horizontally. While the linked
 * button is selected, each Update adds the element's overshoot past a safe rectangle to the
 * viewport's x. During a window transition the viewport jumps; otherwise it eases at 5 ×
 * Time.deltaTime, which follows the game's time scale.
 */
using UnityEngine;

public class UIWindowButton_ViewportAutoScroller : MonoBehaviour
{
	public RectTransform viewport;
	public UIWindowButton button;
	public float extraPadding;

	public void Update()
	{
		if (button.selected)
		{
			if (UIWindow.InTransition)
			{
				viewport.anchoredPosition = GetOffset(viewport, GetComponent<RectTransform>(), extraPadding);
			}
			else
			{
				viewport.anchoredPosition = Vector2.Lerp(viewport.anchoredPosition, GetOffset(viewport, GetComponent<RectTransform>(), extraPadding), Time.deltaTime * 5f);
			}
		}
	}

	/// <summary>
	/// Only the horizontal correction is applied; the viewport's y is kept.
	/// </summary>
	public static Vector2 GetOffset(RectTransform viewport, RectTransform rectTransform, float extraPadding = 0f)
	{
		Vector2 elementOffset = GetGUIElementOffset(rectTransform, extraPadding);
		elementOffset.y = 0f;
		Vector2 anchoredPosition = viewport.anchoredPosition + elementOffset;
		anchoredPosition.y = viewport.anchoredPosition.y;
		return anchoredPosition;
	}

	/// <summary>
	/// The safe rectangle is inset by 7% of the screen width on every side, and world corners are
	/// compared against it. Width 1920 gives x from 134.4 to 1785.6, so a corner at 1850 yields
	/// -64.4. Per axis, the largest overshoot wins.
	/// </summary>
	public static Vector2 GetGUIElementOffset(RectTransform rect, float extraPadding = 0f)
	{
		float margin = Screen.width * 0.07f;
		Rect safeRect = new Rect(0f + margin, 0f + margin, Screen.width - margin - margin, Screen.height - margin - margin);
		Vector3[] corners = new Vector3[4];
		rect.GetWorldCorners(corners);
		Vector2 result = new Vector2(0f, 0f);
		float overshoot = 0f;
		for (int i = 0; i < corners.Length; i++)
		{
			if (corners[i].x < safeRect.xMin)
			{
				overshoot = safeRect.xMin - corners[i].x;
				if (Mathf.Abs(result.x) < Mathf.Abs(overshoot))
				{
					result.x = overshoot;
				}
			}
			if (corners[i].x > safeRect.xMax)
			{
				overshoot = safeRect.xMax - corners[i].x;
				if (Mathf.Abs(result.x) < Mathf.Abs(overshoot))
				{
					result.x = overshoot;
				}
			}
			if (corners[i].y < safeRect.yMin)
			{
				overshoot = safeRect.yMin - corners[i].y;
				if (Mathf.Abs(result.y) < Mathf.Abs(overshoot))
				{
					result.y = overshoot;
				}
			}
			if (corners[i].y > safeRect.yMax)
			{
				overshoot = safeRect.yMax - corners[i].y;
				if (Mathf.Abs(result.y) < Mathf.Abs(overshoot))
				{
					result.y = overshoot;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Applies the GetOffset correction at once.
	/// </summary>
	public void ForceSelect()
	{
		Vector2 elementOffset = GetGUIElementOffset(GetComponent<RectTransform>(), extraPadding);
		elementOffset.y = 0f;
		Vector2 anchoredPosition = viewport.anchoredPosition + elementOffset;
		anchoredPosition.y = viewport.anchoredPosition.y;
		viewport.anchoredPosition = anchoredPosition;
	}
}
