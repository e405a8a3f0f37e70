/*
 * Checks for one of two ASCII headers at an offset and, when either matches, collects the
 * directory entries read just past that header.
 */
using System;
using System.Collections.Generic;

internal sealed class EntryScanner : IRecordReader
{
    public EntryScanner()
    {
    }

    public bool ReadRecord(ArrayReader reader, long offset, System.Collections.Generic.List<IfdEntry> entries)
    {
        try
        {
            // Reads at most 8 characters, or fewer when the offset is near the end of the data.
            string header = reader.ReadAscii(offset, System.Math.Min(8L, reader.Length() - offset));
            if (!ResourceStrings.GetString(-1405866715).Equals(header) && !ResourceStrings.GetString(-1405866700).Equals(header))
            {
                return false;
            }
            // The directory starts 12 bytes past the offset, and its entries are appended to the
            // list without clearing it.
            entries.AddRange((System.Collections.Generic.IEnumerable<IfdEntry>)TiffReader.ReadDirectory(reader, offset + 12L));
            return true;
        }
        catch (System.Exception)
        {
            // Any exception while reading means the record is reported as not recognised.
            return false;
        }
    }
}
