/// <summary>
/// Converts pixel data into buffers rented from a shared pool through one PixelConverter2. For a
/// single-channel target format, the plane-array overload passes only the first plane to the
/// single-array overload. Otherwise both overloads rent frame.area.Height × Width × bytesPerPixel
/// bytes, sized by the converter's area rather than the area argument, and convert into offset 0.
/// </summary>
internal sealed class TileBuffer
{
    private readonly int bytesPerPixel;
    private readonly BufferPool2<byte> bufferPool;
    private readonly PixelConverter2 converter;

    public TileBuffer(PixelConverter2 converter, int bytesPerPixel, int unused, BufferPool2<byte> bufferPool)
    {
        this.converter = converter;
        this.bytesPerPixel = bytesPerPixel;
        this.bufferPool = bufferPool;
    }

    public PixelConverter2 GetFrame()
    {
        return this.converter;
    }

    public byte[] GetBytes(byte[][] planes, SelneNo.Rectangle area)
    {
        PixelConverter2 frame = this.GetFrame();
        if (frame.targetFormat.ChannelsCount == 1)
        {
            return this.GetBytes(planes[0], area);
        }

        byte[] buffer;
        try
        {
            buffer = this.bufferPool.Rent(frame.area.Height * frame.area.Width * this.bytesPerPixel);
        }
        catch (System.OverflowException)
        {
            // An OverflowException from Rent is rethrown as OutOfMemoryException.
            throw new System.OutOfMemoryException();
        }

        frame.Convert(area, planes, 0, buffer, 0);
        return buffer;
    }

    public byte[] GetBytes(byte[] data, SelneNo.Rectangle area)
    {
        PixelConverter2 frame = this.GetFrame();
        byte[] buffer;
        try
        {
            buffer = this.bufferPool.Rent(frame.area.Height * frame.area.Width * this.bytesPerPixel);
        }
        catch (System.OverflowException)
        {
            throw new System.OutOfMemoryException();
        }

        frame.Convert(area, data, 0, buffer, 0);
        return buffer;
    }
}
