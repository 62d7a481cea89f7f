/*
 * Base for actions a UIWindowButton triggers: each hook does nothing, and AllowChangeWindow
 * returning true lets the button's navigation proceed.
 */
using NaughtyAttributes;
using UnityEngine;

public class UIWindowInteract : MonoBehaviour
{
	[Button("Press")]
	public virtual void Press()
	{
	}

	[Button("PressReverse")]
	public virtual void PressReverse()
	{
	}

	public virtual string GetDescription()
	{
		return "";
	}

	[Button("Reset")]
	public virtual void Reset()
	{
	}

	public virtual bool AllowChangeWindow()
	{
		return true;
	}

	public virtual void OnSelect()
	{
	}
}
