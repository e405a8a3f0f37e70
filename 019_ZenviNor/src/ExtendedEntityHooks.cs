/// <summary>
/// Wraps base read and write steps: the buffer is cleared before the body is read, a new buffer
/// brackets processing and is committed after it, and text goes through the plain string reader and
/// writer.
/// </summary>
internal sealed class ExtendedEntityHooks : AlignedDimensionHandler2
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string text)
    {
        WriteString(text);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }
}
