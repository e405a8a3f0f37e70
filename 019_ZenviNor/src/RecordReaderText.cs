/*
 * Reads a header record, then a 256-byte block holding three UTF-16LE text fields: title in bytes
 * 0 to 127, category in 128 to 191 and subtitle in 192 to 255.
 */
using System;
using System.IO;
using System.Text;

internal sealed class RecordReaderText : EntryReaderBase
{
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        var headerReader = new HeaderRecordReader3();

        var record = new ResourceRecord((EntityRecord2)headerReader.ReadEntry(reader));

        // At stream end ReadBytes may return fewer than 256 bytes; ReadUnicodeString clamps
        // offsets to what was read.
        record.Data = reader.ReadBytes(256);
        record.Title = ReadUnicodeString(record.Data, 0, 128);
        record.Category = ReadUnicodeString(record.Data, 128, 64);
        record.Subtitle = ReadUnicodeString(record.Data, 192, 64);

        return record;
    }

    internal static string ReadUnicodeString(byte[] data, int offset, int length)
    {
        offset = Math.Min(offset, data.Length);
        int end = Math.Min(offset + length, data.Length);

        // Scans two-byte units for the first 00 00 pair. For example, bytes 41 00 42 00 00 00 give
        // end 4 and decode to "AB".
        for (int i = offset; i < Math.Min(data.Length - 1, offset + length); i += 2)
        {
            if (data[i] == 0 && data[i + 1] == 0)
            {
                end = i;
                break;
            }
        }

        return Encoding.Unicode.GetString(data, offset, end - offset);
    }
}
