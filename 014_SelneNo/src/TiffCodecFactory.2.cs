/*
 * Builds the region decoder for a TIFF raster compressed with CCITT RLE, Fax3 or Fax4, choosing
 * the class from ifd.dqie and, for Fax3, the Group 3 option bits. Any other compression throws
 * TiffImageException. Every decoder gets the same rows per strip, strip reader, decode arguments,
 * ifd.czwh() value and tile bounds, and has its Group 3 options set before it is returned.
 */
using SelneNo.FileFormats.Tiff.Enums;

internal static class TiffCodecFactory
{
    /// <summary>
    /// Gets the image decoder.
    /// </summary>
    /// <param name="ifd">The raster loader.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="tileBounds">The tile decode bounds within image.</param>
    /// <param name="decodeArgs">The decode arguments.</param>
    /// <returns>The decoder.</returns>
    /// <exception cref="SelneNo.CoreExceptions.ImageFormats.TiffImageException">The compression is not supported.</exception>
    public static RegionLoaderBase CreateCodec(TiffRasterLoader ifd, TiffStripReader stream, SelneNo.Rectangle tileBounds, IBitState decodeArgs)
    {
        // Rows per strip come from dqig when dqif is true, otherwise from dqib.
        int rowsPerStrip = (ifd.dqif) ? ifd.dqig : ifd.dqib;
        Group3Options group3OptionsOrder = ifd.dqid.FaxT4Options;
        RegionLoaderBase decoder;
        switch (ifd.dqie)
        {
            case TiffCompressions.CcittRle:
                decoder = new QueueProcessor(rowsPerStrip, stream, decodeArgs, ifd.czwh(), tileBounds);
                break;
            case TiffCompressions.CcittFax3:
                // Fax3 data flagged as uncompressed is refused before the 2D bit is looked at;
                // with the 2D bit set the two-dimensional codec is used, otherwise
                // ImageRegionLoader.
                if ((group3OptionsOrder & Group3Options.Uncompressed) == Group3Options.Uncompressed)
                {
                    throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(StringTable.GetString(1523047451));
                }

                if ((group3OptionsOrder & Group3Options.Encoding2D) == Group3Options.Encoding2D)
                {
                    decoder = new CcittFax3TwoDimCodec(rowsPerStrip, stream, decodeArgs, ifd.czwh(), tileBounds);
                }
                else
                {
                    decoder = new ImageRegionLoader(rowsPerStrip, stream, decodeArgs, ifd.czwh(), tileBounds);
                }
                // Recovery is enabled only when dond() on the options has no value.
                bool hasOptionalValue = ifd.dqid.dond().HasValue;
                decoder.SetIsRecoveryEnabled(!hasOptionalValue);
                break;
            case TiffCompressions.CcittFax4:
                decoder = new StrokeRecordReader(rowsPerStrip, stream, decodeArgs, ifd.czwh(), tileBounds);
                break;
            default:
                throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(StringTable.GetString(1523047635) + ifd.dqie.ToString() + StringTable.GetString(1523047624));
        }

        decoder.SetGroup3Options(group3OptionsOrder);

        return decoder;
    }
}
