/*
 * Holds queued input shared across the game: analog sticks, trigger, button and confirm-display
 * flags, and a fixed button hold time. Game.ChangeToEditMode calls Reset before entering edit
 * mode.
 */
using UnityEngine;

public static class UniversalInputQueue
{
  public static Vector3 leftAnalog = Vector3.zero;
  public static Vector3 rightAnalog = Vector3.zero;
  public static bool leftTrigger = false;
  public static bool anyButton = false;
  public static bool start;
  public static bool displayConfirmHold;
  public static bool displayConfirmTap;
  public static bool displayConfirmForceTap;
  public static bool pressUIConfirm;
  public static bool queueForceTap = false;
  public static readonly int buttonHoldTime = 8;
  public static bool ZoomButton;

  /// <summary>
  /// Clears only the sticks, leftTrigger, anyButton and start. The display, confirm, force-tap and
  /// zoom flags keep their values.
  /// </summary>
  public static void Reset()
  {
    UniversalInputQueue.leftAnalog = Vector3.zero;
    UniversalInputQueue.rightAnalog = Vector3.zero;
    UniversalInputQueue.leftTrigger = false;
    UniversalInputQueue.anyButton = false;
    UniversalInputQueue.start = false;
  }
}
