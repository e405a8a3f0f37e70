/*
 * Looks for one of three decoded signatures at the given offset. On a match it reads the TIFF tag
 * array that follows, at offset 8 or 12, and appends it to entries; any exception, including a
 * read past the end, returns false.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffHeaderDetector : TiffReaderBase2
{
    public bool Detect(TiffStreamReader reader, long offset, List<TiffDataType> entries)
    {
        try
        {
            // Reads at most 20 characters, fewer when the stream ends sooner.
            string header = reader.ReadString(offset, Math.Min(20L, reader.Length - offset));
            int dataOffset;
            if (header.StartsWith(StringDecoder.DecodeString(312534586)))
            {
                dataOffset = 8;
            }
            else if (header.StartsWith(StringDecoder.DecodeString(312535503)))
            {
                dataOffset = 12;
            }
            else if (header.StartsWith(StringDecoder.DecodeString(312535488)))
            {
                dataOffset = 12;
            }
            else
            {
                return false;
            }

            entries.AddRange(TiffMetadataReader.ReadTagArray(reader, offset + dataOffset));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
