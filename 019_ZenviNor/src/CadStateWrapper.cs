/// <summary>
/// Wraps the base record's steps: ReadBody clears the buffer first, Process runs between starting
/// and committing a buffer, ReadTail seeks to the owner handle first, WriteFields resets the handle
/// base first, and text uses ReadString/WriteString.
/// </summary>
internal sealed class CadStateWrapper : MultiLineRecord
{
    #region Public Methods and Operators

    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 stream)
    {
        StartNewBuffer();
        base.Process(stream);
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

    protected override void WriteFields(BitWriter5 stream)
    {
        ResetHandleBase();
        base.WriteFields(stream);
    }
    #endregion
}
