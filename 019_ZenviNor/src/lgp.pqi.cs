internal sealed class EnumNameLookup
{
    private static string[] names = new string[] { ResourceStrings2.GetString(-922791972), ResourceStrings2.GetString(-922792019), ResourceStrings2.GetString(-922792051), ResourceStrings2.GetString(-922792040), ResourceStrings2.GetString(-922792079), ResourceStrings2.GetString(-922792098), ResourceStrings2.GetString(-922792139) };

    /// <summary>
    /// Values above 6 map to index 0.
    /// </summary>
    public static int ToIndex(ImageCompression2 unit)
    {
        if ((int) unit > 6)
        {
            return 0;
        }

        return (int)unit;
    }

    /// <summary>
    /// Values above 6 fall back to the first name, so any of the seven names can be
    /// returned.
    /// </summary>
    public static string GetName(ImageCompression2 unit)
    {
        return EnumNameLookup.names[ToIndex(unit)];
    }
}
