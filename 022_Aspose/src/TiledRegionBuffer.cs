/*
 * Pixel resampler holding a TiledBuffer<int> and region bounds. Releasing managed resources
 * disposes the tile buffer and nulls it, so a repeated release skips it, and then the base release
 * runs.
 */
using Aspose.PSD;

internal sealed class TiledRegionBuffer : PixelResampler
{
    private readonly Rectangle regionBounds;
    private TiledBuffer<int> tileBuffer;
    private Rectangle loadedBounds;
    private Rectangle requestedBounds;
    private int loadedWidth;
    private int loadedHeight;

    protected override void ReleaseManagedResources()
    {
        ReleaseTileBuffer();
        base.ReleaseManagedResources();
    }

    private void ReleaseTileBuffer()
    {
        if (this.tileBuffer != null)
        {
            this.tileBuffer.Dispose();
            this.tileBuffer = null;
        }
    }
}
