/// <summary>
/// Wraps base reading and writing with buffer handling. Reading clears the buffer and seeks to the
/// owner handle before the tail. Process brackets the base write between StartNewBuffer and
/// CommitBuffer, and the handle base is reset before fields are written.
/// </summary>
internal class ScriptedLayer : StateResetter2
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 visitor)
    {
        StartNewBuffer();
        base.Process(visitor);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        string text = ReadString();
        return text;
    }

    internal override void WriteText(string sn)
    {
        WriteString(sn);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 visitor)
    {
        ResetHandleBase();
        base.WriteFields(visitor);
    }
}
