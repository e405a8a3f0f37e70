// ReSharper disable once CheckNamespace
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffDetector : DetectorBase
{
    #region Methods

    /// <summary>
    /// Returns true and appends the IFD tags read at offset + 14 when the text at offset matches
    /// the expected marker. A mismatch or any exception gives false.
    /// </summary>
    public bool TryReadTiffHeader(TiffStreamReader tiffStreamReader, long offset, List<TiffDataType> supportedByCompressionDescriptiveTypes)
    {
        try
        {
            // Reads at most 9 characters, and fewer near the end of the stream.
            if (tiffStreamReader.dnks(offset, System.Math.Min(9, tiffStreamReader.Length - offset)).Equals(StringTable.GetString(1522907897)))
            {
                supportedByCompressionDescriptiveTypes.AddRange(TiffExifReader.ReadIfdTagArray(tiffStreamReader, offset + 14));
                return true;
            }
        }
        catch
        {
        }

        return false;
    }

    #endregion
}
