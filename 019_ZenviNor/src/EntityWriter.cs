/// <summary>
/// Wraps ClassDataSection steps with buffer and handle handling. Reads clear the buffer first, and
/// Process runs between StartNewBuffer and CommitBuffer. A leading integer is read at start and a
/// zero integer is written at end. The tail first seeks to the owner handle, and field writes reset
/// the handle base first.
/// </summary>
internal sealed class EntityWriter : ClassDataSection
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

    protected override void OnReadStart()
    {
        ReadInt();
    }

    protected override void OnReadEnd()
    {
        reader.WriteInteger(0);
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
