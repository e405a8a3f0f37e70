/*
 * Collects pixel regions into a buffer that is allocated on first use and later yields them as
 * flush items. ReadRegion copies each region into place and returns null, and ReadAll then turns
 * the buffered data into items. ReadItems copies the data into a fresh buffer whose chunks become
 * the items, and managed release disposes the buffer.
 */
using System;
using System.Collections.Generic;

abstract internal partial class RowSource
  : StreamHandler
{
    private Buffer2<Int32> buffer;
    private bool initialized;

    protected RowSource(ResourceBase resource) : base(resource)
    {
    }

    public bool IsDisposed()
    {
        return initialized;
    }
    public void SetIsInitialized(bool value)
    {
        initialized = value;
    }

    protected Buffer2<int> GetBuffer()
    {
        return buffer;
    }

    public IEnumerable<FlushItem> ReadRegion(IntRect region, int[] pixels)
    {
        // if the image is completely in memory, dont bother to copy it
        if (region == base.IsDisposed())
            return ReadItems(pixels);

        // The buffer is created on first use and reused by later calls until release.
        if (buffer == null)
            buffer = CreateBuffer();

        BufferView view = buffer;

        // When the region has the same left and width as the buffer, its rows sit next to each
        // other, so a single copy of width times height at (region top minus view top) times width
        // is enough. Otherwise each row gets its own offset: with view left 0, top 10, width 100
        // and region left 20, top 12, row 0 lands at (12-10)*100+20 = 220.
        if (region.Left() == view.GetRegion().Left() && region.GetWidth() == view.GetRegion().GetWidth())
        {
            // copy the subtile of the image to the new buffer
            ArrayCopier.Copy<int>(pixels, 0L, buffer, (long)(region.Top() - view.GetRegion().Top()) * region.GetWidth(), (long)region.GetWidth() * region.GetHeight());
        }
        else
        {
            // copy the subtile of the image to the new buffer
            for (int i = 0; i < region.GetHeight(); i++)
                ArrayCopier.Copy<int>(pixels, (long)i * region.GetWidth(), buffer, (long)(region.Top() + i - view.GetRegion().Top()) * view.GetRegion().GetWidth() + region.Left() - view.GetRegion().Left(), region.GetWidth());
        }
        // Nothing is yielded here; ReadAll produces the items from the collected data.
        return null;
    }

    public virtual IEnumerable<FlushItem> ReadAll()
    {
        // Returns null when no region has been buffered yet.
        if (buffer == null)
            return null;
        return ReadItems(buffer.GetData());
    }

    protected static FlushItem ToItem(ChunkView<int> chunk)
    {
        return new FlushItem(chunk.Data, chunk.Region);
    }

    protected virtual IEnumerable<FlushItem> ReadItems(IList<Int32> items)
    {
        Buffer2<int> data = CreateBuffer();
        FillItems(items, data.GetData());
        // Each chunk becomes a FlushItem of its data and region, and the temporary buffer is
        // passed to Using along with the sequence.
        return Enumerable.Wrap<ChunkView<int>>(data.GetChunks(true)).Select<FlushItem>(ToItem).Using(data);
    }

    protected Buffer2<int> CreateBuffer()
    {
        return GetBufferProvider().Allocate<int>(base.IsDisposed(), true);
    }

    protected override void ReleaseManaged()
    {
        IDisposable disposable = buffer;
        if (disposable != null)
            disposable.Dispose();
        base.ReleaseManaged();
    }
}
