/*
 * Adds a JPEG-specific sample check in front of the base TIFF save validation. The check applies
 * only for Jpeg or Ojpeg compression; every other case goes straight to the base SetFlag.
 */
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class JpegTiffOptions : TiffSaveValidator, IFlagSetter
{
    public JpegTiffOptions(TiffOptions options) : base(options)
    {
    }

    public override bool SetFlag(bool suppressErrors)
    {
        if (Compression == TiffCompressions.Jpeg || Compression == TiffCompressions.Ojpeg)
        {
            // Accepts exactly three equal bit depths from 2 to 8, such as 8,8,8. Cases like 8,8 or
            // 8,8,16 or 1,1,1 fail. On failure, suppressErrors returns false; otherwise a
            // TiffImageException with PhotometricSppMismatch is thrown.
            if (BitsPerSample.Length != 3 || BitsPerSample[0] != BitsPerSample[1] || BitsPerSample[0] != BitsPerSample[2] || BitsPerSample[0] < 2 || BitsPerSample[0] > 8)
            {
                if (suppressErrors)
                {
                    return false;
                }

                throw new TiffImageException(
                    string.Format(StringTable.GetString(1522783664), TiffSaveValidator.FormatValues(BitsPerSample), Photometric, Compression),
                    TiffOptionsError.PhotometricSppMismatch);
            }
        }

        return base.SetFlag(suppressErrors);
    }
}
