/*
 * Holds the long-valued buffer, rectangles and row layout used by a loader of partial ARGB pixel
 * data, and refuses plain int-array input. On release it disposes its buffer before base cleanup.
 */
using System;

/// <summary>
/// Loader that receives partial 32-bit and 64-bit ARGB pixel data.
/// </summary>
internal sealed partial class PartialArgbLoader5 : ResizeLoaderBase, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader
{
    private readonly SelneNo.Rectangle bounds;
    private BufferedList<long> buffer;
    private SelneNo.Rectangle currentRectangle;
    private SelneNo.Rectangle requestedRectangle;
    private int rowStride;
    private int rowCount;

    public override void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        // Int-array pixel input is always rejected, whatever rectangle or points are passed.
        throw new NotSupportedException();
    }

    protected override void ReleaseManagedResources()
    {
        ReleaseBuffer();
        base.ReleaseManagedResources();
    }

    private void ReleaseBuffer()
    {
        // The null check and reset make repeated calls a no-op, so the buffer is never disposed
        // twice.
        if (buffer != null)
        {
            buffer.Dispose();
            buffer = null;
        }
    }

    /// <summary>
    /// Fills a block of values with one value.
    /// </summary>
    private sealed class FillWorker
    {
        public long fillValue;
        public int fillCount;

        internal unsafe void FillRange(long* destination, long* source)
        {
            // Writes fillValue into the first fillCount slots, and a count of zero or less writes
            // nothing. Destination must hold at least fillCount values.
            for (int index = 0; index < fillCount; index++)
            {
                destination[index] = fillValue;
            }
        }
    }
}
