/// <summary>
/// Wraps each base read and write step with buffer or handle preparation. ReadBody clears the
/// buffer before the base body is read. Process opens a new buffer before the base runs and commits
/// it afterwards. ReadTail seeks to the owner handle before the base tail. WriteFields resets the
/// handle base before the base fields are written. Text goes through ReadString and WriteString.
/// </summary>
internal sealed class DecoratedRecord : AngularDimensionHandler2
{
    public override void ReadBody()
    {
        this.ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        this.StartNewBuffer();
        base.Process(writer);
        this.CommitBuffer();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    internal override void WriteText(string value)
    {
        this.WriteString(value);
    }

    protected override void ReadTail()
    {
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        this.ResetHandleBase();
        base.WriteFields(writer);
    }
}
