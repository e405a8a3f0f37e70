/// <summary>
/// Holds a fixed array of four strings taken from the string table.
/// </summary>
internal static class KeywordTable
{
    internal static readonly string[] Keywords = new string[] { StringTable.cgza(1247191873), StringTable.cgza(1247191837), StringTable.cgza(1247191785), StringTable.cgza(1247191749) };
}
