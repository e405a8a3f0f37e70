/// <summary>
/// A UCS table handler variant. Reading starts from a cleared buffer; writing goes into a new
/// buffer that is committed after the base finishes. The tail read first seeks to the owner handle,
/// and the handle base is reset before fields are written. When their flag argument is true, the
/// linked and shared flag hooks and __n623bfeece7aacf7193cbb260 return false or write nothing,
/// without calling the base.
/// </summary>
internal sealed class NamedItem : UcsTableHandler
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

    internal override void WriteText(string text) => WriteString(text);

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

    protected override bool __n623bfeece7aacf7193cbb260(bool flag) => !flag && base.__n623bfeece7aacf7193cbb260(flag);

    protected override void WriteLinkedFlag(bool flag, bool value)
    {
        if (flag)
            return;
        base.WriteLinkedFlag(flag, value);
    }

    protected override bool ReadSharedFlag(bool flag) => !flag && base.ReadSharedFlag(flag);

    protected override void WriteSharedFlag(bool flag, bool value)
    {
        if (flag)
            return;
        base.WriteSharedFlag(flag, value);
    }
}
