/*
 * Converts between strings and ID3v2 text bytes in one of four encodings. DecodeStringWithLength
 * finds the zero terminator whose width GetTerminatorSize picks, hands the bytes before it to
 * DecodeText, and reports where the next field starts. DecodeText picks the .NET Encoding through
 * ResolveEncoding, which reads a byte-order mark for Utf16. EncodeText goes the other way and
 * appends no terminator.
 */
using System;
using System.Text;
using GalnoRas.Metadata.Formats.Audio;
internal static class Id3TextCodec
{
    public static string DecodeString(byte[] data, ID3V2EncodingType encoding, int start) => DecodeStringWithLength(data, encoding, start, out int _);
    /// <summary>
    /// nextTermPos is the index just past the terminator, or data.Length when none is found; e.g.
    /// ISO-8859-1 bytes 41 42 00 43 read from 0 give "AB" and 3.
    /// </summary>
    public static string DecodeStringWithLength(byte[] data, ID3V2EncodingType encoding, int start, out int nextTermPos)
    {
        var term = GetTerminatorSize(encoding);
        var nextPos = IndexOfTerminator(term, data, start);
        if (nextPos < 0)
        {
            nextPos = data.Length;
            nextTermPos = nextPos;
        }
        else
        {
            nextTermPos = nextPos + term.Length;
        }
        return DecodeText(data, encoding, start, nextPos - start);
    }
    public static string DecodeText(byte[] data, ID3V2EncodingType encoding, int start, int length)
    {
        if (start >= data.Length || length <= 0)
        {
            return string.Empty;
        }
        // Clamps a length that runs past the array, so text with no terminator decodes up to the
        // end of the data.
        length = Math.Min(length, data.Length - start);
        var term = new byte[0];
        if (length >= 2)
        {
            // The first two bytes are passed on as the byte-order mark candidate, and only the
            // Utf16 case reads them.
            term = new byte[] { data[start], data[start + 1] };
        }
        var textEncoding = ResolveEncoding(encoding, term);
        var posOffset = start;
        // Utf16 text starts with a two-byte mark, which is skipped rather than decoded as text.
        if (encoding == ID3V2EncodingType.Utf16)
        {
            length -= 2;
            posOffset += 2;
        }
        return textEncoding.GetString(data, posOffset, length);
    }
    public static byte[] EncodeText(string input, ID3V2EncodingType encoding)
    {
        input = input ?? string.Empty;
        if (encoding == ID3V2EncodingType.Utf16)
        {
            // Prefixing U+FEFF and encoding big-endian writes the mark FE FF, which
            // ResolveEncoding reads back as UTF-16BE.
            return Encoding.BigEndianUnicode.GetBytes("\uFEFF" + input);
        }
        return ResolveEncoding(encoding, null).GetBytes(input);
    }
    /// <summary>
    /// The zeroed array doubles as the terminator pattern: one byte for ISO-8859-1 and UTF-8, two
    /// for the UTF-16 forms.
    /// </summary>
    public static byte[] GetTerminatorSize(ID3V2EncodingType encoding)
    {
        return encoding == ID3V2EncodingType.Iso88591 || encoding == ID3V2EncodingType.Utf8
            ? new byte[1]
            : new byte[2];
    }
    private static Encoding ResolveEncoding(ID3V2EncodingType encodingFlag, byte[] data)
    {
        switch (encodingFlag)
        {
            case ID3V2EncodingType.Iso88591:
                return Encoding.GetEncoding("ISO-8859-1");
            case ID3V2EncodingType.Utf16:
                // FF FE marks little-endian text and FE FF big-endian text, and the rest of the
                // bytes are read in that order.
                if (data[0] == 0xFF && data[0 + 1] == 0xFE)
                {
                    return Encoding.Unicode; //UTF-16LE
                }
                else if (data[0] == 0xFE && data[0 + 1] == 0xFF)
                {
                    return Encoding.BigEndianUnicode; //UTF-16BE
                }
                else
                {
                    throw new InvalidOperationException("BOM is missing");
                }
            case ID3V2EncodingType.Utf16Be:
                return Encoding.BigEndianUnicode;
            case ID3V2EncodingType.Utf8:
                return Encoding.UTF8;
            default:
                throw new InvalidOperationException("Unknown encoding: " + encodingFlag.ToString());
        }
    }
    private static int IndexOfTerminator(byte[] term, byte[] data, int start)
    {
        // Steps by the terminator width so a two-byte terminator is matched only on unit
        // boundaries: in FF FE 41 00 00 00 from 0, the check at 2 sees 41 00 and the check at 4
        // finds 00 00, so the false pair at 3 is never tested.
        for (int i = start; i + term.Length <= data.Length; i += term.Length)
        {
            int j;
            for (j = 0; j < term.Length && term[j] == data[i + j]; j++) ;
            if (j == term.Length)
            {
                return i;
            }
        }
        return -1;
    }
}
