/*
 * Lets a derived image filter receive pixels either directly or through a lazily created buffer.
 * ReadPixels hands a full-bounds request straight to ToRegions. Smaller rectangles are copied into
 * the buffer, and GetPixels later turns the buffered data into regions. The bufferOwned flag is
 * only stored and read here.
 */
using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Defines <see cref="PixelBufferSource" />
/// </summary>
internal abstract partial class PixelBufferSource : ImageFilterBase
{
    private BufferedList<int> buffer;
    private bool bufferOwned;

    public bool IsBufferOwned()
    {
        return this.bufferOwned;
    }

    public void SetBufferOwned(bool value)
    {
        this.bufferOwned = value;
    }

    protected BufferedList<int> GetBuffer()
    {
        return this.buffer;
    }

    public IEnumerable<ClipRegion> ReadPixels(Rectangle rect, int[] pixels)
    {
        // A request covering the whole bounds skips the buffer entirely and returns regions at
        // once. Partial requests return null.
        if (rect == this.GetBounds())
        {
            return this.ToRegions(pixels);
        }

        if (this.buffer == null)
        {
            this.buffer = this.CreateBuffer();
        }

        Rectangle bufferRect = this.buffer.BufferRect;
        // When the left edge and width match, the rows are contiguous in the buffer, so one copy
        // starting at (rect.Top - bufferRect.Top) * width is enough.
        if (rect.Left == bufferRect.Left && rect.Width == bufferRect.Width)
        {
            ArrayUtils.CopyElements<int>(pixels, 0L, this.buffer, (long)(rect.Top - bufferRect.Top) * rect.Width, (long)rect.Width * rect.Height);
        }
        else
        {
            for (int row = 0; row < rect.Height; row++)
            {
                // For a buffer rect of (0, 0, 100, 50) and a request of (10, 5, 20, 2), row 0
                // starts at 5*100 + 10 = 510 and row 1 starts at 610.
                long offset = (long)(rect.Top + row - bufferRect.Top) * bufferRect.Width + rect.Left - bufferRect.Left;
                ArrayUtils.CopyElements<int>(pixels, (long)row * rect.Width, this.buffer, offset, rect.Width);
            }
        }

        return null;
    }

    public virtual IEnumerable<ClipRegion> GetPixels()
    {
        // Until some partial read has created the buffer, there is nothing to return.
        if (this.buffer == null)
        {
            return null;
        }

        return this.ToRegions(this.buffer.GetInnerList());
    }

    protected static ClipRegion CreateSegment(ImageTile<int> tile)
    {
        return new ClipRegion(tile.bounds, tile.data);
    }

    protected override void ReleaseManagedResources()
    {
        // The buffer is disposed before the base release runs.
        IDisposable disposable = this.buffer;
        if (disposable != null)
        {
            disposable.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private static class ConverterCache
    {
        public static ItemPredicate<ImageTile<int>, ClipRegion> Converters;
    }
}
