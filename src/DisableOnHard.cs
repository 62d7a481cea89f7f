using UnityEngine;
using UnityEngine.AI;
using static UIInteractTemplate;

public class DisableOnHard : MonoBehaviour
{
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Checked every frame rather than once, so the object also hides if the game type changes
		// after it spawns.
		if (UIInteractTemplate.gameTypeUsed != GameType.NORMAL)
		{
			gameObject.SetActive(false);
		}
	}
}
