using UnityEngine;

/// <summary>
/// Scrolls the viewport sideways so the selected button stays inside the screen margin.
/// </summary>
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
	/// Only the x offset is applied; the viewport's y is kept.
	/// </summary>
	public static Vector2 GetOffset(RectTransform viewport, RectTransform rectTransform, float extraPadding = 0f)
	{
		Vector2 gUIElementOffset = GetGUIElementOffset(rectTransform, extraPadding);
		gUIElementOffset.y = 0f;
		Vector2 vector = viewport.anchoredPosition + gUIElementOffset;
		vector.y = viewport.anchoredPosition.y;
		return vector;
	}

	/// <summary>
	/// Returns how far the rect's world corners lie outside the screen inset by 7% of screen width
	/// on every side; the largest overshoot per axis wins. extraPadding is never used.
	/// </summary>
	public static Vector2 GetGUIElementOffset(RectTransform rect, float extraPadding = 0f)
	{
		float num = (float)Screen.width * 0.07f;
		// At 1920x1080 the margin is 134.4, giving a rect from (134.4,134.4) sized 1651.2x811.2.
		Rect rect2 = new Rect(0f + num, 0f + num, (float)Screen.width - num - num, (float)Screen.height - num - num);
		Vector3[] array = new Vector3[4];
		rect.GetWorldCorners(array);
		Vector2 result = new Vector2(0f, 0f);
		float num2 = 0f;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].x < rect2.xMin)
			{
				num2 = rect2.xMin - array[i].x;
				if (Mathf.Abs(result.x) < Mathf.Abs(num2))
				{
					result.x = num2;
				}
			}
			if (array[i].x > rect2.xMax)
			{
				num2 = rect2.xMax - array[i].x;
				if (Mathf.Abs(result.x) < Mathf.Abs(num2))
				{
					result.x = num2;
				}
			}
			if (array[i].y < rect2.yMin)
			{
				num2 = rect2.yMin - array[i].y;
				if (Mathf.Abs(result.y) < Mathf.Abs(num2))
				{
					result.y = num2;
				}
			}
			if (array[i].y > rect2.yMax)
			{
				num2 = rect2.yMax - array[i].y;
				if (Mathf.Abs(result.y) < Mathf.Abs(num2))
				{
					result.y = num2;
				}
			}
		}
		return result;
	}

	public void ForceSelect()
	{
		Vector2 gUIElementOffset = GetGUIElementOffset(GetComponent<RectTransform>(), extraPadding);
		gUIElementOffset.y = 0f;
		Vector2 vector = viewport.anchoredPosition + gUIElementOffset;
		vector.y = viewport.anchoredPosition.y;
		viewport.anchoredPosition = vector;
	}
}
