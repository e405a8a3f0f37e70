/*
 * Reports data sizes for a layout of three samples per pixel plus extra samples, and passes chunk
 * data through Transform unchanged.
 */
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;

#pragma warning disable CS1591

internal sealed class TiffOptionsWrapper : YCbCrSubsampledImage, IMatrixTransformer
{
    public TiffOptionsWrapper(TiffOptions a) : base(a)
    {
    }

    public ChunkedByteArray Transform(ChunkedByteArray a)
    {
        return a;
    }

    public int SamplesPerPixel
    {
        get
        {
            int a = this.extraSampleCount;
            return 1 + a + 2;
        }
    }

    public long DataLength
    {
        get
        {
            // Widened to long before multiplying; for example, 100 x 50 with one extra sample
            // gives 100*50*4 = 20000.
            long a = imageWidth;
            long b = imageHeight;
            return a * b * SamplesPerPixel;
        }
    }
}
