/// <summary>
/// Shared one-byte arrays, each holding the single byte value its name shows, for code that writes
/// a fixed byte from a ready-made array.
/// </summary>
internal sealed class ProtocolCodes
{
    /// <summary>
    /// Each field is one array instance shared by every caller. Writing into its element changes
    /// the value everywhere it is read.
    /// </summary>
    internal static readonly byte[] Code18 = new byte[] { 18 };

    internal static readonly byte[] Code19 = new byte[] { 19 };

    internal static readonly byte[] Code20 = new byte[] { 20 };

    internal static readonly byte[] Code21 = new byte[] { 21 };

    internal static readonly byte[] Code22 = new byte[] { 22 };

    internal static readonly byte[] Code03 = new byte[] { 3 };

    internal static readonly byte[] Code04 = new byte[] { 4 };

    internal static readonly byte[] Code05 = new byte[] { 5 };

    internal static readonly byte[] Code06 = new byte[] { 6 };

    internal static readonly byte[] Code07 = new byte[] { 7 };

    internal static readonly byte[] Code08 = new byte[] { 8 };

    internal static readonly byte[] Code09 = new byte[] { 9 };

    internal static readonly byte[] Code10 = new byte[] { 10 };

    internal static readonly byte[] Code11 = new byte[] { 11 };

    internal static readonly byte[] Code12 = new byte[] { 12 };

    internal static readonly byte[] Code13 = new byte[] { 13 };

    internal static readonly byte[] Code14 = new byte[] { 14 };

    internal static readonly byte[] Code15 = new byte[] { 15 };

    internal static readonly byte[] Code16 = new byte[] { 16 };

    internal static readonly byte[] Code17 = new byte[] { 17 };
}
