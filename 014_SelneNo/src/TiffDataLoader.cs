/*
 * Appends the IFD tag entries read at an offset to a list and turns any exception into a false
 * result. The read finishes before AddRange runs, so a failed read leaves the list as it was.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffDataLoader : DetectorBase
{
    public TiffDataLoader()
    {
    }

    public bool TryAppendTiffData(TiffStreamReader reader, long offset, List<TiffDataType> target)
    {
        try
        {
            target.AddRange(TiffExifReader.ReadIfdTagArray(reader, offset));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
