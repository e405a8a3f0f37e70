/*
 * Picks a PixelWriter3 for the TIFF compression named in the options, configures the LZW and
 * Deflate writers from the options' samples per pixel and bits per sample, attaches the cache node
 * and returns the writer. The three CCITT schemes share one writer, as do the two Deflate variants
 * and the two JPEG variants; any other compression throws.
 */
using System;
using ZenviNor.FileFormats.Tiff.Enums;

internal static class TiffCodecFactory
{
    public static PixelWriter3 CreateCodec(TiffImageOptions options, int width, int height, CacheNode cacheNode)
    {
        PixelWriter3 codec;
        switch (options.GetCompression())
        {
            case TiffCompressions.None:
                codec = new FrameRenderer2(options, width, height);
                break;
            case TiffCompressions.CcittRle:
            case TiffCompressions.CcittFax3:
            case TiffCompressions.CcittFax4:
                codec = new CcittEncoder(options, width, height);
                break;
            case TiffCompressions.Lzw:
                // Image width times samples per pixel gives the row width in samples, so 100
                // pixels of 3 samples give 300; only the first bits-per-sample entry is read, and
                // the row count is fixed at 8.
                TiffPredictorDecoder lzwCodec = new TiffPredictorDecoder(options, width, height);
                lzwCodec.SetPredictor(options.GetPredictor());
                lzwCodec.SetSamplesPerPixel(options.GetSamplesPerPixel());
                lzwCodec.SetSampleWidth(options.GetBitsPerSample()[0]);
                lzwCodec.SetBitsPerSample(width * options.GetSamplesPerPixel());
                lzwCodec.SetRowCount(8);
                codec = lzwCodec;
                break;
            case TiffCompressions.AdobeDeflate:
            case TiffCompressions.Deflate:
                // The same width-times-samples product as for LZW goes to SetColumnCount here, and
                // the first bits-per-sample entry goes to SetRowCount.
                TempBufferedRenderer deflateCodec = new TempBufferedRenderer(options, width, height, true);
                deflateCodec.SetTileCount(options.GetSamplesPerPixel());
                deflateCodec.SetRowCount(options.GetBitsPerSample()[0]);
                deflateCodec.SetColumnCount(width * options.GetSamplesPerPixel());
                codec = deflateCodec;
                break;
            case TiffCompressions.Ojpeg:
            case TiffCompressions.Jpeg:
                codec = new ImageDecoder(options, width, height);
                break;
            case TiffCompressions.Packbits:
                codec = new PackBitsImageWriter(options, width, height);
                break;
            default:
                // The exception message ends with the compression value's name.
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923765754) + options.GetCompression().ToString());
        }

        // The cache node is attached after construction, in every branch that creates a writer.
        codec.SetData(cacheNode);
        return codec;
    }
}
