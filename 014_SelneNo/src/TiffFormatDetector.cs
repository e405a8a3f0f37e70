/*
 * Checks that the data at an offset starts with a marker from the string table. If it does, it
 * appends the tags of the IFD found 8 bytes in, or 18 bytes in when bytes 12 and 13 are both 255.
 * Any exception makes the check return false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffFormatDetector : DetectorBase
{
    public TiffFormatDetector()
    {
    }

    public bool ReadTiffHeader(TiffStreamReader reader, long offset, List<TiffDataType> tags)
    {
        byte[] firstPartOfTaggedImageFileFormatData;

        try
        {
            // Reads up to 14 bytes; with fewer, indexing byte 12 throws, and the catch returns
            // false.
            firstPartOfTaggedImageFileFormatData = reader.ReadBytes(offset, Math.Min(14L, reader.Length - offset));

            if (!Encoding.ASCII.GetString(firstPartOfTaggedImageFileFormatData, 0, firstPartOfTaggedImageFileFormatData.Length).StartsWith(StringTable.GetString(1522907855)))
            {
                return false;
            }

            int tagOffset = 8;
            if (firstPartOfTaggedImageFileFormatData[12] == 255 && firstPartOfTaggedImageFileFormatData[13] == 255)
            {
                tagOffset = 18;
            }

            tags.AddRange(TiffExifReader.ReadIfdTagArray(reader, offset + tagOffset));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
