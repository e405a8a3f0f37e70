/*
 * Picks and configures a strip decoder for a TIFF directory from its compression tag, then
 * attaches the shared memory budget and state synchronizer to whichever decoder it made.
 * Uncompressed data gets a WrappedReader, the three CCITT schemes share one decoder type, and the
 * two Deflate tags share another. The LZW and Deflate decoders also get the samples per pixel, the
 * first bits-per-sample value and the row width in samples. A compression that is not listed
 * throws ArgumentOutOfRangeException with the tag's name.
 */
using System;

internal static class DecompressorFactory
{
    public static TransformBase Create(TiffDirectory directory, int width, int height, MemoryBudget budget, StateSynchronizer synchronizer)
    {
        TiffCompression compression = directory.GetCompression();
        TransformBase val;
        switch (compression)
        {
            case TiffCompression.None:
                val = new WrappedReader(directory, width, height);
                break;
            case TiffCompression.CcittRle:
            case TiffCompression.CcittFax3:
            case TiffCompression.CcittFax4:
                val = new CcittFaxEncoder(directory, width, height);
                break;
            case TiffCompression.Lzw2:
                // The row width in samples is width times samples per pixel, so a 100-pixel RGB
                // row gives 300. Only entry 0 of the bits-per-sample array is read, even when
                // samples differ.
                val = new cD(directory, width, height)
                {
                    t = directory.GetPredictor(),
                    B = (int)directory.GetSamplesPerPixel(),
                    d = (int)directory.GetBitsPerSample()[0],
                    n = width * directory.GetSamplesPerPixel(),
                    v = 8
                };
                break;
            case TiffCompression.AdobeDeflate:
            case TiffCompression.Deflate:
                {
                    dD deflate = new dD(directory, width, height, true);
                    deflate.c((int)directory.GetSamplesPerPixel());
                    deflate.d((int)directory.GetBitsPerSample()[0]);
                    deflate.v(width * directory.GetSamplesPerPixel());
                    val = deflate;
                    break;
                }
            case TiffCompression.Ojpeg:
            case TiffCompression.Jpeg:
                val = new vD(directory, width, height);
                break;
            case TiffCompression.Packbits:
                val = new tD(directory, width, height);
                break;
            default:
                throw new ArgumentOutOfRangeException(string.Concat(ResourceStrings.GetString(-1405846481), directory.GetCompression().ToString()));
        }
        // Both properties are set after the switch, so every branch's decoder receives them.
        val.Target = budget;
        val.Options = synchronizer;
        return val;
    }
}
