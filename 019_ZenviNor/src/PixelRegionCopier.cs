using System;
using ZenviNor;

/// <summary>
/// Fills regions by drawing the image into a shared BoundsState2 and copying its indices out.
/// </summary>
[StringValue]
internal sealed class PixelRegionCopier : IRegionFiller
{
    private readonly IBoundsHandler image;
    private readonly BoundsState2 state;

    public PixelRegionCopier(IBoundsHandler image)
    {
        this.image = image;
        this.state = new BoundsState2();
    }

    /// <summary>
    /// Loads pixels for the specified region.
    /// </summary>
    /// <param name="ellipseRect">Drawing surface rectangle.</param>
    /// <param name="pixels">Preallocated pixels array to load to.</param>
    /// <param name="origin">Origin point on the destination drawing surface.</param>
    /// <param name="destPoint">Destination drawing surface pixel.</param>
    public void FillRegion(Rectangle ellipseRect, int[] pixels, Point origin, Point destPoint)
    {
        this.image.Draw(ellipseRect, this.state);
        // BlockCopy counts in bytes, so the length is pixels.Length * 4 for int elements. The
        // state indices must hold at least that many bytes.
        Buffer.BlockCopy(this.state.GetIndices(), 0, pixels, 0, pixels.Length * 4);
    }
}
