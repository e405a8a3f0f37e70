/// <summary>
/// Wraps the inherited read and write flow with buffer and handle steps: the body read clears the
/// buffer first, Process opens a new buffer and commits it afterwards, and text uses plain strings.
/// </summary>
internal sealed class LinkedStringHandler : FlagDependentWriter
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

    internal override string ReadText() => ReadString();

    internal override void WriteText(string value) => WriteString(value);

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
