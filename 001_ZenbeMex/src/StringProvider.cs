/// <summary>
/// Returns the default name by looking up a fixed StringTable entry.
/// </summary>
internal sealed class StringProvider
{
    public static string GetDefaultName()
    {
        return StringTable.GetString(1246205677);
    }
}
