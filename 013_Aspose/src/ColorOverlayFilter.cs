/// <summary>
/// Flattens translucent ARGB pixels onto a fixed overlay color and then passes them to a wrapped
/// writer. The constructor splits the overlay into channel bytes. WriteIndices blends each pixel
/// that is not fully opaque, in place in the caller's array, and always forwards the array
/// afterwards. Transform only delegates, and only when the inner writer also implements
/// ILongTransform.
/// </summary>
internal class ColorOverlayFilter : IIndexWriter, ILongTransform
{
    protected readonly int OverlayArgb;
    protected readonly int OverlayAlpha;
    protected readonly int OverlayRed;
    protected readonly int OverlayGreen;
    protected readonly int OverlayBlue;
    private readonly IIndexWriter inner;

    public ColorOverlayFilter(int pixel, IIndexWriter innerWriter)
    {
        this.OverlayArgb = pixel;
        this.OverlayAlpha = (byte)(pixel >> 24);
        this.OverlayRed = (byte)(pixel >> 16);
        this.OverlayGreen = (byte)(pixel >> 8);
        this.OverlayBlue = (byte)pixel;
        this.inner = innerWriter;
    }

    public IIndexWriter Inner()
    {
        return this.inner;
    }

    public void WriteIndices(BlockRegion target, int[] pixels, ColorBuffer patternOffset, ColorBuffer patternSize)
    {
        // A zero overlay, or an overlay with zero alpha, skips blending, so pixels reach the inner
        // writer unchanged.
        if (this.OverlayArgb != 0 && this.OverlayAlpha != 0)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                var sourcePixel = pixels[i];

                byte newalpha = (byte)(sourcePixel >> 24);
                // Fully opaque pixels keep their value.
                if (newalpha == 255)
                {
                    continue;
                }

                var newred = (byte)(sourcePixel >> 16);
                var newgreen = (byte)(sourcePixel >> 8);
                var newblue = (byte)sourcePixel;

                // Fully transparent pixels take the overlay color outright.
                if (newalpha == 0)
                {
                    newred = (byte)this.OverlayRed;
                    newgreen = (byte)this.OverlayGreen;
                    newblue = (byte)this.OverlayBlue;
                }
                else
                {
                    // The mix is weighted by source alpha and uses integer division: a source red
                    // of 200 at alpha 128 over an overlay red of 0 gives 200*128/255 = 100, plus
                    // 0, so 100.
                    newred = (byte)((newred * newalpha / 255) + (this.OverlayRed * (255 - newalpha) / 255));
                    newgreen = (byte)((newgreen * newalpha / 255) + (this.OverlayGreen * (255 - newalpha) / 255));
                    newblue = (byte)((newblue * newalpha / 255) + (this.OverlayBlue * (255 - newalpha) / 255));
                }

                // The result is always forced opaque; the overlay's own alpha only gates blending
                // and is never mixed in.
                pixels[i] = unchecked((int)0xff000000) | newred << 16 | newgreen << 8 | newblue;
            }
        }

        this.Inner().WriteIndices(target, pixels, patternOffset, patternSize);
    }

    public long Transform(long channel)
    {
        // Returns 0 when the inner writer has no ILongTransform.
        long length = 0;
        var saver = this.Inner() as ILongTransform;
        if (saver != null)
        {
            length += saver.Transform(channel);
        }

        return length;
    }
}
