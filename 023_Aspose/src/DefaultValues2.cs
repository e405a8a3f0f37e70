/// <summary>
/// Returns default(PlatformKind), that type's zero or null value, from Empty.
/// </summary>
internal static class DefaultValues2
{
    public static PlatformKind Empty()
    {
        return default(PlatformKind);
    }
}
