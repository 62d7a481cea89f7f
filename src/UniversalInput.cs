/*
 * Holds the latest controller state as static fields: a bool for each shoulder, face and start
 * button with a frame counter beside it, plus a 2D move vector and its counter. SetMove and the
 * Held* queries are the only code here that acts on them. None of these methods increments a
 * counter.
 */
using UnityEngine;

public static class UniversalInput
{
  public static float moveTolerance = 0.25f;
  public static bool shoulderL1;
  public static bool shoulderL2;
  public static bool shoulderR1;
  public static bool shoulderR2;
  public static int shoulderL1Frames;
  public static int shoulderL2Frames;
  public static int shoulderR1Frames;
  public static int shoulderR2Frames;
  public static bool faceTop;
  public static bool faceBottom;
  public static bool faceLeft;
  public static bool faceRight;
  public static bool start;
  public static int faceTopFrames;
  public static int faceBottomFrames;
  public static int faceLeftFrames;
  public static int faceRightFrames;
  public static int startFrames;
  public static Vector2 move;
  public static int moveFrames;

  /// <summary>
  /// Resets the move counter only when the previous move was zero, so the count restarts after
  /// input has been idle.
  /// </summary>
  public static void SetMove(Vector2 newMove)
  {
    if (UniversalInput.move == Vector2.zero)
      UniversalInput.moveFrames = 0;
    UniversalInput.move = newMove;
  }

  /// <summary>
  /// These four fire on any nonzero axis value.
  /// </summary>
  public static bool HeldRight() => UniversalInput.move.x > 0f;

  public static bool HeldLeft() => UniversalInput.move.x < 0f;

  public static bool HeldUp() => UniversalInput.move.y > 0f;

  public static bool HeldDown() => UniversalInput.move.y < 0f;

  /// <summary>
  /// Jump and crouch need more than half deflection. A move.y of 0.3 counts as HeldUp but not
  /// HeldUpJump.
  /// </summary>
  public static bool HeldUpJump() => UniversalInput.move.y > 0.5f;

  public static bool HeldDownCrouch() => UniversalInput.move.y < -0.5f;
}
