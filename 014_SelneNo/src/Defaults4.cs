/// <summary>
/// Defaults4 class.
/// </summary>
[Label]
internal sealed class Defaults4
{
    /// <summary>
    /// Holds default values taken once from the string table, plus two integer limits; the private
    /// constructor keeps the class from being instantiated.
    /// </summary>
    private Defaults4()
    {
    }

    internal static readonly string DefaultName = StringTable.GetString(1523015174);
    internal static readonly string NormalFilter = StringTable.GetString(1523015396);
    /// <summary>
    /// Uses the same string-table key as NormalFilter, so both fields hold the same text.
    /// </summary>
    internal static readonly string DefaultSuffix = StringTable.GetString(1523015396);
    internal static readonly int MaxLength = 26;
    internal static readonly int WIn2Size = 10;
}
