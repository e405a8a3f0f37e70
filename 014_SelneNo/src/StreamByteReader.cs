/*
 * Collects bytes from a lexer by decoding groups while the header check succeeds; each group
 * yields a 32-bit value and a byte count.
 */
using System;
using System.Collections.Generic;

static class StreamByteReader
{
    public static byte[] ReadAllBytes(PdfLexer lexer)
    {
        if (lexer == null)
            throw new ArgumentNullException(StringTable.GetString(1522702364));

        var bytes = new List<byte>();
        while (HeaderSignatureChecker.IsSignedHeader(lexer))
        {
            WriteBytes(lexer, bytes);
        }
        return bytes.ToArray();
    }


    private static void WriteBytes(PdfLexer lexer, List<byte> bytes)
    {
        int index;
        var tag = Ascii85Decoder.Decode(lexer, out index);
        WriteBytes(tag, index, bytes);
    }

    private static void WriteBytes(uint tag, int index, List<byte> bytes)
    {
        for (int i = 0; i < index; i++)
        {
            // Bytes are taken from the high end: a count of 3 shifts by 24, 16 and 8, keeping the
            // top three bytes.
            bytes.Add((byte)(tag >> 24 - i * 8));
        }
    }
}
