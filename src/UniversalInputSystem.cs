/*
 * Counts, once per frame, how many consecutive frames each control in the static UniversalInput
 * state has been held, and resets a count to 0 on release. It also raises a shared flag when any
 * control other than the shoulder buttons is active. Update advances the counters, and LateUpdate
 * then copies the static state into this component's fields.
 */
using UnityEngine;

public class UniversalInputSystem : MonoBehaviour
{
	public bool start;
	public Vector2 move;
	public bool faceTop;
	public bool faceBottom;
	public bool faceLeft;
	public bool faceRight;

	bool shoulderL1;
	bool shoulderL2;
	bool shoulderR1;
	bool shoulderR2;

	/// <summary>
	/// Cleared at the start of each Update and set true when the stick, any face button or start is
	/// active; shoulder buttons never set it.
	/// </summary>
	public static bool anyKeyPressed;

	void Update()
	{
		anyKeyPressed = false;
		// Counts frames the stick has been off centre; it resets to 0 the frame
		// the stick returns to zero.
		if (UniversalInput.move == Vector2.zero)
        {
			UniversalInput.moveFrames = 0;
        }
		else 
		{
			UniversalInput.moveFrames += 1;
			anyKeyPressed = true;
		}

		// Shoulder counters rise by one per held frame and drop to 0 on release, so holding for
		// three frames reads 1, 2, 3.
		if (UniversalInput.shoulderL1)
        {
			UniversalInput.shoulderL1Frames += 1;
        }
		else 
		{
			UniversalInput.shoulderL1Frames = 0;
		}
		if (UniversalInput.shoulderL2)
        {
			UniversalInput.shoulderL2Frames += 1;
        }
		else 
		{ 
			UniversalInput.shoulderL2Frames = 0;
		}
		if (UniversalInput.shoulderR1)
        {
			UniversalInput.shoulderR1Frames += 1;
        }
		else 
		{ 
			UniversalInput.shoulderR1Frames = 0;
		}
		if (UniversalInput.shoulderR2)
        {
			UniversalInput.shoulderR2Frames += 1;
        }
		else 
		{ 
			UniversalInput.shoulderR2Frames = 0;
		}

		if (UniversalInput.faceTop)
        {
			UniversalInput.faceTopFrames += 1;
        }

		else UniversalInput.faceTopFrames = 0;

		if (UniversalInput.faceLeft)
        {
			UniversalInput.faceLeftFrames += 1;
        }
		else UniversalInput.faceLeftFrames = 0;

		if (UniversalInput.faceRight)
        {
			UniversalInput.faceRightFrames += 1;
        }
		else UniversalInput.faceRightFrames = 0;

		if (UniversalInput.faceBottom)
        {
			UniversalInput.faceBottomFrames += 1;
        }
		else UniversalInput.faceBottomFrames = 0;

		// Runs after every face counter is updated. Each held face button zeroes the other three,
		// so a counter keeps climbing only while its button is the only face button held. With two
		// held, both read 0.
		if (UniversalInput.faceBottom)
		{
			anyKeyPressed = true;
			UniversalInput.faceTopFrames = 0;
			UniversalInput.faceLeftFrames = 0;
			UniversalInput.faceRightFrames = 0;
		}
		if (UniversalInput.faceLeft)
		{
			anyKeyPressed = true;
			UniversalInput.faceTopFrames = 0;
			UniversalInput.faceRightFrames = 0;
			UniversalInput.faceBottomFrames = 0;
		}
		if (UniversalInput.faceTop)
		{ 
			anyKeyPressed = true;
			UniversalInput.faceLeftFrames = 0;
			UniversalInput.faceRightFrames = 0;
			UniversalInput.faceBottomFrames = 0;
		}
		if (UniversalInput.faceRight)
        {
			anyKeyPressed = true;
			UniversalInput.faceTopFrames = 0;
			UniversalInput.faceLeftFrames = 0;
			UniversalInput.faceBottomFrames = 0;
        }
		
		if (UniversalInput.start)
        {
			UniversalInput.startFrames += 1;
			anyKeyPressed = true;
		}
		else UniversalInput.startFrames = 0;
	}

	/// <summary>
	/// Copies the static state into instance fields after this frame's Update calls have run.
	/// </summary>
	void LateUpdate()
    {
		shoulderL1 = UniversalInput.shoulderL1;
		shoulderL2 = UniversalInput.shoulderL2;
		shoulderR1 = UniversalInput.shoulderR1;
		shoulderR2 = UniversalInput.shoulderR2;

		faceTop = UniversalInput.faceTop;
		faceBottom = UniversalInput.faceBottom;
		faceLeft = UniversalInput.faceLeft;
		faceRight = UniversalInput.faceRight;

		start = UniversalInput.start;
		move = UniversalInput.move;
	}
}
