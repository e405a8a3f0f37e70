/// <summary>
/// Diametric-dimension writer variant. ReadBody clears the buffer before the base read. Process
/// wraps the base write between StartNewBuffer and CommitBuffer. Text uses plain ReadString and
/// WriteString, ReadTail seeks to the owner handle first, and WriteFields resets the handle base
/// first.
/// </summary>
internal sealed class ExtendedEntityRecord : DiametricDimensionWriter3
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
