/// <summary>
/// Holds the entry names used for signatures: a shared prefix, a quantity key, a three-digit
/// numbered name pattern and an info key, plus a length of 34. The name checks and formatters read
/// these values through the getters.
/// </summary>
internal static class SignKeys
{
    private static string prefix;

    private static string quantityKey;

    private static string formatPattern;

    private static string infoKey;

    private static int signLength;

    static SignKeys()
    {
        // The prefix must be assigned first, because the quantity key and the format pattern are
        // built from GetPrefix().
        prefix = "GD.SIGN.";
        quantityKey = GetPrefix() + "QTY";
        formatPattern = GetPrefix() + "{0:000}";
        infoKey = "GD.SIGN.INFO";
        signLength = 34;
    }

    internal static string GetPrefix()
    {
        return prefix;
    }

    private static void SetPrefix(string value)
    {
        prefix = value;
    }

    internal static string GetQuantityKey()
    {
        return quantityKey;
    }

    private static void SetQuantityKey(string value)
    {
        quantityKey = value;
    }

    internal static string GetFormatPattern()
    {
        return formatPattern;
    }

    private static void SetFormatPattern(string value)
    {
        formatPattern = value;
    }

    internal static string GetInfoKey()
    {
        return infoKey;
    }

    private static void SetInfoKey(string value)
    {
        infoKey = value;
    }

    internal static int GetSignLength()
    {
        return signLength;
    }

    private static void SetSignLength(int value)
    {
        signLength = value;
    }

    internal static bool IsSignatureEntry(string name)
    {
        // GD.SIGN.007 and GD.SIGN.QTY match, while GD.SIGN.INFO and null do not.
        if (!string.IsNullOrEmpty(name) && name.StartsWith(GetPrefix()))
        {
            return name != GetInfoKey();
        }

        return false;
    }

    internal static bool IsInfoEntry(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            return name == GetInfoKey();
        }

        return false;
    }

    internal static string GetQuantityText()
    {
        return string.Format(GetQuantityKey());
    }

    /// <summary>
    /// The 000 format pads to at least three digits: 7 gives GD.SIGN.007 and 1234 gives
    /// GD.SIGN.1234.
    /// </summary>
    internal static string FormatSignName(int index)
    {
        return string.Format(GetFormatPattern(), index);
    }
}
