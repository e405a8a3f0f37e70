internal abstract class ShortCodeFormatter
{
    protected ShortCodeFormatter()
    {
    }

    /// <summary>
    /// Gets the label for the given code.
    /// </summary>
    public static string GetLabel(short codeText)
    {
        // Codes 0 and 1 have their own labels; every other value shares one fallback label.
        switch (codeText)
        {
            case 0:
                return StringTable2.Lookup(-2077826447);
            case 1:
                return StringTable2.Lookup(-2077826402);
            default:
                return StringTable2.Lookup(-2076496570);
        }
    }

    /// <summary>
    /// Gets the label for the given code followed by the code itself.
    /// </summary>
    public static string FormatLabel(short codeText)
    {
        // The label is followed by the numeric code between two literal pieces.
        return GetLabel(codeText) + StringTable2.Lookup(-2076844192) + codeText.ToString() + StringTable2.Lookup(-2076844136);
    }

    /// <summary>
    /// Checks whether the code is 0 or 1.
    /// </summary>
    public static bool IsBinaryValue(short matchCodeText)
    {
        // Only 0 and 1 are accepted; negatives and values above 1 are rejected.
        return matchCodeText >= 0 && matchCodeText <= 1;
    }
}
