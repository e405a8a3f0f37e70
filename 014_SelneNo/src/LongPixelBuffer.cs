using System;

using SelneNo;

/// <summary>
/// The raw pixel data stored as 64-bit values.
/// </summary>
[ConfigurationAttribute(FormatKind.Directory)]
internal sealed partial class LongPixelBuffer : CachedDataItem<long>
{
    /// <summary>
    /// The raw pixel data.
    /// </summary>
    private RasterBuffer2<long> pixels;

    /// <summary>
    /// Initializes a new instance of the <see cref="LongPixelBuffer" /> class.
    /// </summary>
    /// <param name="width">The width of the image in pixels.</param>
    /// <param name="height">The height of the image in pixels.</param>
    /// <param name="bitsToBytes">The bits to bytes conversion method.</param>
    public LongPixelBuffer(int width, int height, MemoryTracker bitsToBytes) : base(width, height, bitsToBytes, 8)
    {
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="LongPixelBuffer" /> class from being created.
    /// </summary>
    [DefaultConstructorAttribute]
    private protected LongPixelBuffer()
    {
    }

    /// <summary>
    /// Gets the raw pixel data.
    /// </summary>
    /// <returns>
    /// The raw pixel data.
    /// </returns>
    [SerializedAttribute]
    public RasterBuffer2<long> Pixels
    {
        get
        {
            if (pixels == null && DataStreamContainer == null)
            {
                LoadPixels();
            }

            return pixels;
        }
    }

    /// <summary>
    /// Gets the pixel data store.
    /// </summary>
    /// <returns>The pixel data store.</returns>
    protected override RawDataBuffer GetDataStore()
    {
        return this.pixels;
    }

    /// <summary>
    /// Fills all pixels with the fill value.
    /// </summary>
    public override void RefreshData()
    {
        var rawSwatches = this.pixels;
        if (rawSwatches == null)
        {
            return;
        }

        foreach (var block in rawSwatches.GetRegion(true))
        {
            var blockData = block.Data;
            var fillColor = this.FillValue;
            for (var i = 0; i < blockData.Length; i++)
            {
                blockData[i] = fillColor;
            }
        }
    }

    /// <summary>
    /// Writes the values to the specified data stream.
    /// </summary>
    /// <param name="container">The container.</param>
    private void WriteToDataStream(RasterBuffer2<long> container)
    {
        var blocks = container.GetRegion(true);
        var buffer = new byte[System.Math.Min(1048576L, container.GetLongCount() * this.BytesPerPixel)];

        this.DataStreamContainer.Seek(0, SeekOrigin.Begin);
        foreach (var block in blocks)
        {
            var length = (int)block.Length * this.BytesPerPixel;
            var offset = 0;
            while (offset < length)
            {
                var count = System.Math.Min(length - offset, 1048576);
                global::System.Buffer.BlockCopy(block.Data, offset, buffer, 0, count);
                this.DataStreamContainer.Write(buffer, 0, count);
                offset += count;
            }
        }
    }
}
