internal sealed class EncodedStreamInfo : TypedCollection<byte[]>
{
    private int startX;

    private int startY;

    private int endX;

    private int endY;

    private uint offset0;

    private uint offset1;

    private uint offset2;

    private uint offset3;

    private uint offset4;

    private uint offset5;

    private StreamBufferState[] segments;

    /// <summary>
    /// Gets the start X.
    /// </summary>
    public int GetStartX()
    {
        return this.startX;
    }

    /// <summary>
    /// Sets the start X.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetStartX(int value)
    {
        this.startX = value;
    }

    /// <summary>
    /// Gets the start Y.
    /// </summary>
    public int GetStartY()
    {
        return this.startY;
    }

    /// <summary>
    /// Sets the start Y.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetStartY(int value)
    {
        this.startY = value;
    }

    /// <summary>
    /// Gets the end X.
    /// </summary>
    public int GetEndX()
    {
        return this.endX;
    }

    /// <summary>
    /// Sets the end X.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetEndX(int value)
    {
        this.endX = value;
    }

    /// <summary>
    /// Gets the end Y.
    /// </summary>
    public int GetEndY()
    {
        return this.endY;
    }

    /// <summary>
    /// Sets the end Y.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetEndY(int value)
    {
        this.endY = value;
    }

    /// <summary>
    /// Gets the first offset.
    /// </summary>
    public uint GetOffset0()
    {
        return this.offset0;
    }

    /// <summary>
    /// Sets the first offset.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOffset0(uint value)
    {
        this.offset0 = value;
    }

    /// <summary>
    /// Gets the second offset.
    /// </summary>
    public uint GetOffset1()
    {
        return this.offset1;
    }

    /// <summary>
    /// Sets the second offset.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOffset1(uint value)
    {
        this.offset1 = value;
    }

    /// <summary>
    /// Gets the third offset.
    /// </summary>
    public uint GetOffset2()
    {
        return this.offset2;
    }

    /// <summary>
    /// Sets the third offset.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOffset2(uint value)
    {
        this.offset2 = value;
    }

    /// <summary>
    /// Gets the fourth offset.
    /// </summary>
    public uint GetOffset3()
    {
        return this.offset3;
    }

    /// <summary>
    /// Sets the fourth offset.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOffset3(uint value)
    {
        this.offset3 = value;
    }

    /// <summary>
    /// Gets the fifth offset.
    /// </summary>
    public uint GetOffset4()
    {
        return this.offset4;
    }

    /// <summary>
    /// Sets the fifth offset.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOffset4(uint value)
    {
        this.offset4 = value;
    }

    /// <summary>
    /// Gets the sixth offset.
    /// </summary>
    public uint GetOffset5()
    {
        return this.offset5;
    }

    /// <summary>
    /// Sets the sixth offset.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOffset5(uint value)
    {
        this.offset5 = value;
    }

    /// <summary>
    /// Gets the segments.
    /// </summary>
    public StreamBufferState[] GetSegments()
    {
        return this.segments;
    }

    /// <summary>
    /// Sets the segments.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSegments(StreamBufferState[] value)
    {
        this.segments = value;
    }
}
