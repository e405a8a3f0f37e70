/*
 * Decodes hexadecimal text into bytes. After checking for a required prefix, it feeds the whole
 * string through a PdfLexer and reads two hex digits at a time until the input runs out.
 * Characters that are not hex digits are skipped rather than rejected.
 */
using System;
using System.Collections.Generic;

internal static class HexDecoder
{
    public static byte[] Decode(string mask)
    {
        if (string.IsNullOrEmpty(mask))
        {
            throw new ArgumentNullException(StringTable.GetString(1522702535));
        }

        // A string without the prefix returns null instead of throwing, unlike null or empty
        // input.
        if (!mask.StartsWith(StringTable.GetString(1522931383)))
        {
            return null;
        }

        return ReadAll(new PdfLexer(mask));
    }

    private static byte[] ReadAll(ByteStreamBase reader)
    {
        List<byte> data = new List<byte>();
        int readByte;

        while ((readByte = ReadHexByte(reader)) != -1)
        {
            data.Add((byte)readByte);
        }

        return data.ToArray();
    }

    public static int ReadHexByte(ByteStreamBase reader)
    {
        string dataByte = ReadHexPair(reader);

        return dataByte != null ? Convert.ToByte(dataByte, 16) : -1;
    }

    private static string ReadHexPair(ByteStreamBase reader)
    {
        var result = new System.Text.StringBuilder(2);

        int c;

        while (result.Length < 2 && (c = reader.ReadByte()) != -1)
        {
            if (char.IsDigit((char)c) || (((c >= 97) && (c <= 102)) || ((c >= 65) && (c <= 70))))
            {
                result.Append((char)c);
            }
        }

        // A lone trailing digit is padded with 0, so a final A decodes as A0, which is 160.
        if (result.Length == 1)
        {
            result.Append('0');
        }

        return result.Length != 0 ? result.ToString() : null;
    }
}
