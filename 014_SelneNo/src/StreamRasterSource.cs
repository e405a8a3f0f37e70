/*
 * Base for stream-backed region writers whose subclasses supply state snapshot and restore, a
 * per-pixel count and region writing.
 */
using System.Drawing;
using System.IO;

internal abstract class StreamRasterSource : IRegionWriter
{
    protected readonly Stream stream;
    protected readonly long startPosition;
    public abstract ModeDescriptor CreateState();
    protected abstract void RestoreState(ModeDescriptor state);
    public abstract int GetPixelsPerPixel();
    public abstract void WriteRegion(int[] pixels, Rectangle rectangle);

    public StreamRasterSource(Stream stream)
    {
        this.stream = stream;
        // Captures the stream position at construction, or 0 when the stream is null.
        startPosition = stream?.Position ?? 0;
    }
}
