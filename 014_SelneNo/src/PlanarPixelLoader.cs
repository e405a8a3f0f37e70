/*
 * Converts planar channel data into ARGB32 row pixels one page at a time. For each channel,
 * Process walks the output pixels and hands runs of packed samples from a shared byte buffer to a
 * ColorPalette2 through ProcessChannelBytes. Full or finished buffers go to the subclass's
 * WriteBuffer at that channel's file position. The buffer position and dataOffset persist between
 * Process calls, so pages must be processed in order.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Psd;
using SelneNo.Multithreading;

/// <summary>
///     Represents a loader that reads planar channel data into ARGB32 pixels.
/// </summary>
internal abstract class PlanarPixelLoader : StreamRasterReader, ChannelLoader, ITimedSource2, IPartialArgb32PixelLoader, IDisposable
{
    /// <summary>
    /// Bytes in one channel plane (bytes per row × height); plane i starts channelSize * i bytes
    /// after dataOffset.
    /// </summary>
    private readonly long channelSize;
    private readonly ColorPalette2 rawPixelLoader;
    private readonly int channelCount;
    /// <summary>
    /// True for 1-bit images whose width is not a multiple of 8, where each row ends in a partly
    /// used byte that has to be skipped.
    /// </summary>
    private readonly bool useContinuousDataReading;
    /// <summary>
    /// The buffer, its read position and its filled length are shared by all channels and carry
    /// over between Process calls.
    /// </summary>
    private byte[] bufferData;
    private int bufferPosition;
    private int bufferSize;
    /// <summary>
    /// Start of the current rows in the first plane. It is advanced after each Process call by the
    /// bytes consumed per channel.
    /// </summary>
    private long dataOffset;
    private bool isDisposed;

    /// <summary>
    ///     Initializes a new instance of the <see cref="PlanarPixelLoader" /> class.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="dataOffset">The data offset.</param>
    /// <param name="header">The header.</param>
    /// <param name="rawPixelLoader">The raw pixel loader.</param>
    internal PlanarPixelLoader(
        StreamContainer streamContainer, long dataOffset, PsdHeader header,
        ColorPalette2 rawPixelLoader)
        : base(streamContainer, dataOffset, header)
    {
        this.rawPixelLoader = rawPixelLoader;
        channelSize = GetBytesPerRow() * header.GetHeight();
        this.dataOffset = GetDataOffset();

        if (header.GetBitsPerChannel() == 1 && header.GetWidth() % 8 != 0)
        {
            useContinuousDataReading = true;
        }

        ColorModes colorMode = GetHeader().GetColorMode();
        // Only RGB, CMYK and Lab are read per channel. Other modes are read as one channel whose
        // bytes FlushBuffer hands to every header channel.
        if (colorMode == ColorModes.Rgb || colorMode == ColorModes.Cmyk || colorMode == ColorModes.Lab)
        {
            channelCount = GetHeader().GetChannelCount();
        }
        else
        {
            channelCount = 1;
        }
    }

    public Rectangle GetBounds()
    {
        return new Rectangle(0, 0, GetHeader().GetWidth(), GetHeader().GetHeight());
    }

    /// <summary>
    ///     Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    ///     Procesesses row pixels.
    /// </summary>
    /// <param name="area">The image area.</param>
    /// <param name="argb32RowPixels">The result pixels data.</param>
    /// <param name="startPoint">The page start point.</param>
    /// <param name="endPoint">The page end point.</param>
    public void Process(Rectangle area, int[] argb32RowPixels, Point startPoint, Point endPoint)
    {
        int processed = 0;
        int pixelLeft, pixelIndex, readed;
        int pixelRight = area.Width;
        int left = area.Left;
        const int bits = 8;

        int range = GetHeader().GetBitsPerChannel();
        int width = GetHeader().GetWidth();
        int length = argb32RowPixels.Length;

        // The thread's interrupt monitor is checked before each channel and each run, and an
        // interrupt throws OperationInterruptedException.
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;

        for (int channel = 0; channel < channelCount; channel++)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.GetString(1523010674));
            }

            pixelIndex = 0;
            // Each channel's plane starts channelSize bytes after the previous one.
            long currentFilePosition = dataOffset + channelSize * channel;
            while (pixelIndex < length)
            {
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringTable.GetString(1523010674));
                }

                // Image column of the current output pixel; area.Width wraps the index onto rows
                // and area.Left shifts it into image coordinates.
                pixelLeft = (pixelIndex % pixelRight) + left;

                // Bit offset of this column's first sample inside its byte. For example, 1-bit
                // data at column 11 starts at bit 3, while 8-bit data always starts at 0.
                int pixelStartBitOffset = (pixelLeft * range) % bits;
                // Whole samples left in the buffer after that offset. For example, 10 bytes left
                // at 8 bits give 10, and at 1 bit with offset 3 they give (80 - 3) / 1 = 77.
                readed = ((bufferSize - bufferPosition) * bits - pixelStartBitOffset) / range;
                if (useContinuousDataReading)
                {
                    // In continuous mode a run stops at the row end so padding bits are not taken
                    // as pixels.
                    readed = Math.Min(readed, width - pixelLeft);
                }

                readed = Math.Min(readed, length - pixelIndex);
                rawPixelLoader.ProcessChannelBytes(channel, argb32RowPixels, pixelIndex, readed, bufferData, bufferPosition, pixelStartBitOffset);
                pixelIndex += readed;

                // Advances by the whole bytes the run covered. A 1-bit run of 5 from offset 3 ends
                // on a byte boundary and moves 1 byte, while a run that stops mid-byte leaves the
                // position on that byte.
                bufferPosition += (pixelStartBitOffset + readed * range) / bits;
                if (useContinuousDataReading)
                {
                    // Skips the padding at a row end. For example, a 10-pixel 1-bit row moves 1
                    // byte by the formula plus 1 here, matching its 2 stored bytes.
                    if (pixelLeft + readed == width)
                    {
                        bufferPosition++;
                    }
                }

                // A fully consumed buffer is written, counted, and the file position moves on
                // before the buffer is reused.
                if (bufferPosition == bufferSize)
                {
                    FlushBuffer(channel, currentFilePosition);
                    processed += bufferPosition;
                    currentFilePosition += bufferPosition;
                    bufferPosition = 0;
                }
            }

            // With several channels, leftover bytes are written before the next channel restarts
            // the same buffer. A single plane keeps them for the next call, unless this page ends
            // at the image's bottom-right corner.
            if (bufferPosition > 0 && (channelCount > 1 || (endPoint.X == width && endPoint.Y == GetHeader().GetHeight())))
            {
                FlushBuffer(channel, currentFilePosition);
                processed += bufferPosition;
                bufferPosition = 0;
            }
        }

        // processed sums the bytes written over all channels, so dividing by channelCount advances
        // by one plane's share; 3 channels writing 300 bytes each add 300.
        dataOffset += processed / channelCount;
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnReleaseManaged()
    {
    }

    protected abstract void WriteBuffer(int channel, long position, byte[] buffer, int count);

    private void Dispose(bool disposing)
    {
        // The flag is set in finally, so OnReleaseManaged runs at most once, even if it throws.
        if (!isDisposed)
        {
            try
            {
                if (disposing)
                {
                    this.OnReleaseManaged();
                }
            }
            finally
            {
                this.isDisposed = true;
            }
        }
    }

    private void FlushBuffer(int channel, long position)
    {
        // For modes read as one channel, the same bytes go to every header channel, each at its
        // own plane position.
        if (channelCount == 1)
        {
            for (int i = 0; i < GetHeader().GetChannelCount(); i++)
            {
                long channelPosition = position + channelSize * i;
                WriteBuffer(i, channelPosition, bufferData, bufferPosition);
            }

            return;
        }

        WriteBuffer(channel, position, bufferData, bufferPosition);
    }
}
