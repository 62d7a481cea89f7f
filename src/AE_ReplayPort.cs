/*
 * Turns the inspector flag frameAdvance into a one-frame static FrameAdvance pulse, cleared each
 * LateUpdate.
 */
using UnityEngine;

public class AE_ReplayPort : MonoBehaviour
{
	public static bool FrameAdvance;

	public bool frameAdvance;

	private void FixedUpdate()
	{
		if (frameAdvance)
		{
			FrameAdvance = true;
			frameAdvance = false;
		}
	}

	private void LateUpdate()
	{
		FrameAdvance = false;
	}
}
