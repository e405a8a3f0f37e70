/// <summary>
/// Static accessors that each return one fixed entry from the string table; creating an instance
/// serves no purpose.
/// </summary>
internal sealed class StringResources
{
    internal StringResources()
    {
    }

    public static string GetRegistryKey()
    {
        return StringTable.GetString(1522877827);
    }

    public static string GetRegistryValue()
    {
        return StringTable.GetString(1522877557);
    }

    public static string GetFilePath()
    {
        return StringTable.GetString(1522877567);
    }

    public static string GetDefaultName()
    {
        return StringTable.GetString(1522877537);
    }
}
