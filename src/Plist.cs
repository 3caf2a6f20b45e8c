/// <summary>
/// Two platform kinds, plus a global mutable setting that starts as Mob.
/// </summary>
public enum PlatformType
{
    PC,
    Mob
}

public static class Plist
{
    public static PlatformType Platform = PlatformType.Mob;
}
