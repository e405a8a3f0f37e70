/// <summary>
/// Exposes three flags fixed once in the static constructor: two constant values, and whether this
/// assembly embeds any manifest resource whose name ends with either of two looked-up suffixes.
/// </summary>
internal static class BuildConfig {
    private static readonly bool alwaysOn;
    private static readonly bool alwaysOff;
    private static readonly bool hasResources;
    static BuildConfig() {
        alwaysOn = true;
        alwaysOff = false;
        hasResources = System.Linq.Enumerable.Any(typeof(BuildConfig).Assembly.GetManifestResourceNames(), (name) => name.EndsWith(StringTable2.Lookup(-2076053068)) || name.EndsWith(StringTable2.Lookup(-2075772091)));
    }

    public static bool IsAlwaysOn() {
        return alwaysOn;
    }

    public static bool IsAlwaysOff() {
        return alwaysOff;
    }

    public static bool HasResources() {
        return hasResources;
    }
}
