/*
 * Controls the main in-game canvas. Awake stores the last awakened instance in current, and Show
 * and Close switch rendering and input together. Update hides mainInterface while the interface is
 * off or the game is over, calling SetActive only on a change.
 */
using UnityEngine;

public class UIWindowMainGame : MonoBehaviour
{
	public static UIWindowMainGame current;
	public Canvas canvas;
	public CanvasGroup canvasGroup;
	private bool show = true;
	public GameObject mainInterface;

	public void Awake()
	{
		current = this;
	}

	public void Show()
	{
		show = true;
		canvasGroup.interactable = (canvas.enabled = true);
	}

	public void Close()
	{
		show = false;
		canvasGroup.interactable = (canvas.enabled = false);
	}

	public void Update()
	{
		if (mainInterface == null)
		{
			return;
		}
		if (Game.ShowInterfaceOff || Game.gameOver)
		{
			if (mainInterface.gameObject.activeInHierarchy)
			{
				mainInterface.SetActive(false);
			}
		}
		else if (!mainInterface.gameObject.activeInHierarchy)
		{
			mainInterface.SetActive(true);
		}
	}
}
