/*
 * Turns a GarmenixGlyphs operand into display text and tests two of its drawing properties; each
 * public method throws ArgumentNullException on a null operand.
 */
using System;
using Aspose.Rendering;

internal static class GlyphTextNormalizer
{
    public static string NormalizeText(GarmenixGlyphs operand)
    {
        if (operand == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522698923));
        }

        // Strips two table-defined substrings from the text that qni returns, before any encoding
        // happens.
        string displayString = operand.qni().Replace(StringTable.GetString(1522931345), string.Empty);
        displayString = displayString.Replace(StringTable.GetString(1522931367), string.Empty);

        // Each character is replaced by an encoded form only when dpqv().akeh(), lowercased,
        // equals the table string.
        if (operand.dpqv().akeh().ToLower() == StringTable.GetString(1522698908))
        {
            return EncodeAsCharacterReferences(displayString);
        }

        return displayString;
    }

    public static bool HasOutline(GarmenixGlyphs operand)
    {
        if (operand == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522698883));
        }

        // True only for a fill text mode together with a non-null dpqx.
        return GraphicsEnumConverter.IsFillTextMode(operand.dpqt()) && operand.dpqx() != null;
    }

    public static bool HasValidAdvance(GarmenixGlyphs operand)
    {
        if (operand == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522697588));
        }

        // Needs a stroke text mode and a dpra whose btlh is positive; a zero or negative btlh
        // gives false.
        return GraphicsEnumConverter.IsStrokeTextMode(operand.dpqt()) && operand.dpra() != null && operand.dpra().btlh() > 0f;
    }

    /// <summary>
    /// Each character becomes the table prefix followed by its two bytes as hex from
    /// BitConverter.ToString, with a table string removed from that hex.
    /// </summary>
    private static string EncodeAsCharacterReferences(string text)
    {
        var result = new System.Text.StringBuilder();
        foreach (var c  in text)
        {
            var utf16Bytes = GetSymbolBytes(c);
            result.Append(StringTable.GetString(1522697593) + BitConverter.ToString(utf16Bytes).Replace(StringTable.GetString(1522985990), string.Empty));
        }

        return result.ToString();
    }

    private static byte[] GetSymbolBytes(char ch)
    {
        var bytes = System.Text.Encoding.BigEndianUnicode.GetBytes(ch.ToString());
        // A zero high byte becomes 0xF0, so 'A' (00 41) is emitted as F0 41.
        if (bytes[0] == 0)
        {
            bytes[0] = 0xF0;
        }

        return bytes;
    }
}
