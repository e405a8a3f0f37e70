/*
 * Chooses a TIFF raster writer from options.Compression and configures the LZW and Deflate writers
 * from the sample layout. Every writer gets the same tracker and comparer before it is returned.
 * The three CCITT modes share one encoder class, and so do OJPEG and JPEG.
 */
using System;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal static class TiffCompressorFactory
{
    public static TiffBufferedRaster CreateCompressor(TiffOptions options, int width, int height, MemoryTracker tracker, NeverEqualComparer comparer)
    {
        var compression = options.Compression;
        TiffBufferedRaster writer;
        switch (compression)
        {
            case TiffCompressions.None:
                writer = new TiffRowWriter2(options, width, height);
                break;
            case TiffCompressions.CcittRle:
            case TiffCompressions.CcittFax3:
            case TiffCompressions.CcittFax4:
                writer = new TiffCcittEncoder(options, width, height);
                break;
            case TiffCompressions.Lzw:
                // The LZW and Deflate writers both read BitsPerSample[0], so an empty array
                // throws. Their row value is width times samples, so 640 pixels of 3 samples gives
                // 1920. The LZW writer's own BitsPerSample is fixed at 8 whatever the options say.
                writer = new TiffPredictorWriter(options, width, height)
                {
                    Predictor = options.Predictor,
                    ColumnCount = options.SamplesPerPixel,
                    Stride = options.BitsPerSample[0],
                    RowCount = width * options.SamplesPerPixel,
                    BitsPerSample = 8
                };
                break;
            case TiffCompressions.AdobeDeflate:
            case TiffCompressions.Deflate:
                var deflateWriter = new TiffCompressedWriter(options, width, height);
                deflateWriter.SetInterlace(options.SamplesPerPixel);
                deflateWriter.SetPredictor(options.BitsPerSample[0]);
                deflateWriter.SetRowsPerStrip(width * options.SamplesPerPixel);
                writer = deflateWriter;
                break;
            case TiffCompressions.Ojpeg:
            case TiffCompressions.Jpeg:
                writer = new TiffTileBuffer(options, width, height);
                break;
            case TiffCompressions.Packbits:
                writer = new PackBitsTiffWriter(options, width, height);
                break;
            // Any other compression value throws ArgumentOutOfRangeException before a writer
            // exists.
            default:
                throw new ArgumentOutOfRangeException("Not supported compression" + options.Compression);
        }

        // Runs after the switch for every supported compression.
        writer.Palette = tracker;
        writer.Metadata = comparer;
        return writer;
    }
}
