/// <summary>
/// Wraps AngularDimensionHandler steps: clears the buffer before reading the body, opens a buffer
/// before writing and commits it after, seeks to the owner handle before the tail, resets the
/// handle base before writing fields, and routes text through ReadString and WriteString.
/// </summary>
internal sealed class ExtendedObjectHandler : AngularDimensionHandler
{
    public override void ReadBody()
    {
        this.ClearBuffer();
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
