/*
 * Each time the object is enabled, it registers itself once as its player's first focus.
 */
using UnityEngine;

public class UIAutoFocusOnEnable : MonoBehaviour
{
	public int playerIndex;
	bool init;
	public void OnEnable()
	{
		init = false;
	}

	public void Update()
	{
		// The flag keeps the registration to the first Update after enabling.
		if(init) return;
		init = true;
		MultiplayerJoin.current.SetFirstSelect(playerIndex, gameObject);

	}
}
