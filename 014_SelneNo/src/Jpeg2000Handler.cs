using System;
using SelneNo;

/// <summary>
/// Provides the JPEG 2000 compression options of the source.
/// </summary>
internal sealed class Jpeg2000Handler : RasterImageWriterBase
{
    /// <summary>
    /// Gets the image options.
    /// </summary>
    /// <returns>The JPEG 2000 options.</returns>
    protected override ImageOptionsBase CreateOptions()
    {
        // check the source color type
        if (GetDicomOptions().ColorType != SelneNo.FileFormats.Dicom.ColorType.Rgb24Bit)
        {
            // Only 24-bit RGB sources are accepted. Any other color type throws before the options
            // are read.
            throw new NotSupportedException(StringDecoder.DecodeString(312670091));
        }

        var options = GetDicomOptions().Compression.Jpeg2000;
        return options;
    }
}
