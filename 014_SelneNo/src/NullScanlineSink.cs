/// <summary>
/// Pixel transform whose TransformPixels ignores every argument and writes nothing to the output
/// buffer.
/// </summary>
[Label]
internal sealed class NullScanlineSink : IPixelTransform
{
    public NullScanlineSink()
    {
    }

    public void TransformPixels(int width, int[] pixels, int pixelIndex, int pixelCount, byte[] output, int outputIndex, int outputLength)
    {
    }
}
