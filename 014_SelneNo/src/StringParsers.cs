using System;
using System.Globalization;

internal static class StringParsers
{
    /// <summary>
    /// Parses a binary value.
    /// </summary>
    /// <param name="contentBytes">The source text.</param>
    /// <exception cref="ArgumentNullException">Thrown when contentBytes is null or empty.</exception>
    /// <returns></returns>
    public static ByteSegment2 ParseBinaryValue(string contentBytes)
    {
        // Empty text throws ArgumentNullException too, not ArgumentException.
        if (string.IsNullOrEmpty(contentBytes))
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312984434));
        }

        // Tries a data URI first, then the fallback decoder. Only when both give null are the
        // text's own characters used, unquoted.
        byte[] bytes = DataUriDecoder.DecodeDataUri(contentBytes) ?? FallbackDecoder.aqqw(contentBytes);
        return bytes != null ? new ByteSegment2(bytes) : new ByteSegment2(StringBytes.ToByteArrayUnquoted(contentBytes));
    }

    /// <summary>
    /// Creates a named command.
    /// </summary>
    /// <param name="contentBytes">The source text.</param>
    /// <exception cref="ArgumentException">Thrown when contentBytes is null or empty.</exception>
    /// <returns></returns>
    public static NamedCommand ParseWhitespace(string contentBytes)
    {
        if (string.IsNullOrEmpty(contentBytes))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312694503));
        }

        // sharpCount is the number of characters removed, not the number of matches. Nothing
        // removed sets the second flag; exactly two removed sets the third.
        int sharpCount = contentBytes.Length;
        contentBytes = contentBytes.Replace(StringDecoder.DecodeString(312507021), string.Empty);
        sharpCount -= contentBytes.Length;
        return new NamedCommand(
            contentBytes, 
            sharpCount == 0, 
            sharpCount == 2);
    }

    /// <summary>
    /// Parses a double value.
    /// </summary>
    /// <param name="contentBytes">The source text.</param>
    /// <exception cref="ArgumentException">Thrown when contentBytes is null or empty.</exception>
    /// <returns></returns>
    public static double ParseDouble(string contentBytes)
    {
        if (string.IsNullOrEmpty(contentBytes))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312694503));
        }

        // Invariant culture, so 1.5 parses the same on every machine. Malformed text throws
        // FormatException.
        return double.Parse(contentBytes, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parses an indexed name.
    /// </summary>
    /// <param name="contentBytes">The source text.</param>
    /// <exception cref="ArgumentException">Thrown when contentBytes is null or empty.</exception>
    /// <returns></returns>
    public static DefaultFontSpec ParseIndexedName(string contentBytes)
    {
        if (string.IsNullOrEmpty(contentBytes))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312694503));
        }

        string num;
        // The separator must be present, or IndexOf gives -1 and Substring throws. The name starts
        // one character past where the separator begins.
        int criterion = contentBytes.IndexOf(StringDecoder.DecodeString(312677356));
        int page = int.Parse(contentBytes.Substring(0, criterion), CultureInfo.InvariantCulture);
        string num1 = contentBytes.Substring(criterion + 1);
        num = num1;
        return new DefaultFontSpec(page, num);
    }
}
