/*
 * Copies a pixel region out of raw data into a newly allocated buffer, using the frame's own
 * region readers. ExtractChannels takes one array per channel and hands single-channel formats to
 * ExtractPixels. Both size their buffer from the frame's whole source rectangle, not from the
 * requested area.
 */
using System;
using System.Runtime.CompilerServices;
using SelneNo;
internal sealed class PixelRowExtractor
{
    private readonly PixelRowConverter3 source;
    private readonly int bytesPerPixel;
    private readonly PooledBuffer<byte> byteArrayAllocator;

    public PixelRowExtractor(PixelRowConverter3 source, int bytesPerPixel, int bytesPerFrame, PooledBuffer<byte> byteArrayAllocator)
    {
        this.source = source;
        this.bytesPerPixel = bytesPerPixel;
        this.byteArrayAllocator = byteArrayAllocator;
    }

    public PixelRowConverter3 GetFrame()
    {
        return this.source;
    }

    public byte[] ExtractChannels(byte[][] channels, SelneNo.Rectangle area)
    {
        if (this.GetFrame().TargetFormat.ChannelsCount == 1)
        {
            // Only the first channel array is passed on, and any further arrays are not read.
            return this.ExtractPixels(channels[0], area);
        }

        byte[] data;
        try
        {
            // The checked product turns an int overflow into OutOfMemoryException: 50000 × 50000 ×
            // 4 bytes already exceeds the int range.
            data = this.byteArrayAllocator.__n67a282a3816d61093ec64940(checked(this.GetFrame().SourceRect.Height * this.GetFrame().SourceRect.Width * this.bytesPerPixel));
        }
        catch (OverflowException)
        {
            throw new OutOfMemoryException();
        }

        this.GetFrame().ReadRegionFromRows(area, channels, 0, data, 0);

        return data;
    }

    public byte[] ExtractPixels(byte[] data, SelneNo.Rectangle area)
    {
        byte[] buffer;
        try
        {
            buffer = this.byteArrayAllocator.__n67a282a3816d61093ec64940(checked(this.GetFrame().SourceRect.Height * this.GetFrame().SourceRect.Width * this.bytesPerPixel));
        }
        catch (OverflowException)
        {
            throw new OutOfMemoryException();
        }

        // Reads the requested area of the single source array into the start of the buffer.
        this.GetFrame().ReadRegion(area, data, 0, buffer, 0);

        return buffer;
    }
}
