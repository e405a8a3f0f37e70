/*
 * Pixel loader that swaps one colour for another before passing pixels on to a wrapped 64-bit
 * loader. The 32-bit path delegates to a fresh PartialArgbLoaderWrapper built with the same
 * colours and next loader. The 64-bit path does the swap in place itself and then forwards the
 * buffer.
 */
using SelneNo;

internal sealed class ColorRemapLoader : IPartialArgb64PixelLoader, IPartialArgb32PixelLoader, IValueCodec
{
    private readonly int replacementColor;
    private readonly IPartialArgb64PixelLoader nextLoader;
    private readonly int sourceColor;

    internal ColorRemapLoader(int sourceColor, int replacementColor, IPartialArgb64PixelLoader nextLoader)
    {
        this.sourceColor = sourceColor;
        this.replacementColor = replacementColor;
        this.nextLoader = nextLoader;
    }

    public void Process(Rectangle rect, int[] values, Point sourcePosition, Point destinationPosition)
    {
        int fromColor = sourceColor;
        int toColor = replacementColor;
        new PartialArgbLoaderWrapper(fromColor, toColor, nextLoader).Process(rect, values, sourcePosition, destinationPosition);
    }

    public void Process64(Rectangle rect, long[] values, Point sourcePosition, Point destinationPosition)
    {
        // When both colours are zero the buffer is forwarded unchanged. Otherwise every entry
        // equal to the converted source colour, and every entry that is 0, becomes the converted
        // replacement.
        if (sourceColor != 0 || replacementColor != 0)
        {
            long sourceColor64 = ColorConversion4.ToArgb64(sourceColor);
            long replacementColor64 = ColorConversion4.ToArgb64(replacementColor);
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == sourceColor64 || values[i] == 0L)
                {
                    values[i] = replacementColor64;
                }
            }
        }

        nextLoader.Process64(rect, values, sourcePosition, destinationPosition);
    }

    /// <summary>
    /// Returns the next loader's encoding of value when that loader implements IValueCodec, and 0
    /// otherwise.
    /// </summary>
    public long Encode(long value)
    {
        IValueCodec codec = null;
        long result = 0L;
        if ((codec = (nextLoader as IValueCodec)) != null)
        {
            result += codec.Encode(value);
        }

        return result;
    }
}
