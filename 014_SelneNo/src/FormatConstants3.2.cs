/// <summary>
/// Holds format signatures and limits.
/// </summary>
[Label]
internal sealed class FormatConstants3
{
    /// <summary>
    /// The private constructor leaves the class as a holder of static values only.
    /// </summary>
    private FormatConstants3()
    {
    }

    public static readonly string PrimarySignature = StringTable.GetString(1523015174);

    public static readonly string SecondarySignature = StringTable.GetString(1523015396);

    /// <summary>
    /// Reads the same string-table entry as SecondarySignature, so both fields hold equal strings.
    /// </summary>
    public static readonly string TertiarySignature = StringTable.GetString(1523015396);

    public static readonly int ChunkSize = 26;

    public static readonly int RetryCount = 10;
}
