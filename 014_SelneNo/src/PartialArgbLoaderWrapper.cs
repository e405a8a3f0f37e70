/// <summary>
/// Wraps another partial ARGB pixel loader and rewrites pixels before forwarding each block.
/// Process replaces in place every value equal to oldColor or equal to zero with newColor, then
/// hands the same array to the wrapped loader. Normalize forwards to the wrapped loader when it is
/// an INormalizer and returns 0 otherwise.
/// </summary>
internal class PartialArgbLoaderWrapper : SelneNo.IPartialArgb32PixelLoader, INormalizer
{
    protected readonly int newColor;
    protected readonly SelneNo.IPartialArgb32PixelLoader pixelLoader;
    protected readonly int oldColor;

    internal PartialArgbLoaderWrapper(int oldColor, int newColor, SelneNo.IPartialArgb32PixelLoader pixelLoader)
    {
        this.oldColor = oldColor;
        this.newColor = newColor;
        this.pixelLoader = pixelLoader;
    }

    public void Process(SelneNo.Rectangle area, int[] values, SelneNo.Point originalSize, SelneNo.Point desiredSize)
    {
        // When both colors are zero, the rewrite would only turn zeros into zeros, so the scan is
        // skipped.
        if (oldColor != 0 || newColor != 0)
        {
            for (int i = 0; i < values.Length; i++)
            {
                int value = values[i];
                if (value == oldColor || value == 0)
                {
                    values[i] = newColor;
                }
            }
        }

        pixelLoader.Process(area, values, originalSize, desiredSize);
    }

    public long Normalize(long value)
    {
        long result = 0L;
        INormalizer normalizer = pixelLoader as INormalizer;
        if (normalizer != null)
        {
            result += normalizer.Normalize(value);
        }

        return result;
    }
}
