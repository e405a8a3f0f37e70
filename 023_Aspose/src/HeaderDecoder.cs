/*
 * Parses a header, reads a 256-byte block and decodes three UTF-16 strings from it at byte offsets
 * 0, 128 and 192.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

#nullable disable

internal sealed class HeaderDecoder : RecordReaderBase
{
    #region constructors
    public HeaderDecoder()
    {
    }
    #endregion

    #region methods
    internal override Record4 ReadHeader(BinaryReader srcReader)
    {
        HeaderData2 header = new HeaderData2((FontFactory)new HeaderParser().Parse(srcReader));
        header.d(srcReader.ReadBytes(256));
        // Each string ends at its first zero byte pair, so trailing padding is dropped.
        header.d(ReadUnicodeString(header.kbr(), 0, 128));
        header.v(ReadUnicodeString(header.kbr(), 128, 64));
        header.c(ReadUnicodeString(header.kbr(), 192, 64));
        return header;
    }

    internal static string ReadUnicodeString(byte[] data, int index, int count)
    {
        index = Math.Min(index, data.Length);
        // Clamping keeps GetString in range on a short block: with 100 bytes, offset 128 yields an
        // empty string.
        int end = Math.Min(index + count, data.Length);
        for (int i = index; i < Math.Min(data.Length - 1, index + count); i += 2)
        {
            if (0 == data[i] && 0 == data[i + 1])
            {
                end = i;
                break;
            }
        }
        return Encoding.Unicode.GetString(data, index, end - index);
    }
    #endregion
}
