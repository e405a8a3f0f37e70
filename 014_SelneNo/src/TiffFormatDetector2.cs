/// <summary>
/// Looks for one of three header prefixes in up to 20 characters at the offset. It then reads the
/// tag array that starts 8 bytes past the first prefix, or 12 past the other two, and appends it to
/// the caller's list. An unknown prefix or any exception returns false, and tags are added only
/// after the array has been read.
/// </summary>
internal sealed class TiffFormatDetector2 : DetectorBase
{
    public bool DetectTiffHeader(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, long offset, System.Collections.Generic.List<SelneNo.FileFormats.Tiff.TiffDataType> tags)
    {
        try
        {
            string header = reader.dnks(offset, System.Math.Min(20, reader.Length - offset));
            int headerSize;
            if (header.StartsWith(StringTable.GetString(1522907826)))
            {
                headerSize = 8;
            }
            else if (header.StartsWith(StringTable.GetString(1522907809)))
            {
                headerSize = 12;
            }
            else if (header.StartsWith(StringTable.GetString(1522907796)))
            {
                headerSize = 12;
            }
            else
            {
                return false;
            }
            tags.AddRange(TiffExifReader.ReadIfdTagArray(reader, offset + headerSize));
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }
}
