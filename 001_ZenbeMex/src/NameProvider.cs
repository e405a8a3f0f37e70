internal sealed class NameProvider
{
    public NameProvider()
    {
    }

    /// <summary>
    /// Returns the label kept in the string table.
    /// </summary>
    public static string GetLabel()
    {
        return StringTable2.Lookup(-2076538877);
    }
}
