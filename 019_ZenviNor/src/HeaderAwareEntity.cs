/// <summary>
/// Entity reader that keeps its strings in a separate buffer.
/// </summary>
internal sealed class HeaderAwareEntity : CadPointWrapper
{
    /// <summary>
    /// Clears the string buffer before the base reads the body.
    /// </summary>
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    /// <summary>
    /// Opens a fresh string buffer before the base writes and commits it afterward, so strings
    /// written during Process land in that separate buffer.
    /// </summary>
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
