/// <summary>
/// Wraps base entity reading and writing: reading clears the buffer first and seeks to the owner
/// handle before the tail, while writing starts a new buffer, resets the handle base and commits
/// after the base write. Text is a string, and text width follows one double that is read and
/// discarded, written as 0.
/// </summary>
internal class TextEntityState : DefaultsInitializer
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 objectWriter)
    {
        StartNewBuffer();
        base.Process(objectWriter);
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

    protected override void WriteFields(BitWriter5 objectWriter)
    {
        ResetHandleBase();
        base.WriteFields(objectWriter);
    }

    protected override void ReadTextWidth()
    {
        ReadDoubleField();
        GetLeader().TextWidth = ReadDoubleField();
    }

    protected override void WriteTextWidth()
    {
        this.reader.WriteDouble(0d);
        this.reader.WriteDouble(GetLeader().TextWidth);
    }
}
