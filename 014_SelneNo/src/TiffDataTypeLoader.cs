/*
 * Checks whether the marker read at the given offset equals "Exif". If it does, it appends the
 * tags read from twelve bytes further on; on a mismatch or on any exception it returns false.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffDataTypeLoader : TiffReaderBase2
{
    public bool ReadIfd(TiffStreamReader reader, long offset, List<TiffDataType> values)
    {
        try
        {
            // The read length is capped at the bytes remaining: for a length of 20 and an offset
            // of 15, only 5 bytes are read.
            if (!reader.ReadString(offset, Math.Min(12, reader.Length - offset)).Equals("Exif"))
            {
                return false;
            }

            values.AddRange(TiffMetadataReader.ReadTagArray(reader, offset + 12));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
