/*
 * Base for a pixel buffer of fixed width and height whose bytes live either in a disk-backed
 * buffer supplied by a subclass or in a temporary file stream. The constructor and the JSON-only
 * memory manager setter subscribe OnMemoryEvent to the pool; ReleaseManagedResources unsubscribes
 * it and disposes the disk buffer. ShouldUseDiskCache picks the storage form. CreateTempFileCache
 * opens the temp stream and, for a non-default fill color, writes that color into every pixel, and
 * CopyFromHandle copies the stream into a disk buffer.
 */
using System;
using System.IO;
using System.Threading;
using SelneNo;
using Newtonsoft.Json;

/// <typeparam name="TFillColor">Type of the fill color.</typeparam>
[JsonObject(MemberSerialization.OptIn)]
internal abstract class PixelBuffer3<TFillColor>
    : DataStreamSupporter, IPixelSource, IMemoryUsage
{
    private BufferPool2 memoryManager;
    /// <summary>
    /// Incremented atomically, so concurrent increments are not lost.
    /// </summary>
    private long accessCount;
    private IColorPalette palette;
    /// <summary>
    /// Bytes per pixel, fixed at construction with a default of 4; it scales both the fill row and
    /// the total byte count.
    /// </summary>
    private readonly int pixelSize;
    private TFillColor fillColor;
    [JsonProperty]
    private int width;
    [JsonProperty]
    private int height;

    protected PixelBuffer3(int width, int height, BufferPool2 memoryManager, int pixelSize = 4)
    {
        this.SetWidth(width);
        this.SetHeight(height);
        this.memoryManager = memoryManager;
        this.memoryManager.AddMemoryChangedHandler(new EventHandler<ValueEventArgs>(this.OnMemoryEvent));
        this.pixelSize = pixelSize;
    }

    protected abstract DiskBackedBuffer GetDiskBuffer();

    public abstract void LoadPixels();

    public abstract void ApplyPalette(PixelLoaderBase3 loader);

    protected abstract void OnMemoryEvent(object sender, ValueEventArgs e);

    [JsonProperty]
    public int PixelSize
    {
        get
        {
            return this.pixelSize;
        }
    }

    ///<summary>
    /// Gets the fill color.
    ///</summary>
    [JsonProperty]
    public TFillColor FillColor
    {
        get
        {
            return this.fillColor;
        }
        private set
        {
            this.fillColor = value;
        }
    }

    public int GetWidth()
    {
        return this.width;
    }

    private void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    private void SetHeight(int value)
    {
        this.height = value;
    }

    ///<summary>
    /// Gets Memory Manager
    ///</summary>
    public BufferPool2 MemoryMgr
    {
        get
        {
            return this.memoryManager;
        }
        // Outside callers cannot swap the pool; only the JSON setter below does, because it also
        // subscribes the memory handler.
        set
        {
            throw new NotSupportedException();
        }
    }

    /// <summary> Gets the value indicating whether this instance is cached.</summary>
    public override bool IsCached
    {
        get
        {
            return true;
        }
    }

    [JsonProperty]
    private BufferPool2 SerializableMemMgr
    {
        get
        {
            return this.memoryManager;
        }
        // Subscribes the handler to the incoming pool, as the constructor does.
        set
        {
            this.memoryManager = value;
            this.memoryManager.AddMemoryChangedHandler(new EventHandler<ValueEventArgs>(this.OnMemoryEvent));
        }
    }

    /// <summary>
    /// Gets the amount items.
    /// </summary>
    private long GetItemCount()
    {
        // Casting to long first keeps width × height from wrapping int; for example, 50000 × 50000
        // = 2,500,000,000.
        return (long)this.GetWidth() * this.GetHeight();
    }

    public void IncrementAccessCount()
    {
        Interlocked.Increment(ref this.accessCount);
    }

    public bool IsEmpty()
    {
        // Empty means neither storage form exists yet.
        return this.GetDiskBuffer() == null && DataStreamContainer == null;
    }

    public bool IsFillColorDefault()
    {
        return this.FillColor.Equals(default(TFillColor));
    }

    /// <summary>
    /// Nothing is cached into memory here, while IsCached reports true regardless.
    /// </summary>
    public sealed override void CacheData()
    {
    }

    protected override void SaveData(Stream stream)
    {
        throw new NotSupportedException();
    }

    protected override void ReleaseManagedResources()
    {
        // A new delegate over the same method and instance compares equal to the one that was
        // added, so this removes the earlier subscription.
        this.memoryManager.RemoveMemoryChangedHandler(new EventHandler<ValueEventArgs>(this.OnMemoryEvent));
        var buffer = this.GetDiskBuffer();
        if (buffer != null)
        {
            buffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    protected void CreateTempFileCache()
    {
        // The file is opened exclusively and deleted when the stream closes (DeleteOnClose); 16384
        // is the stream's buffer size.
        var stream = new FileStream(
            Path.GetTempFileName(),
            FileMode.Create,
            FileAccess.ReadWrite,
            FileShare.None,
            16384,
            FileOptions.DeleteOnClose);
        this.SetDataStreamContainer(new StreamContainer(stream, true));
        // A default fill color skips the write, so the newly created file stays at zero length.
        if (!this.IsFillColorDefault())
        {
            this.FillWithColor();
        }
    }

    protected void CopyFromHandle(DiskBackedBuffer buffer, long length)
    {
        var lastStream = DataStreamContainer.Stream;
        // Rewinding makes the copy start at byte 0 whatever position earlier writes left; the last
        // argument is 1 MiB.
        lastStream.Position = 0;
        buffer.ReadFromStream(lastStream, 0, length, 1 * (1024 * 1024));
    }

    protected bool ShouldUseDiskCache()
    {
        if (SelneNo.Cache.CacheType == CacheType.CacheOnDiskOnly)
        {
            return true;
        }

        // The product is long, so large images do not wrap. For example, 30000 × 30000 × 4 =
        // 3,600,000,000 exceeds int.MaxValue, which sends the buffer to disk.
        var size = this.GetItemCount() * this.PixelSize;
        return size > int.MaxValue;
    }

    /// <summary>
    /// Builds one row of pixels as a byte pattern, then writes that row height times. Example:
    /// PixelSize 4 and width 4 give a 16-byte row, and bytesLeft, 16·h, reaches zero after exactly
    /// h writes.
    /// </summary>
    private void FillWithColor()
    {
        var pattern = new byte[this.PixelSize * this.GetWidth()];
        var convertible = this.FillColor as IConvertible;
        // Only int and long fill colors are copied in, taking their first PixelSize bytes in the
        // platform's byte order; any other type leaves the row all zero.
        if (convertible is int)
        {
            var intColor = (int)convertible;
            Array.Copy(BitConverter.GetBytes(intColor), pattern, this.PixelSize);
        }
        else
        {
            convertible = this.FillColor as IConvertible;
            if (convertible is long)
            {
                var longColor = (long)convertible;
                Array.Copy(BitConverter.GetBytes(longColor), pattern, this.PixelSize);
            }
        }

        // Fills the rest of the row by copying the already filled prefix forward in chunks that
        // grow one pixel per step. For a 16-byte row of 4-byte pixels, 4 bytes go to offset 4,
        // then 8 bytes to offset 8. Each source range lies wholly before its destination, so it is
        // already filled.
        int chunk = this.PixelSize;
        int offset = this.PixelSize;
        int remaining = pattern.Length - this.PixelSize;
        while (remaining > 0)
        {
            Array.Copy(pattern, 0, pattern, offset, System.Math.Min(chunk, remaining));
            offset += chunk;
            remaining -= chunk;
            chunk += this.PixelSize;
        }

        var container = DataStreamContainer;
        long bytesLeft = this.GetItemCount() * this.PixelSize;
        // Writing restarts at position 0, so the stream is overwritten from its start.
        container.Position = 0;
        while (bytesLeft > 0)
        {
            container.Write(pattern, 0, pattern.Length);
            bytesLeft -= pattern.Length;
        }
    }
}
