/*
 * Compares up to 8 characters at the offset with two resource strings. A prefix match skips 6, an
 * exact match with the other string skips 10, and anything else returns false. IFD entries are
 * then read from past the skip. Any exception returns false, and in that case nothing is added,
 * because AddRange runs only after the read succeeds.
 */
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.FileManagement;
using System;
using System.Collections.Generic;
internal sealed class TiffRationalReader : IDirectoryReader
{
    public bool ReadEntries(TiffStreamReader reader, long offset, List<TiffDataType> entries)
    {
        int skip;
        try
        {
            // Math.Min keeps the read inside the stream: a length of 100 and an offset of 95 read
            // only 5.
            string header = reader.ReadString(offset, Math.Min(8L, reader.Length - offset));
            if (header.StartsWith(ResourceStrings2.GetString(-923693892)))
            {
                skip = 6;
            }
            else if (ResourceStrings2.GetString(-923693951).Equals(header))
            {
                skip = 10;
            }
            else
            {
                return false;
            }
            entries.AddRange(TiffDataReader.ReadIfdEntries(reader, offset + skip));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
