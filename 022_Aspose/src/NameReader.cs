/*
 * Reads a hex-digit name token from a line-buffered stream up to the closing '>' and returns it as
 * a NameToken.
 */
using System.Collections.Generic;
using System.Text;

internal static class NameReader
{
    public static NameToken ReadNameToken(StreamLineReader stream, TokenCharTables charsParser)
    {
        // read until character '>'
        stream.SetLinePosition(stream.GetLinePosition() + 1);
        // Only bytes that pass IsHexDigitByte are collected, and they are kept as the digit
        // characters themselves, not paired into byte values.
        List<byte> tagData = new List<byte>();

        do
        {
            if (charsParser.IsHexDigitByte(stream.GetCurrentLine()[stream.GetLinePosition()]))
            {
                tagData.Add(stream.GetCurrentLine()[stream.GetLinePosition()]);
                stream.SetLinePosition(stream.GetLinePosition() + 1);
            }
            // When the position reaches the line's last byte, the next line is loaded and its
            // leading whitespace skipped, so a name can span lines. ReadLine returning 0 ends the
            // input and throws.
            if (stream.GetLinePosition() >= stream.GetCurrentLine().Length - 1)
            {
                if (stream.ReadLine() == 0)
                {
                    throw new ImageDecodeException(StringTable.DecodeString(2109489208));
                }
                charsParser.SkipWhitespaceBuffered(stream);
            }
        }
        while (stream.GetCurrentLine()[stream.GetLinePosition()] != ">"[0]);
        stream.Advance();
        string text = Encoding.ASCII.GetString(tagData.ToArray(), 0, tagData.Count);
        return new NameToken(text);
    }
}
