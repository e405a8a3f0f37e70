using System;

/// <summary>
/// Specialized partial raw data loader that keeps 5 bytes per pixel
/// and blends later rows into the stored data by the mask channel.
/// </summary>
[Label]
internal sealed class FiveByteRawLoader : SelneNo.IPartialRawDataLoader
{
    /// <summary>
    /// The channels
    /// </summary>
    private PsdChannelData[] rowChunks;

    private PsdLayer dataSource;

    /// <summary>
    /// The bytes in scanline
    /// </summary>
    private readonly int rowStride;

    private byte[] pixelBuffer;

    /// <summary>
    /// The image rectangle
    /// </summary>
    private SelneNo.Rectangle imageRect;

    /// <summary>
    /// Initializes a new instance of the <see cref="FiveByteRawLoader" /> class.
    /// </summary>
    /// <param name="imageRect">The image rect</param>
    public FiveByteRawLoader(SelneNo.Rectangle imageRect)
    {
        this.imageRect = imageRect;
        rowStride = imageRect.Width * 5;
    }

    /// <summary>
    /// Gets the channels.
    /// </summary>
    /// <returns>The channels.</returns>
    public PsdChannelData[] GetRowChunks() => rowChunks;

    /// <summary>
    /// Sets the channels.
    /// </summary>
    /// <param name="channels">The channels.</param>
    public void SetRowChunks(PsdChannelData[] channels)
    {
        rowChunks = channels;
    }

    /// <summary>
    /// Gets the pixel buffer.
    /// </summary>
    /// <returns>The pixel buffer.</returns>
    public byte[] GetPixelBuffer() => pixelBuffer;

    /// <summary>
    /// Gets the layer.
    /// </summary>
    /// <returns>The layer.</returns>
    public PsdLayer GetDataSource() => dataSource;

    /// <summary>
    /// Sets the layer.
    /// </summary>
    /// <param name="layer">The layer.</param>
    public void SetDataSource(PsdLayer layer)
    {
        dataSource = layer;
    }

    /// <summary>
    /// Process pixel rows package
    /// </summary>
    /// <param name="rowRect">Row rectangle.</param>
    /// <param name="rows">The array of the rows with 4 bytes per pixel, or 5 bytes per pixel when a mask channel is present</param>
    /// <param name="loadPoint">Load offset</param>
    /// <param name="savePoint">Save offset</param>
    public void Process(SelneNo.Rectangle rowRect, byte[] rows, SelneNo.Point loadPoint, SelneNo.Point savePoint)
    {
        if (pixelBuffer == null)
        {
            pixelBuffer = new byte[rowStride * imageRect.Height];
            var channels = dataSource.GetChannelCount();
            var writeIndex = (loadPoint.Y * rowRect.Width + loadPoint.X) * 5;
            var readIndex = 0;
            while (writeIndex < pixelBuffer.Length && readIndex < rows.Length)
            {
                pixelBuffer[writeIndex] = rows[readIndex];
                pixelBuffer[writeIndex + 1] = rows[readIndex + 1];
                pixelBuffer[writeIndex + 2] = rows[readIndex + 2];
                pixelBuffer[writeIndex + 3] = rows[readIndex + 3];
                pixelBuffer[writeIndex + 4] = channels > 4 ? rows[readIndex + 4] : byte.MaxValue;
                writeIndex += 5;
                readIndex += channels;
            }
            return;
        }
        var rowOffset = rowRect.X * 5;
        var source = rows;
        var target = pixelBuffer;
        var depthFlags = dataSource.GetChannelDepthFlags();
        var channelCount = dataSource.GetChannelCount();
        var sourceIndex = 0;
        for (var i = rowRect.Top; i < rowRect.Bottom; i++)
        {
            var offset = rowStride * i + rowOffset;
            for (var j = 0; j < rowRect.Width; offset += 5, j++)
            {
                var value0 = source[sourceIndex++];
                var value1 = source[sourceIndex++];
                var value2 = source[sourceIndex++];
                var value3 = source[sourceIndex++];
                var opacity = depthFlags;
                if (channelCount > 4)
                {
                    opacity = (byte)Math.Round((double)source[sourceIndex++] * depthFlags / 255.0);
                }
                var current0 = target[offset];
                var current1 = target[offset + 1];
                var current2 = target[offset + 2];
                var current3 = target[offset + 3];
                switch (opacity)
                {
                    case 0:
                        target[offset] = current0;
                        target[offset + 1] = current1;
                        target[offset + 2] = current2;
                        target[offset + 3] = current3;
                        break;
                    case byte.MaxValue:
                        target[offset] = value0;
                        target[offset + 1] = value1;
                        target[offset + 2] = value2;
                        target[offset + 3] = value3;
                        break;
                    default:
                        target[offset] = (byte)(value0 * opacity / 255 + current0 * (255 - opacity) / 255);
                        target[offset + 1] = (byte)(value1 * opacity / 255 + current1 * (255 - opacity) / 255);
                        target[offset + 2] = (byte)(value2 * opacity / 255 + current2 * (255 - opacity) / 255);
                        target[offset + 3] = (byte)(value3 * opacity / 255 + current3 * (255 - opacity) / 255);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Process pixel rows package
    /// </summary>
    /// <param name="rowRect">Row rectangle.</param>
    /// <param name="rows">The array of the rows</param>
    /// <param name="rowPoint">Processing offset</param>
    /// <param name="imgPoint">Image offset</param>
    /// <param name="options">The load options.</param>
    public void Process(SelneNo.Rectangle rowRect, byte[] rows, SelneNo.Point rowPoint, SelneNo.Point imgPoint, SelneNo.LoadOptions options)
    {
        Process(rowRect, rows, rowPoint, imgPoint);
    }
}
