/*
 * Adds a check for JPEG and old-style JPEG compression on top of the base TIFF save validation.
 */
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffOptionsValidator : TiffSaveValidator, IFlagSetter
{
    public TiffOptionsValidator(TiffOptions serializeOptions)
        : base(serializeOptions)
    {
    }

    public override bool SetFlag(bool flag)
    {
        if (Compression == TiffCompressions.Jpeg || Compression == TiffCompressions.Ojpeg)
        {
            // JPEG compression requires exactly three equal bit depths between 2 and 8.
            if (BitsPerSample.Length != 3 || BitsPerSample[0] != BitsPerSample[1] || BitsPerSample[0] != BitsPerSample[2] || BitsPerSample[0] < 2 || BitsPerSample[0] > 8)
            {
                // A true flag turns a failed check into a false result. Otherwise it throws a
                // photometric mismatch error.
                if (flag)
                    return false;
                throw new TiffImageException(string.Format("Image depth({0}) must matches {1} for photometric {2}", FormatValues(BitsPerSample), Photometric, Compression), TiffOptionsError.PhotometricSppMismatch);
            }
        }
        return base.SetFlag(flag);
    }
}
