/// <summary>
/// Reads and writes strings as plain text. It wraps each write in a fresh buffer and takes the data
/// end from the color's end position. Handle reading is left empty.
/// </summary>
internal class SizedObject : ConditionalCheck
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        // Opens a new buffer before the base writes and commits it after, so everything
        // base.Process writes goes into that buffer.
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    protected override long GetDataEnd()
    {
        return GetColor().GetEndPosition();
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

    /// <summary>
    /// Empty override, so this type reads no handles at that step.
    /// </summary>
    protected override void ReadHandles()
    {
    }
}
