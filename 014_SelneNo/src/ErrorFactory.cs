/// <summary>
/// Supplies character tests used while reading text input and builds every DecodeException2 the
/// decoder raises. Hex helpers classify digits and convert them to values. The XML name tests
/// accept any character at or above 128 and look up ASCII characters in two 128-bit tables. The
/// Create methods only format a message from a decoded template and wrap it, so callers choose the
/// template by picking the method.
/// </summary>
internal static class ErrorFactory
{
    private static readonly uint[] nameStartCharMap;
    private static readonly uint[] nameCharMap;

    public static bool IsHexDigit(char c)
    {
        return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
    }

    /// <summary>
    /// Expects a character that IsHexDigit accepts; any other character falls through to the
    /// lowercase formula, so 'g' gives 16.
    /// </summary>
    public static int HexDigitValue(char c)
    {
        if (c >= '0' && c <= '9')
        {
            return c - '0';
        }

        if (c >= 'A' && c <= 'F')
        {
            return c - 'A' + 10;
        }

        return c - 'a' + 10;
    }

    public static bool IsXmlNameStartChar(char c)
    {
        if (c >= 128)
        {
            return true;
        }

        // Each uint holds 32 flags, so c >> 5 picks the word and c & 31 the bit; 'A' (65) reads
        // word 2, bit 1.
        return (nameStartCharMap[c >> 5] & (1u << (c & 31))) != 0;
    }

    public static bool IsXmlNameChar(char c)
    {
        if (c >= 128)
        {
            return true;
        }

        return (nameCharMap[c >> 5] & (1u << (c & 31))) != 0;
    }

    public static DecodeException2 CreateError(System.Exception exception)
    {
        return new DecodeException2(exception.Message);
    }

    public static DecodeException2 CreateError(string message)
    {
        return new DecodeException2(message);
    }

    public static DecodeException2 CreateLocatedError(ITreeNode node)
    {
        // The template takes three values in order: the node's label, its position and its size.
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312639348), node.GetLabel(), node.GetPosition(), node.GetSize()));
    }

    public static DecodeException2 CreateNameError(string name)
    {
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312639274), name));
    }

    public static DecodeException2 CreateKeyError(string key)
    {
        // Uses the same message template as CreateNameError, so name and key errors read alike.
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312639274), key));
    }

    public static DecodeException2 CreateNodeError(ITreeNode node)
    {
        return CreateNodeError(node.GetName(), node.GetLabel());
    }

    public static DecodeException2 CreateNodeError(int name, string label)
    {
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312639178), label));
    }

    public static DecodeException2 CreateShortError(short value)
    {
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312639185), value));
    }

    public static DecodeException2 CreateStateError(string state)
    {
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312638538), state));
    }

    public static DecodeException2 CreateTypeError(string typeName)
    {
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312639108), typeName));
    }

    public static DecodeException2 CreateValueError(string value)
    {
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312639136), value));
    }

    public static DecodeException2 CreateRangeError(string value)
    {
        return new DecodeException2(string.Format(StringDecoder.DecodeString(312639069), value));
    }
}
