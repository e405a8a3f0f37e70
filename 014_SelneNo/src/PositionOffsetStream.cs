internal sealed class PositionOffsetStream : ByteArrayStream2
{
    private long relativePosition;
    private readonly long baseOffset;
    private readonly long length;
    public PositionOffsetStream(ByteText text) : base(text.Buffer.dqpd)
    {
        baseOffset = text.Buffer.dqpe;
        length = text.GetLength();
    }

    /// <summary>
    /// Reads add the buffer's base offset to the relative position, but the setter stores the value
    /// as relative, so get after set differs by baseOffset.
    /// </summary>
    public override long Position
    {
        get
        {
            return baseOffset + relativePosition;
        }
        set
        {
            relativePosition = value;
            return ;
        }
    }
    public override long Length
    {
        get
        {
            return length;
        }
    }
}
