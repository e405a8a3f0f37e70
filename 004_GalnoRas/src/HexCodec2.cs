/*
 * Encodes bytes as pairs of hex characters through valueToCharLookupTable and decodes hex text
 * back to bytes through HexValues. Both decoders skip spaces, tabs, CR and LF anywhere in the
 * input.
 */
using System.IO;

/// <summary>
///     Encodes bytes to hexadecimal text and decodes hexadecimal text back to bytes.
/// </summary>
internal sealed class HexCodec2 : IByteReader
{
    #region Static Fields

    private static readonly byte[] valueToCharLookupTable;

    internal static readonly byte[] HexValues;

    #endregion

    #region IByteReader Members

    /// <summary>
    /// Each input byte becomes two output characters, high nibble first, so the result is always
    /// length * 2. For example, 0x3C writes valueToCharLookupTable[3] and then
    /// valueToCharLookupTable[12].
    /// </summary>
    public int ReadBytes(byte[] inArray, int offset, int length, Stream outputStream)
    {
        for (var i = offset; i < offset + length; i++)
        {
            int value = inArray[i];
            outputStream.WriteByte(valueToCharLookupTable[value >> 4]);
            outputStream.WriteByte(valueToCharLookupTable[value & 0x0F]);
        }

        return length * 2;
    }

    private bool IsIgnorableWhitespace(char c)
    {
        return c == '\n' || c == '\r' || c == '\t' || c == ' ';
    }

    /// <summary>
    /// Trailing whitespace is trimmed first, so the loop stops at the last digit. Each output byte
    /// joins two digits, and whitespace may sit before or between them. For example, "4 1\n" is
    /// trimmed to "4 1" and gives HexValues['4'] &lt;&lt; 4 | HexValues['1']. The result is the
    /// number of bytes written.
    /// </summary>
    public int ReadBlock(byte[] inArray, int offset, int length, Stream outputStream)
    {
        var bytesWritten = 0;
        int l = offset + length;

        // Walks l back past trailing whitespace, so l ends just after the last non-whitespace
        // byte, or at offset if every byte is whitespace.
        for (; l > offset; l--)
        {
            if (!IsIgnorableWhitespace((char)inArray[l - 1]))
            {
                break;
            }
        }

        for (int j = offset; j < l;)
        {
            while (j < l && IsIgnorableWhitespace((char)inArray[j]))
            {
                ++j;
            }

            var high = HexValues[inArray[j++]];

            while (j < l && IsIgnorableWhitespace((char)inArray[j]))
            {
                j++;
            }

            var low = HexValues[inArray[j++]];

            outputStream.WriteByte((byte)((high << 4) | low));
            bytesWritten++;
        }

        return bytesWritten;
    }

    /// <summary>
    /// Same decoding as ReadBlock, but over a string starting at index 0 instead of a byte range.
    /// </summary>
    public int ReadText(string inArray, Stream outputStream)
    {
        var bytesWritten = 0;
        int l = inArray.Length;

        for (; l > 0; l--)
        {
            if (!IsIgnorableWhitespace(inArray[l - 1]))
            {
                break;
            }
        }

        for (int j = 0; j < l;)
        {
            while (j < l && IsIgnorableWhitespace(inArray[j]))
            {
                ++j;
            }

            var high = HexValues[inArray[j++]];

            while (j < l && IsIgnorableWhitespace(inArray[j]))
            {
                j++;
            }

            var low = HexValues[inArray[j++]];

            outputStream.WriteByte((byte)((high << 4) | low));
            bytesWritten++;
        }

        return bytesWritten;
    }

    #endregion
}
