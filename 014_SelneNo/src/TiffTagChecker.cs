/*
 * Checks whether a sub-IFD marker sits at the given offset. It reads up to 8 characters there via
 * dnks, capped by the bytes left in the stream. When they equal either of two string-table
 * markers, it reads an IFD tag array 12 bytes further on and appends its tags to the caller's
 * list.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffTagChecker : DetectorBase
{
    public bool TryReadTags(TiffStreamReader tiffStreamReader, long offset, List<TiffDataType> list)
    {
        try
        {
            string subIfdTest = tiffStreamReader.dnks(offset, Math.Min(8L, tiffStreamReader.Length - offset));
            if (StringTable.GetString(1522907881).Equals(subIfdTest) || StringTable.GetString(1522907870).Equals(subIfdTest))
            {
                var subIfdTestValuesArray = TiffExifReader.ReadIfdTagArray(tiffStreamReader, offset + 12L);
                list.AddRange(subIfdTestValuesArray);
                return true;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
