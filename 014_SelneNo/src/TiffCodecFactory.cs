/*
 * Chooses and configures a TIFF pixel codec from the compression in the options, sized by width
 * and height. Each supported compression maps to one codec type, and the LZW and Deflate codecs
 * also get values taken from the options. An unknown compression throws
 * ArgumentOutOfRangeException naming the value. Every codec built is then given the memory manager
 * and usage.
 */
using System;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal static class TiffCodecFactory
{
    public static PixelDataBase CreateCodec(TiffOptions options, int width, int height, BufferPool2 memoryManager, EqualityStub usage)
    {
        PixelDataBase codec;
        switch (options.Compression)
        {
            case TiffCompressions.None:
                codec = new BufferProcessorFactory(options, width, height);
                break;
            case TiffCompressions.CcittRle:
            case TiffCompressions.CcittFax3:
            case TiffCompressions.CcittFax4:
                codec = new CcittEncoder(options, width, height);
                break;
            case TiffCompressions.Lzw:
                // Only the first BitsPerSample entry is read, so the array must not be empty.
                LzwTiffCodec lzwCodec = new LzwTiffCodec(options, width, height);
                lzwCodec.Predictor = options.Predictor;
                lzwCodec.SamplesPerPixel = options.SamplesPerPixel;
                lzwCodec.BitsPerSample = options.BitsPerSample[0];
                // Row size in samples: a width of 100 with 3 samples per pixel gives 300.
                lzwCodec.RowSize = width * options.SamplesPerPixel;
                lzwCodec.CodeLength = 8;
                codec = lzwCodec;
                break;
            case TiffCompressions.AdobeDeflate:
            case TiffCompressions.Deflate:
                TiffDeflateCodec deflateCodec = new TiffDeflateCodec(options, width, height);
                // These setters receive samples per pixel, the first bits-per-sample entry and
                // width times samples per pixel, in that order.
                deflateCodec.SetThreshold(options.SamplesPerPixel);
                deflateCodec.SetPredictor(options.BitsPerSample[0]);
                deflateCodec.SetQuality(width * options.SamplesPerPixel);
                codec = deflateCodec;
                break;
            case TiffCompressions.Ojpeg:
            case TiffCompressions.Jpeg:
                codec = new TiffRasterBuffer(options, width, height);
                break;
            case TiffCompressions.Packbits:
                codec = new TiffStripEncoder(options, width, height);
                break;
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312883267) + options.Compression.ToString());
        }
        // Set after the switch, so every branch gets them.
        codec.MemoryMgr = memoryManager;
        codec.Usage = usage;
        return codec;
    }
}
