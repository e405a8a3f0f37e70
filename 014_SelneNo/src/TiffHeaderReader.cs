/// <summary>
/// Checks for a fixed marker at the given offset and, when it is present, appends the tag entries
/// read from 12 bytes further on; any exception yields false.
/// </summary>
internal sealed class TiffHeaderReader : DetectorBase
{
    public TiffHeaderReader()
    {
        /* Empty stub */
    }

    public bool TryReadHeaderEntries(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, long offset, System.Collections.Generic.List<SelneNo.FileFormats.Tiff.TiffDataType> entries)
    {
        try
        {
            // Math.Min caps the read at the bytes left after offset.
            if (!reader.dnks(offset, System.Math.Min(12L, reader.Length - offset)).Equals(StringTable.GetString(1522907783)))
            {
                return false;
            }

            entries.AddRange(TiffExifReader.ReadIfdTagArray(reader, offset + 12L));

            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }
}
