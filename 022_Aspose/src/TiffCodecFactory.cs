/*
 * Picks the row decoder for a CCITT compression of a TIFF strip or tile, passing every decoder the
 * same row width, reader, range setter, load options and bounds. The row width is the tile width
 * for tiled images and the image width otherwise.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;

/// <summary>
/// Creates row decoders for CCITT compressed TIFF data.
/// </summary>
internal static class TiffCodecFactory
{
    public static RowDecoderBase CreateCodec(TiffPixelLoader loader, TiffStripReader reader, Rectangle bounds, IRangeSetter rangeSetter)
    {
        int rowWidth = loader.IsTiled() ? loader.GetTileWidth() : loader.GetWidth();
        TiffCompressions compression = loader.GetCompression();
        switch (compression)
        {
            case TiffCompressions.CcittRle:
                return new PendingBatchProcessor(rowWidth, reader, rangeSetter, loader.GetLoadOptions(), bounds);
            case TiffCompressions.CcittFax3:
                {
                    Group3Options options = loader.GetOptions().FaxT4Options;
                    // The Uncompressed option is checked before Encoding2D, so options carrying
                    // both flags still throw.
                    if ((options & Group3Options.Uncompressed) == Group3Options.Uncompressed)
                    {
                        throw new TiffImageException(StringTable.DecodeString(2109495524));
                    }

                    if ((options & Group3Options.Encoding2D) == Group3Options.Encoding2D)
                    {
                        return new ImageDataReader3(rowWidth, reader, rangeSetter, loader.GetLoadOptions(), bounds);
                    }

                    // Fax3 without the Encoding2D flag gets Fax3RowDecoder.
                    return new Fax3RowDecoder(rowWidth, reader, rangeSetter, loader.GetLoadOptions(), bounds);
                }
            case TiffCompressions.CcittFax4:
                return new RectangleLoader(rowWidth, reader, rangeSetter, loader.GetLoadOptions(), bounds);
            default:
                // Any other compression throws, with its value placed between two message parts.
                throw new TiffImageException(string.Concat(StringTable.DecodeString(2109495356), loader.GetCompression(), StringTable.DecodeString(2109495383)));
        }
    }
}
