///<summary>Provides common constants.</summary>
internal static class LabelProvider
{
    public static string GetDefaultLabel()
    {
        // Both labels are decoded from StringTable on every call; neither is cached.
        return StringTable.DecodeString(2109496685);
    }

    public static string GetAlternateLabel()
    {
        return
            StringTable.DecodeString(2109496456);
    }
}
