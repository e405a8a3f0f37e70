/*
 * Copies a rectangular region of pixel data into a new buffer of height × width × bytesPerPixel
 * bytes taken from the array provider, and leaves the copying itself to PixelRowWriter. One
 * overload reads from separate byte planes and passes the stride. The other reads from a single
 * flat array and passes no stride. Both start reading and writing at offset 0 and return the
 * filled buffer.
 */
using System;
using ZenviNor;

internal sealed class PixelExtractor
{
    private readonly PixelRowWriter writer;
    private readonly int stride;
    private readonly int bytesPerPixel;
    private readonly IArrayProvider<byte> bufferProvider;

    public PixelExtractor(PixelRowWriter writer, int bytesPerPixel, int stride, IArrayProvider<byte> bufferProvider)
    {
        this.writer = writer;
        this.bytesPerPixel = bytesPerPixel;
        this.stride = stride;
        this.bufferProvider = bufferProvider;
    }

    public byte[] ExtractRegion(byte[][] planes, Rectangle area)
    {
        byte[] result;
        try
        {
            // The multiplication is checked. An overflow is reported as OutOfMemoryException so
            // callers see a single allocation-failure type.
            result = bufferProvider.ReadArray(checked(area.Height * area.Width * bytesPerPixel));
        }
        catch (OverflowException)
        {
            throw new OutOfMemoryException();
        }

        // The stride is passed only in the planar path.
        writer.WriteRegion(area, planes, 0, result, 0, stride);
        return result;
    }

    public byte[] ExtractRegion(byte[] data, Rectangle area)
    {
        byte[] result;
        try
        {
            // The size check and its error mapping are the same as in the planar overload.
            result = bufferProvider.ReadArray(checked(area.Height * area.Width * bytesPerPixel));
        }
        catch (OverflowException)
        {
            throw new OutOfMemoryException();
        }

        writer.WriteRegion(area, data, 0, result, 0);
        return result;
    }
}
