/*
 * Base for raster data of a given width and height, with pixels held either in a RawDataBuffer
 * from GetDataStore or in a stream container, plus a fill value of type T0. It subscribes
 * OnSourceChanged to the MemoryTracker on construction and whenever DataSource is set, and
 * unsubscribes on release. Changing the fill value rewrites a stream-backed store with that value,
 * or calls RefreshData when a buffer exists. InitializeTempFile creates the stream backing, and
 * ShouldUseDiskCache reports whether the cache setting or the data size calls for disk.
 */
using System;
using System.IO;

[ConfigurationAttribute(FormatKind.Binary)]
internal abstract class CachedDataItem<T0> : SelneNo.DataStreamSupporter, IDisposableRaster, IPixelLoaderSource
{
    [SerializedAttribute]
    private int width;

    [SerializedAttribute]
    private int height;

    private MemoryTracker dataSource;

    private readonly int bytesPerPixel;

    private T0 fillValue;

    private SelneNo.IColorPalette colorPalette;

    protected abstract RawDataBuffer GetDataStore();

    public abstract void RefreshData();

    protected abstract void OnSourceChanged(object sender, DataChangedArgs e);

    public CachedDataItem(int width, int height, MemoryTracker dataSource, int bytesPerPixel = 4)
    {
        this.width = width;
        this.height = height;
        this.dataSource = dataSource;
        this.dataSource.AddUsageHandler(new EventHandler<DataChangedArgs>(this.OnSourceChanged));
        this.bytesPerPixel = bytesPerPixel;
    }

    [DefaultConstructorAttribute]
    protected CachedDataItem() { }

    [SerializedAttribute]
    public int BytesPerPixel
    {
        get { return this.bytesPerPixel; }
    }

    [SerializedAttribute]
    public T0 FillValue
    {
        get { return this.fillValue; }
        private set { this.fillValue = value; }
    }

    public int GetWidth()
    {
        return this.width;
    }

    public int GetHeight()
    {
        return this.height;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public MemoryTracker GetDataSource()
    {
        return this.dataSource;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDataSource(MemoryTracker value)
    {
        throw new NotSupportedException();
    }

    [SerializedAttribute]
    public SelneNo.IColorPalette ColorPalette
    {
        get { return this.colorPalette; }
        set { this.colorPalette = value; }
    }

    public override bool IsCached
    {
        get { return true; }
    }

    /// <summary>
    /// Serialized counterpart of GetDataSource; its setter subscribes OnSourceChanged just as the
    /// constructor does.
    /// </summary>
    [SerializedAttribute]
    private MemoryTracker DataSource
    {
        get { return this.dataSource; }
        set
        {
            this.dataSource = value;
            this.dataSource.AddUsageHandler(new EventHandler<DataChangedArgs>(this.OnSourceChanged));
        }
    }

    private long GetPixelCount()
    {
        return (long)this.GetWidth() * (long)this.GetHeight();
    }

    public bool IsEmptyData()
    {
        return this.GetDataStore() == null && this.DataStreamContainer == null;
    }

    public bool HasDefaultFill()
    {
        T0 value = this.FillValue;
        return value.Equals((object)default(T0));
    }

    /// <summary>
    /// An unchanged value returns at once. Otherwise the new value is stored even when there is no
    /// data yet, and only existing data is rewritten.
    /// </summary>
    public void SetFillValue(T0 value)
    {
        if (value.Equals(this.FillValue))
        {
            return;
        }
        this.FillValue = value;
        if (this.IsEmptyData())
        {
            return;
        }
        if (this.GetDataStore() == null)
        {
            this.FillStreamWithValue();
        }
        else
        {
            this.RefreshData();
        }
    }

    public override void CacheData()
    {
        return;
    }

    protected override void SaveData(Stream stream)
    {
        throw new NotSupportedException();
    }

    protected override void ReleaseManagedResources()
    {
        this.dataSource.RemoveUsageHandler(new EventHandler<DataChangedArgs>(this.OnSourceChanged));
        RawDataBuffer dataStore = this.GetDataStore();
        if (dataStore != null)
        {
            dataStore.Dispose();
        }
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// The temp file is opened with DeleteOnClose, so it is removed when its stream closes. A
    /// default fill value skips the write.
    /// </summary>
    protected void InitializeTempFile()
    {
        FileStream tempStream =
            new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 16384,
                FileOptions.DeleteOnClose);
        this.djxr(new SelneNo.StreamContainer(tempStream, true));
        if (!this.HasDefaultFill())
        {
            this.FillStreamWithValue();
        }
    }

    /// <summary>
    /// Rewinds the backing stream so the copy into buffer starts at its first byte.
    /// </summary>
    protected void CopyDataFrom(RawDataBuffer buffer, long length)
    {
        Stream stream = this.DataStreamContainer.Stream;
        stream.Position = 0;
        buffer.ReadFromStream(stream, 0L, length, 1048576);
    }

    /// <summary>
    /// Example: 30000 by 20000 pixels at 4 bytes each is 2.4 billion bytes, above int.MaxValue, so
    /// disk is chosen even without the disk-only setting.
    /// </summary>
    protected bool ShouldUseDiskCache()
    {
        if (SelneNo.Cache.CacheType == SelneNo.CacheType.CacheOnDiskOnly)
        {
            return true;
        }
        // The byte count is computed as long so it cannot wrap; a count past the int maximum is
        // taken as the sign to cache on disk.
        return this.GetPixelCount() * this.BytesPerPixel > int.MaxValue;
    }

    /// <summary>
    /// Builds one row with the fill value in every pixel, then writes that row repeatedly from
    /// position 0. Only int and long fill values are copied in; any other T0 leaves the row as zero
    /// bytes.
    /// </summary>
    private void FillStreamWithValue()
    {
        byte[] row = new byte[this.BytesPerPixel * this.width];
        IConvertible value = this.FillValue as IConvertible;
        if (value is int)
        {
            int intValue = (int)value;
            Array.Copy(BitConverter.GetBytes(intValue), row, this.BytesPerPixel);
        }
        else
        {
            value = this.FillValue as IConvertible;
            if (value is long)
            {
                long longValue = (long)value;
                Array.Copy(BitConverter.GetBytes(longValue), row, this.BytesPerPixel);
            }
        }
        // The filled prefix is copied over the rest of the row in growing chunks, each a whole
        // number of pixels. Example: 4 bytes per pixel and width 5 give a 20-byte row, and copies
        // of 4, 8 and 4 bytes land at offsets 4, 8 and 16.
        int chunkLength = this.BytesPerPixel, position = this.BytesPerPixel, remaining = row.Length - this.BytesPerPixel;
        while (remaining > 0)
        {
            Array.Copy(row, 0, row, position, Math.Min(chunkLength, remaining));
            position += chunkLength;
            remaining -= chunkLength;
            chunkLength += this.BytesPerPixel;
        }
        SelneNo.StreamContainer container = this.DataStreamContainer;
        // The total equals height rows exactly, so the loop writes whole rows only; zero pixels
        // write nothing.
        long bytesLeft = this.GetPixelCount() * this.BytesPerPixel;
        container.Position = 0;
        while (bytesLeft > 0)
        {
            container.Write(row, 0, row.Length);
            bytesLeft -= (long)row.Length;
        }
    }
}
