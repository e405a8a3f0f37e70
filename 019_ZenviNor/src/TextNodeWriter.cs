/// <summary>
/// Reading clears the buffer before the body and seeks to the owner handle before the tail. Process
/// writes into a new buffer and commits it afterward, and the handle base is reset before the
/// fields are written. Text goes through ReadString and WriteString.
/// </summary>
internal sealed class TextNodeWriter : RasterImageDefHandler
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

    internal override void WriteText(string value)
    {
        WriteString(value);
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
