/// <summary>
/// An underlay entity whose text fields are plain strings. Process buffers the underlay path, then
/// its name, between StartNewBuffer and CommitBuffer. ReadBody clears the buffer before the base
/// read, and ReadTail seeks to the owner handle before the base tail.
/// </summary>
internal class CadUnderlayEntity : UnderlayObject
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        StartNewBuffer();
        SetupPath(writer);
        CommitBuffer();
    }

    private void SetupPath(BitWriter5 writer)
    {
        WriteText(Underlay.UnderlayPathAndFileName);
        WriteText(Underlay.UnderlayName);
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string path)
    {
        WriteString(path);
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
