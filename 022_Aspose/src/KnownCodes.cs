/// <summary>
/// Shared name entries for the codes 0 and 1, with their labels taken from the string table.
/// </summary>
internal sealed class KnownCodes
{
    public KnownCodes()
    {
    }

    public static NameEntry ZeroCode = new NameEntry(0u, StringTable.DecodeString(2109487359));
    public static NameEntry OneCode = new NameEntry(1u, StringTable.DecodeString(2109487222));
}
