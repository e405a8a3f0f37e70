/// <summary>
/// Wraps the circle converter's steps. Reading clears the buffer first. Processing runs inside a
/// new buffer that is committed afterwards. Text uses plain string reads and writes. The tail first
/// seeks the owner handle, and field writing first resets the handle base.
/// </summary>
internal class SessionBridge : CircleEntityConverter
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
    internal override void WriteText(string finallyValue)
    {
        WriteString(finallyValue);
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
