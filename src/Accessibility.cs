/// <summary>
/// Holds global accessibility toggles and a play speed. IsAccessibilityOn is true when any of
/// eleven toggles is set; AllowSlowMotion and PlaySpeed are not among them. AllowSave blocks saving
/// when Game.loadAutosaveCheckLeaderboard is set or any of those toggles is on. GetPlaySpeed
/// returns 0.5 while SlowerGame is on, otherwise PlaySpeed.
/// </summary>
public static class Accessibility
{
  public static bool CameraShake = false;
  public static bool EasyCamera = false;
  public static bool LightFlashes = false;
  public static bool ColorBlind = false;
  public static bool PuzzleSkips = false;
  public static bool AimShots = false;
  public static bool ZoomToEnd = false;
  public static bool SlowerGame = false;
  public static bool Invincibility = false;
  public static bool UnlimitedSlowdown = false;
  public static bool ShotChargeUnlimited = false;
  public static bool AllowSlowMotion = true;
  public static float PlaySpeed = 1f;

  public static bool IsAccessibilityOn()
  {
    return Accessibility.CameraShake || Accessibility.EasyCamera || Accessibility.LightFlashes || Accessibility.ColorBlind || Accessibility.UnlimitedSlowdown || Accessibility.PuzzleSkips || Accessibility.AimShots || Accessibility.ShotChargeUnlimited || Accessibility.Invincibility || Accessibility.ZoomToEnd || Accessibility.SlowerGame;
  }

  public static bool AllowSave()
  {
    return !Game.loadAutosaveCheckLeaderboard && !Accessibility.IsAccessibilityOn();
  }

  public static float GetPlaySpeed() => !Accessibility.SlowerGame ? Accessibility.PlaySpeed : 0.5f;
}
