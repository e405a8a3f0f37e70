/*
 * Adds a JPEG-specific check in front of the base TIFF option validation. With Jpeg or Ojpeg
 * compression, bits per sample must be a single value from 2 to 8. Other compressions go straight
 * to the base check.
 */
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

/// <summary>
/// Validates TIFF options that use JPEG compression.
/// </summary>
internal sealed class TiffJpegValidatedOptions : TiffSaveValidator, IFlagSetter
{
    public TiffJpegValidatedOptions(TiffOptions options) : base(options)
    {
    }

    public override bool SetFlag(bool silent)
    {
        if (this.Compression == TiffCompressions.Jpeg || this.Compression == TiffCompressions.Ojpeg)
        {
            // [8] passes, while [8,8,8] or [12] fail. In silent mode the result is false instead
            // of an exception, and the base check is skipped.
            if (this.BitsPerSample.Length != 1 || this.BitsPerSample[0] < 2 || this.BitsPerSample[0] > 8)
            {
                if (silent)
                {
                    return false;
                }

                throw new TiffImageException(
                    string.Format(StringTable.GetString(1522783539), TiffSaveValidator.FormatValues(this.BitsPerSample), this.Photometric, this.Compression, 2, 8),
                    TiffOptionsError.PhotometricBitsPerSampleMismatch);
            }
        }
        return base.SetFlag(silent);
    }
}
