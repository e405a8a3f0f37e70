/*
 * Decodes planar PSD image data into 32-bit ARGB pixels through an IBlockDecoder, one channel
 * plane at a time. Process walks a byte buffer with a bit offset, so depths below 8 bits are
 * handled. Each fully consumed buffer goes to the derived class's FlushBlock along with its file
 * offset. Buffer offset and position persist between calls, so each call continues where the
 * previous one stopped.
 */
using System;
using SelneNo.CoreExceptions;
using SelneNo;
using SelneNo.Multithreading;
using SelneNo.FileFormats.Psd;

internal abstract partial class PsdChannelReader2 : StreamPixelReader, DecodedImage, IStreamPosition, SelneNo.IPartialArgb32PixelLoader, IDisposable
{
    /// <summary>
    /// Bytes in one channel plane: row stride times image height. Plane z starts channelSize · z
    /// bytes after the current position.
    /// </summary>
    private readonly long channelSize;
    private readonly IBlockDecoder decoder;
    private readonly int channelCount;
    /// <summary>
    /// A 1-bit row whose width is not a multiple of 8 ends in a partly used byte, which is skipped
    /// after the last pixel of each row.
    /// </summary>
    private readonly bool hasRowPadding;
    private byte[] buffer;
    private int bufferSize;
    private int bufferOffset;
    private long position;
    private bool disposed;
    protected abstract void FlushBlock(int channel, long offset, byte[] data, int length);
    internal PsdChannelReader2(StreamContainer stream, long offset, PsdHeader header, IBlockDecoder decoder) : base(stream, offset, header)
    {
        this.decoder = decoder;
        channelSize = GetRowStride() * header.GetHeight();
        position = GetDataOffset();
        hasRowPadding = header.GetBitDepth() == 1 && header.GetWidth() % 8 != 0;
        ColorModes mode = GetFormat().GetColorMode();
        // Only RGB, CMYK and Lab decode each channel separately. Other modes run the channel loop
        // once, and FlushChannels then covers every plane.
        if (mode == ColorModes.Rgb || mode == ColorModes.Cmyk || mode == ColorModes.Lab)
        {
            channelCount = GetFormat().GetChannels();
        }
        else
        {
            channelCount = 1;
        }
    }
    public Rectangle GetRectangle()
    {
        return new Rectangle(0, 0, GetFormat().GetWidth(), GetFormat().GetHeight());
    }
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        int rectangleWidth = rectangle.Width;
        int left = rectangle.Left;
        int bitDepth = GetFormat().GetBitDepth();
        int width = GetFormat().GetWidth();
        int length = pixels.Length;
        // The thread's interrupt monitor, if any, is checked before each channel and each block,
        // aborting with OperationInterruptedException.
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int total = 0;
        for (int channel = 0; channel < channelCount; channel++)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
            }

            int index = 0;
            long offset = position + channelSize * channel;
            while (index < length)
            {
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
                }

                // Example at 1 bit per pixel: x = 13 gives bitOffset 5, and with 4 unread bytes,
                // count = (32 − 5) / 1 = 27 pixels fit.
                int x = index % rectangleWidth + left;
                int bitOffset = x * bitDepth % 8;
                int count = ((bufferSize - bufferOffset) * 8 - bitOffset) / bitDepth;
                if (hasRowPadding)
                {
                    // Stops at the row end so the padding bits are never decoded as pixels.
                    count = Math.Min(count, width - x);
                }

                count = Math.Min(count, length - index);
                decoder.DecodeBlock(channel, pixels, index, count, buffer, bufferOffset, bitOffset);
                index += count;
                // Advances by whole bytes only. Continuing the example, (5 + 27) / 8 = 4 bytes.
                bufferOffset += (bitOffset + count * bitDepth) / 8;
                if (hasRowPadding && x + count == width)
                {
                    bufferOffset++;
                }

                if (bufferOffset == bufferSize)
                {
                    FlushChannels(channel, offset);
                    total += bufferOffset;
                    offset += bufferOffset;
                    bufferOffset = 0;
                }
            }

            if (bufferOffset > 0)
            {
                // A partly used buffer is flushed at the end of each channel when channels are
                // decoded separately. In single-plane mode it is flushed only when the request
                // reaches the bottom-right corner; otherwise it carries over to the next call.
                if (channelCount > 1 || end.X == width && end.Y == GetFormat().GetHeight())
                {
                    FlushChannels(channel, offset);
                    total += bufferOffset;
                    bufferOffset = 0;
                }
            }
        }
        // Position advances by the mean number of bytes consumed per channel.
        position += total / channelCount;
    }
    protected virtual void OnStart()
    {
    }
    protected virtual void OnEnd()
    {
    }
    /// <summary>
    /// In single-plane mode the same buffer is handed to FlushBlock once for every channel of the
    /// format, each at its own plane offset.
    /// </summary>
    private void FlushChannels(int channel, long offset)
    {
        if (channelCount == 1)
        {
            for (int z = 0; z < GetFormat().GetChannels(); z++)
            {
                long channelOffset = offset + channelSize * z;
                FlushBlock(z, channelOffset, buffer, bufferOffset);
            }
        }
        else
        {
            FlushBlock(channel, offset, buffer, bufferOffset);
        }
    }
}
