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
    /// Position counts in the whole buffer: the getter adds the base offset to the relative
    /// position and the setter takes it off again, so get after set returns the value set.
    /// </summary>
    public override long Position
    {
        get
        {
            return baseOffset + relativePosition;
        }
        set
        {
            relativePosition = value - baseOffset;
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
