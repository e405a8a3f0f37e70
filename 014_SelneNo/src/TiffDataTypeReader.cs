/*
 * Reads a TIFF tag array at a given offset into the caller's list and reports failure as false.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffDataTypeReader : TiffReaderBase2
{
    public bool TryReadTags(TiffStreamReader tiffStreamReader, long offset, List<TiffDataType> tags)
    {
        bool result;

        try
        {
            tags.AddRange(TiffMetadataReader.ReadTagArray(tiffStreamReader, offset));
            result = true;
        }
        catch (Exception)
        {
            result = false;
        }

        return result;
    }
}
