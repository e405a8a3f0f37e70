/// <summary>
/// Compares up to nine ASCII characters at the offset, fewer near the end of the data, with a
/// resource string. On a match it reads a TIFF directory fourteen bytes further on into the entry
/// list; a mismatch or any exception gives false.
/// </summary>
internal sealed class RecordChunkReader : IRecordReader
{
    public RecordChunkReader()
    {
    }

    public bool ReadRecord(ArrayReader reader, long offset, System.Collections.Generic.List<IfdEntry> entries)
    {
        try
        {
            if (reader.ReadAscii(offset, System.Math.Min(9L, reader.Length() - offset)) == ResourceStrings.GetString(-1405866731))
            {
                entries.AddRange(TiffReader.ReadDirectory(reader, offset + 14));
                return true;
            }
        }
        catch
        {
        }

        return false;
    }
}
