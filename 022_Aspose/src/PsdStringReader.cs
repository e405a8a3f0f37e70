/*
 * Static helpers that read byte runs from a StreamContainer and turn them into strings, stopping
 * at a marker byte or a delimiter string.
 */
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Reads delimited strings from a stream.
/// </summary>
internal class PsdStringReader
{
    public PsdStringReader()
    {
    }

    public static string ReadHeaderLine(StreamContainer stream)
    {
        List<byte> bytes = new List<byte>();
        int count = 0;
        while (stream.CanRead)
        {
            int read = stream.ReadByte();
            if (read < 0)
            {
                break;
            }

            byte value = (byte)read;
            // Byte 37 ends the line only once at least two bytes are kept, so a 37 in the first
            // two positions is part of the result; the ending 37 is consumed but not returned.
            if (value == 37 && count > 1)
            {
                break;
            }

            bytes.Add(value);
            count++;
        }

        return EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587461)).GetString(bytes.ToArray(), 0, bytes.Count);
    }

    public static string ReadDelimited(StreamContainer stream, string delimiter, bool skip)
    {
        return StreamHelper2.ReadUntilDefaultEncoding(stream, delimiter, skip);
    }

    public static string ReadBetween(StreamContainer stream, string start, string end)
    {
        long position = stream.Position;
        ReadDelimited(stream, start, true);
        // If the start delimiter is not found before the end of the stream, the position is
        // restored and null is returned. Otherwise the text up to end is returned and end itself
        // is skipped.
        if (stream.Length == stream.Position)
        {
            stream.Position = position;
            return null;
        }

        string result = ReadDelimited(stream, end, false);
        ReadDelimited(stream, end, true);
        return result;
    }
}
