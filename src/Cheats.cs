/// <summary>
/// Global cheat switches kept in static fields that any code can read or set; ResetAllCheats turns
/// all seven of them off together.
/// </summary>
public static class Cheats
{
    public static bool FirstPerson;
    public static bool NoConstantWalk;
    public static bool NoZoom;
    public static bool NoRotate;
    public static bool NoSlowdown;
    public static bool UnlimitedSlowdown;
    public static bool UnlimitedFire;
    public static void ResetAllCheats()
    {
        bool i = false;
        NoConstantWalk = i;
        UnlimitedFire = i;
        UnlimitedSlowdown = i;
        NoSlowdown = i;
        NoRotate = i;
        NoZoom = i;
        FirstPerson = i;
    }
}
