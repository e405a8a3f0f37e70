/*
 * Holds pixel metadata (size, options, palette) and an in-memory tiled int buffer, and can spill
 * that buffer to a stream container. WriteCache and ReadCache both seek to the start and walk the
 * blocks one after another. A restore therefore depends on the blocks coming back in the same
 * order and sizes they were written in. Caching, saving and replacing the options are not
 * supported and throw.
 */
using System;
using Aspose.PSD;

internal sealed partial class CachedPixelData : DataStreamSupporter, IInfoHolder, IPaletteHolder
{

    public CachedPixelData(int width, int height, BlockKind options)
    {
        this.width = width;
        this.height = height;
        this.options = options;
        // The handler is removed again in ReleaseManagedResources; a fresh delegate on the same
        // instance and method compares equal, so that removal matches this one.
        this.options.AddChangedHandler(new EventHandler<ValueEventArgs>(this.OnOptionsChanged));
    }

    public int GetWidth()
    {
        return this.width;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public BlockKind Options
    {
        get
        {
            return this.options;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public IColorPalette Palette
    {
        get
        {
            return this.palette;
        }
        set
        {
            this.palette = value;
        }
    }

    public TiledBuffer<int> GetCache()
    {
        return this.cache;
    }

    public void SetCache(TiledBuffer<int> cache)
    {
        this.cache = cache;
    }

    public override bool IsCached
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public override void CacheData()
    {
        throw new NotSupportedException();
    }

    protected override void SaveData(System.IO.Stream stream)
    {
        throw new NotSupportedException();
    }

    protected override void ReleaseManagedResources()
    {
        // Unsubscribes first so option changes no longer reach this object, then disposes the tile
        // buffer if one was set.
        this.options.RemoveChangedHandler(new EventHandler<ValueEventArgs>(this.OnOptionsChanged));
        IDisposable pixelsCache = this.GetCache();
        if (pixelsCache != null)
        {
            pixelsCache.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private void CreateDiskStream()
    {
        // Four bytes per pixel: a 1000 by 1000 image needs a 4,000,000 byte container.
        long num = (long)this.GetWidth() * (long)this.GetHeight();
        long num2 = num * 4L;
        this.SetDataStreamContainer(Cache.CreateStreamContainer(num2, CacheType.CacheOnDiskOnly));
    }

    private bool ShouldUseDisk()
    {
        // The product is computed as long so it cannot wrap; images of 2 GB or more go to disk.
        return Cache.CacheType == CacheType.CacheOnDiskOnly || (long)this.GetWidth() * this.GetHeight() * 4 > int.MaxValue;
    }

    private void WriteCache(TiledBuffer<int> source)
    {
        // The staging buffer holds at most 1 MiB, so large blocks are written in several chunks.
        int num = Math.Min(1048576, source.Count * 4);
        byte[] array = new byte[num];
        this.DataStreamContainer.Seek(0L, SeekOrigin.Begin);
        foreach (SourceRegion<int> region in source.GetBlocks(true))
        {
            // Byte length of the block; BlockCopy offsets are in bytes, so i counts bytes, not
            // ints.
            int num2 = (int)region.Length * 4;
            int i = 0;
            while (i < num2)
            {
                int num3 = Math.Min(num2 - i, 1048576);
                Buffer.BlockCopy(region.Items, i, array, 0, num3);
                this.DataStreamContainer.Write(array, 0, num3);
                i += num3;
            }
        }
    }

    private void ReadCache(TiledBuffer<int> target)
    {
        // Mirrors WriteCache, with the same chunk size and block order.
        int num = Math.Min(1048576, target.Count * 4);
        byte[] array = new byte[num];
        this.DataStreamContainer.Seek(0L, SeekOrigin.Begin);
        foreach (SourceRegion<int> region in target.GetBlocks(false))
        {
            int num2 = (int)region.Length * 4;
            int i = 0;
            while (i < num2)
            {
                int num3 = Math.Min(num2 - i, 1048576);
                // Reads repeat until the chunk is filled; the end of the stream stops the restore
                // quietly and leaves the remaining tiles as they were.
                if (this.DataStreamContainer.ReadChunked(array, 0, num3) != num3)
                {
                    return;
                }

                Buffer.BlockCopy(array, 0, region.Items, i, num3);
                i += num3;
            }
        }
    }

    private readonly int width;

    private readonly int height;

    private readonly BlockKind options;

    private IColorPalette palette;

    /// <summary>
    /// Null until SetCache assigns it; ReleaseManagedResources disposes whatever buffer is set.
    /// </summary>
    private TiledBuffer<int> cache;
}
