/*
 * Abstract base whose subclasses compute a tile's offset and byte count from its position and
 * size. It also holds a writer, and SetWriter calls IsEnabled(false) on that writer as it is
 * stored.
 */
using System.Numerics;

internal abstract class TileSource4
{
    private RenderWriterBase writer;
    public abstract int ComputeTileOffset(int x, int y, int width, int height);

    public abstract int ComputeTileByteCount(int x, int y, int width, int height);

    protected TileSource4()
    {
    }

    public void SetWriter(RenderWriterBase mfParams)
    {
        writer = mfParams;
        writer.IsEnabled(false);
    }

    public RenderWriterBase GetWriter()
    {
        return writer;
    }
}
