internal sealed class FrameInfo
{
    private int minX;
    private int minY;
    private int maxX;
    private int maxY;
    private int sampleCount;

    /// <summary>
    /// Gets the minimum X.
    /// </summary>
    public int GetMinX()
    {
        return this.minX;
    }

    /// <summary>
    /// Sets the minimum X.
    /// </summary>
    public void SetMinX(int value)
    {
        this.minX = value;
    }

    /// <summary>
    /// Gets the minimum Y.
    /// </summary>
    public int GetMinY()
    {
        return this.minY;
    }

    /// <summary>
    /// Sets the minimum Y.
    /// </summary>
    public void SetMinY(int value)
    {
        this.minY = value;
    }

    /// <summary>
    /// Gets the maximum X.
    /// </summary>
    public int GetMaxX()
    {
        return this.maxX;
    }

    /// <summary>
    /// Sets the maximum X.
    /// </summary>
    public void SetMaxX(int value)
    {
        this.maxX = value;
    }

    /// <summary>
    /// Gets the maximum Y.
    /// </summary>
    public int GetMaxY()
    {
        return this.maxY;
    }

    /// <summary>
    /// Sets the maximum Y.
    /// </summary>
    public void SetMaxY(int value)
    {
        this.maxY = value;
    }

    /// <summary>
    /// Gets the sample count.
    /// </summary>
    public int GetSampleCount()
    {
        return this.sampleCount;
    }

    /// <summary>
    /// Sets the sample count.
    /// </summary>
    public void SetSampleCount(int value)
    {
        this.sampleCount = value;
    }

    /// <summary>
    /// Writes the frame.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="value">The value.</param>
    internal static void WriteFrame(ZenviNor.StreamContainer writer, FrameInfo value)
    {
        // The frame is written as a 0xFF 0xF8 marker, a length of 13, a version byte of 1, and
        // then five big-endian ushorts.
        writer.WriteByte(255);
        writer.WriteByte(248);
        WriteUshort(writer, 13);
        writer.WriteByte(1);
        // Casting to ushort keeps only the low 16 bits, so negative values or values of 65536 or
        // more wrap without any error.
        WriteUshort(writer, (ushort)value.GetMinX());
        WriteUshort(writer, (ushort)value.GetMinY());
        WriteUshort(writer, (ushort)value.GetMaxX());
        WriteUshort(writer, (ushort)value.GetMaxY());
        WriteUshort(writer, (ushort)value.GetSampleCount());
    }

    private static void WriteUshort(ZenviNor.StreamContainer writer, ushort val)
    {
        // The high byte is written first, which is big-endian order.
        writer.WriteByte((byte)(val >> 8));
        writer.WriteByte((byte)(255 & val));
    }
}
